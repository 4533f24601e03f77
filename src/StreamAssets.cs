/*
 * Builds directory paths for images and templates packed with the app and for downloaded copies
 * kept in persistent storage. BUNDLE_PATH points inside the application package, and the question,
 * alternative and advice folders hang off it under Resources. The DWNLD_ paths mirror those
 * folders under Application.persistentDataPath. GetImageStreamingDir and GetImagePersistentDir map
 * an image type to the matching folder.
 */
using UnityEngine;

public class StreamAssets {
    private static readonly string CN = OMUtilities.DebugClassNameLabel<AppAssetsManager>();

    // Constantes públicas
    public const string INITDATA = "Initdata_08082016_1820";
    /// <summary>
    /// Downloads go straight into the persistent data folder, so the DWNLD_ paths and PATH_TEMP
    /// share that root.
    /// </summary>
    public static string DOWNLOAD_PATH { get { return PERSISTENT_PATH; } }
    public static string BUNDLE_PATH { get { return "jar:file://" + Application.dataPath + "!/assets/"; } }
    public static string PERSISTENT_PATH { get { return Application.persistentDataPath + "/"; } }
    public static string BUNDLE_PATH_ALTERNATIVES { get { return BUNDLE_PATH + "Resources/Initdata_08082016_1820/alternatives/"; } }
    public static string BUNDLE_PATH_QUESTIONS { get { return BUNDLE_PATH + "Resources/Initdata_08082016_1820/exercises/"; } }
    /// <summary>
    /// Streaming assets path for advices in Resources structure.
    /// </summary>
    public static string BUNDLE_PATH_ADVICES { get { return BUNDLE_PATH + "Resources/Initdata_08082016_1820/advices/"; } }
    /// <summary>
    /// Unlike the other bundle paths this one is relative, with no package prefix.
    /// </summary>
    public static string BUNDLE_PATH_ANDROID_VIDEOS { get { return "AndroidVideos/"; } }
    public static string BUNDLE_PATH_TEMPLATES { get { return BUNDLE_PATH + "Templates/"; } }
    public static string BUNDLE_PATH_ADVICEHTMLTEMPLATE { get { return BUNDLE_PATH_TEMPLATES + "advice_template.html"; } }
    public static string BUNDLE_PATH_ADVICEFONT { get { return BUNDLE_PATH_TEMPLATES + "Avenir-Light.ttf"; } }
    public static string BUNDLE_PATH_JQUERYLIB { get { return BUNDLE_PATH_TEMPLATES + "jquery-3.2.1.min.js"; } }
    public static string DWNLD_PATH_ALTERNATIVES { get { return DOWNLOAD_PATH + "Initdata_08082016_1820/alternatives/"; } }
    public static string DWNLD_PATH_QUESTIONS { get { return DOWNLOAD_PATH + "Initdata_08082016_1820/exercises/"; } }
    public static string DWNLD_PATH_ADVICES { get { return DOWNLOAD_PATH + "Initdata_08082016_1820/advices/"; } }
    public static string PATH_TEMP { get { return PERSISTENT_PATH + "Temp/"; } }

    /// <summary>
    /// Only Question, Alternative and Advice have folders; any other type logs a warning when
    /// debugging is on and returns null, so callers must handle a null directory.
    /// </summary>
    public static string GetImageStreamingDir(ImgResType imgType)
    {
        switch (imgType)
        {
            case ImgResType.Question:
                return BUNDLE_PATH_QUESTIONS;
            case ImgResType.Alternative:
                return BUNDLE_PATH_ALTERNATIVES;
            case ImgResType.Advice:
                return BUNDLE_PATH_ADVICES;
            default:
                if (ProjectValues.AllowDebugging){
                    Debug.LogWarning(CN + "Path no implementado para el tipo de imagen " + imgType.ToString() + ".");
                }
                return null;
        }
    }

    /// <summary>
    /// Same mapping as GetImageStreamingDir but onto the persistent download folders, with the same
    /// null result for other types.
    /// </summary>
    public static string GetImagePersistentDir(ImgResType imgType)
    {
        switch (imgType)
        {
            case ImgResType.Question:
                return DWNLD_PATH_QUESTIONS;
            case ImgResType.Alternative:
                return DWNLD_PATH_ALTERNATIVES;
            case ImgResType.Advice:
                return DWNLD_PATH_ADVICES;
            default:
                if (ProjectValues.AllowDebugging)
                {
                    Debug.LogWarning(CN + "Path no implementado para el tipo de imagen " + imgType.ToString() + ".");
                }
                return null;
        }
    }
}
