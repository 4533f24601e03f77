/*
 * Variant of the contest list that writes its own title text and hands the contest elements to a
 * PageView instead of parenting them here.
 */
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;

/// <seealso cref="ContestListManager" />
public class ContestListManager_S : ContestListManager
{
    static readonly string CN = OMUtilities.DebugClassNameLabel<ContestListManager_S>();

    #region Objects References

    [Header("S Object References")]

    [SerializeField]
    PageView _refPageView;
    [SerializeField]
    Text _refTitleText;

    #endregion

    #region Prefabs References

    [Header("S Prefabs References")]

    [SerializeField]
    GameObject _prfPage;

    #endregion

    #region Abstract Methods Implementation

    protected override void SetTitleData()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "SetTitleData");

        _refTitleText.text = IsUpcoming ? "Próximos concursos" : "Mis Resultados";
    }

    protected override void LoadContestListElements()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "LoadContestListElements");

        // Placement is left entirely to the PageView, which receives the list transform, the page
        // prefab and every created element.
        _refPageView.PageLoadContent<ContestElement>(_refList, _prfPage, 2, contestElements);
    }

    #endregion
}
