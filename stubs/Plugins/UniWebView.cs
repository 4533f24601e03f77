// Stand-in for the UniWebView plug-in (a native web view; not rebuilt): it records what the game asks of it, reads the page a file:// url points to, and reports the load.
using System;
using System.IO;
using UnityEngine;

/// <summary>Where the web view slides in from when shown with an animation.</summary>
public enum UniWebViewTransitionEdge { None }

/// <summary>Margins of the web view from the screen edges, in pixels; set member-wise.</summary>
public class UniWebViewEdgeInsets
{
    public int top;
    public int left;
    public int bottom;
    public int right;
}

/// <summary>
/// A web view component. Nothing is drawn: Load reads the page text of a file:// url into
/// LoadedText and raises OnLoadComplete at once; Show marks it Shown.
/// </summary>
public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);

    /// <summary>Raised when Load ends: success true with no message, or false with the reason.</summary>
    public event LoadCompleteDelegate OnLoadComplete;

    /// <summary>The address Load reads.</summary>
    public string url;

    /// <summary>Where the view would sit on screen.</summary>
    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets();

    public bool backButtonEnable { set { } }
    public bool bouncesEnable { set { } }

    /// <summary>The url of the last Load, and the text it read (null when it failed).</summary>
    public string LoadedUrl { get; private set; }
    public string LoadedText { get; private set; }

    /// <summary>Whether the game showed it.</summary>
    public bool Shown { get; private set; }

    /// <summary>Reads the page of <see cref="url"/>: only file:// urls can be read here (no browser engine).</summary>
    public void Load()
    {
        LoadedUrl = url;
        LoadedText = null;
        string error = null;
        const string scheme = "file://";
        if (string.IsNullOrEmpty(url))
            error = "No url to load.";
        else if (!url.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
            error = "This stand-in reads only file:// urls: " + url;
        else
        {
            string path = url.Substring(scheme.Length);
            if (!File.Exists(path) && Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) path = uri.LocalPath;
            try { LoadedText = File.ReadAllText(path); }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                error = ex.Message;
            }
        }
        LoadCompleteDelegate handler = OnLoadComplete;
        if (handler != null) handler(this, error == null, error);
    }

    /// <summary>Shows the view (nothing animates; finishAction runs at once).</summary>
    public void Show(bool useAnimation, UniWebViewTransitionEdge edge, float duration = 0.4f, Action finishAction = null, int transitionFrames = 0)
    {
        Shown = true;
        if (finishAction != null) finishAction();
    }

    public void HideToolBar(bool animate)
    {
    }

    public void SetBackgroundColor(Color color)
    {
    }

    public void SetShowSpinnerWhenLoading(bool show)
    {
    }
}
