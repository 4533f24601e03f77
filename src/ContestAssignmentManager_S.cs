/*
 * Variant of the assignment screen that writes the contest name into a plain text title and hands
 * the built items to a page view, instead of parenting them straight into the scroll list.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContestAssignmentManager_S : ContestAssignmentManager
{
    // Const
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestAssignmentManager_S>();

    // Object references
    [Header("S Object References")]
    [SerializeField]
    private PageView _refPageView;
    [SerializeField]
    private Text _refTitle;

    // Prefab references
    [Header("S Prefabs References")]
    [SerializeField]
    private GameObject _prfPage;

    protected override void SetTitleData()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "SetTitleData");
        }

        _refTitle.text = SessionValues.ContestValues.CurrentContestInfo.ContestProfile.name;
    }

    protected override void LoadListElements()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "LoadListElements");
        }

        // The base placement is replaced, not extended, so items are positioned only by the page
        // view, using the page prefab and the value 4.
        _refPageView.PageLoadContent 
            (_refAutoScrollList.RefList, _prfPage, 4, AssigmentItems);
    }
}
