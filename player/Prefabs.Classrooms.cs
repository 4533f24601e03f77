// The classroom scenes' prefabs: the download list's item (one per subject, a line per assignment).
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    /// <summary>M_14's download item: a ProfileProgressItem whose line template is a Text.</summary>
    public static GameObject ClassroomDownloadItem()
    {
        var item = Template<ProfileProgressItem>("DownloadItem");
        var line = Scenes.Get<GameObject>(item, "_refTextTemplate");
        line.AddComponent<Text>();
        return item.gameObject;
    }
}
