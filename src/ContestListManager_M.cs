/*
 * Places every contest element directly under the list transform and sets no extra title.
 */
using DRAVIVIA;
using UnityEngine;

/// <seealso cref="ContestListManager" />
public class ContestListManager_M : ContestListManager
{
    static readonly string CN = OMUtilities.DebugClassNameLabel<ContestListManager_M>();

    #region Abstract Methods Implementation

    protected override void SetTitleData() { }
    protected override void LoadContestListElements()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "LoadContestListElements");

        foreach (var item in contestElements)
        {
            // Passing false keeps the prefab's local layout values instead of preserving its world
            // position.
            item.transform.SetParent(_refList, false);
        }
    }

    #endregion
}
