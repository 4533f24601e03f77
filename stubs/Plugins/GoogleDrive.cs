// Stand-in for the GoogleDrive for Unity plug-in (cloud sign-in and upload; not rebuilt): no account can sign in here, so it never authorizes and every request ends in failure.
using System;
using System.Collections;

/// <summary>
/// A Google Drive client that never gets an account. Its coroutines yield their outcome as the
/// last value: an Exception for a failure, which <see cref="GetResult{T}"/> turns into default.
/// </summary>
public class GoogleDrive
{
    /// <summary>A Drive file or folder (the game only passes it around).</summary>
    public class File
    {
    }

    public string ClientID { set { } }
    public string ClientSecret { set { } }
    public string[] Scopes { set { } }

    /// <summary>Always false: there is no sign-in on this machine.</summary>
    public bool IsAuthorized { get; private set; }

    /// <summary>The signed-in account; always null.</summary>
    public string UserAccount { get; }

    /// <summary>Tries to sign in: yields once, the reason it failed, and ends unauthorized.</summary>
    public IEnumerator Authorize()
    {
        IsAuthorized = false;
        return new Outcome(new InvalidOperationException("Google Drive sign-in is not available on this machine."));
    }

    /// <summary>Creates a folder; yields a failure, so GetResult gives null.</summary>
    public IEnumerator InsertFolder(string title)
    {
        return new Outcome(NotAuthorized());
    }

    /// <summary>Uploads a file; yields a failure, so GetResult gives null.</summary>
    public IEnumerator UploadFile(string title, string mimeType, File parentFolder, byte[] data)
    {
        return new Outcome(NotAuthorized());
    }

    /// <summary>The last value the coroutine yielded if it is a T, else default(T).</summary>
    public static T GetResult<T>(IEnumerator async)
    {
        return async != null && async.Current is T result ? result : default(T);
    }

    private static Exception NotAuthorized()
    {
        return new UnauthorizedAccessException("Google Drive is not authorized.");
    }

    /// <summary>A coroutine that yields one value and keeps it as Current after it ends.</summary>
    private sealed class Outcome : IEnumerator
    {
        private readonly object value;
        private bool done;

        public Outcome(object value)
        {
            this.value = value;
        }

        public object Current { get { return done ? value : null; } }

        public bool MoveNext()
        {
            if (done) return false;
            done = true;
            return true;
        }

        public void Reset()
        {
            done = false;
        }
    }
}
