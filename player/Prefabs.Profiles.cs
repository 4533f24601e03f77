// The profile part's prefabs. The code loads none of them through Resources: the scenes hold them in
// serialized prefab fields (ProfileListManager._prefProfileItemGO, PopupProfileProgress._prfProgressItem),
// so the scene table sets these templates there.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    static partial void RegisterProfiles(Dictionary<string, Func<GameObject>> prefabs)
    {
    }

    /// <summary>A profile row of the profile menu: the whole row is the button that chooses it.</summary>
    public static GameObject ProfileItemPrefab()
    {
        var item = Template<ProfileItem>("ProfileListItem");
        item.gameObject.AddComponent<Button>().onClick.AddListener(item.Click);
        return item.gameObject;
    }

    /// <summary>A subject block of the progress popup, with the text line it clones per assignment.</summary>
    public static ProfileProgressItem ProfileProgressItemPrefab()
    {
        var item = Template<ProfileProgressItem>("ProfileProgressItem");
        Scenes.Set(item, "_refTextTemplate", Child<Text>(item.transform, "TextTemplate").gameObject);
        return item;
    }
}
