/*
 * Builds the contest assignment list. Start passes the contest end date to the contest controller,
 * fills the title and score, then creates one list item per completed assignment, one per
 * remaining assignment and a final adventure item, and scrolls to the current one. The item whose
 * index equals the completed count is the only one given a click handler: the first remaining
 * assignment, or the adventure item when none remain. A timer expiry, or the finish popup shown
 * when the adventure is already complete, ends the contest through a coroutine and then loads the
 * contest scene. Subclasses supply the title and may change how items are placed.
 */
using UnityEngine;
using System.Collections.Generic;
using DRAVIVIA;
using UnityEngine.UI;

public abstract class ContestAssignmentManager : MonoBehaviour
{
    /// <summary>
    /// Sentinel id given to the generated adventure item, so the click handler can route that item
    /// to the adventure instead of starting an assignment.
    /// </summary>
    private const int AVENTURE_ASSIGNMENT_ID = int.MaxValue;
    public const int ASSIGMENTS_PER_PAGE = 8;

    // Object references
    [Header("Object References")]
    [SerializeField]
    protected AutoScrollList _refAutoScrollList;
    [SerializeField]
    private ContestController _refContestController;
    [SerializeField]
    private Text _refTextScore;

    // Prefab references
    [Header("Prefab References")]
    [SerializeField]
    private GameObject _prefAssignmentItem;

    // Const
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ContestAssignmentManager>();

    // Private variables
    private string _grade;

    /// <summary>
    /// Filled by CreateAssignmentItems in display order (completed, then remaining, then
    /// adventure), then read by LoadListElements and by subclass overrides of it.
    /// </summary>
    protected System.Collections.Generic.List<AssignmentItem> AssigmentItems;

    // Methods
    protected virtual void Awake()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Awake");
        }

        // Subscribed in Awake so that a timer expiry while this screen is open ends the contest by
        // time and returns to the contest scene.
        _refContestController.TimerEnded += OnContestController_TimerEnded;
    }

    protected virtual void Start()
    {
        _refContestController.SetupContestData(
            SessionValues.ContestValues.CurrentContestInfo.ContestProfile.end_date, true);

        RefreshUI();

        // With the adventure already done, the popup's only action ends the contest by enemy
        // defeat, and the scene changes only in that coroutine's completion callback.
        if (SessionValues.ContestValues.CurrentContestInfo.IsAdventureComplete)
        {
            PopupContestMessage.ShowMessage(
                "<size=126>¡Felicitaciones!</size>\nFinaliza el concurso\npara regresar al menú.",
                "Finalizar",
                () =>
                {
                    StartCoroutine(
                        ComSessionValues.ComContestValues.EndCurrentContestByEnemyDefeat(
                            () =>
                            {
                                ComSceneSwitch.GoContestScene(null);
                            }));
                });
        }
    }

    protected abstract void SetTitleData();

    private void RefreshUI()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Refrescando UI.");
        }

        SetTitleData();
        // "N2" gives two decimals with culture group separators, e.g. 1234.5 becomes "1,234.50"
        // under an English culture.
        _refTextScore.text = SessionValues.ContestValues.CurrentContestInfo.ContestProfile.score.ToString("N2");

        // Both lists must be set. If both are empty, nothing is created, loaded or scrolled, and
        // AssigmentItems keeps its previous value.
        if (SessionValues.ContestValues.CompleatedAssignments != null && SessionValues.ContestValues.RemainingAssignments != null)
        {
            if (SessionValues.ContestValues.CompleatedAssignments.Count > 0 || SessionValues.ContestValues.RemainingAssignments.Count > 0)
            {
                // The order matters: items must exist before they are parented into the list, and
                // the list must be filled before it is scrolled to the current index.
                AssigmentItems = CreateAssignmentItems();
                LoadListElements();
                CenterCurrentAssigment();
            }
        }
        else
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.LogWarning(CN + "La información necesaria no a sido establecida.");
            }
        }
    }

    private void OnContestController_TimerEnded()
    {
        StartCoroutine(
            ComSessionValues.ComContestValues.EndCurrentContestByTimeEnded(() =>
                {
                    ComSceneSwitch.GoContestScene(null);
                }));
    }

    private void OnAssignmentItem_ItemClicked(Assignment_BE assignment)
    {
        // Only the item carrying the sentinel id starts the adventure; the deck edit scene opens
        // right away, without waiting on a coroutine.
        if (assignment.id == AVENTURE_ASSIGNMENT_ID)
        {
            ComSessionValues.ComContestValues.StartContestAdventure();
            ComSceneSwitch.GoContestEditDeckScene(null);
        }
        else
        {
            // A real assignment is started by a coroutine, and the exercise scene loads only from
            // its completion callback.
            StartCoroutine(
                ComSessionValues.ComContestValues.StartAssignment(assignment, 
                    () =>
                    {
                        ComSceneSwitch.GoContestExercise(null);
                    }));
        }
    }

    protected virtual void LoadListElements()
    {
        foreach (AssignmentItem assignmentItem in AssigmentItems)
        {
            // Passing false for worldPositionStays lets each item take the list's local layout
            // instead of keeping its world position.
            assignmentItem.gameObject.transform.SetParent(_refAutoScrollList.RefList, false);
        }
    }

    /// <summary>
    /// Creates the topic list.
    /// </summary>
    private List<AssignmentItem> CreateAssignmentItems()
    {
        AssignmentItem asgmItem;
        var asgmItems = new List<AssignmentItem>();

        // Shared builder: it instantiates the prefab, attaches the assignment, applies the
        // per-item setup, and appends the item, so list index always equals creation order.
        System.Action<Assignment_BE, System.Action<AssignmentItem>> asgmAction = ((item, action) =>
        {
            asgmItem = Instantiate(_prefAssignmentItem).GetComponent<AssignmentItem>();
            asgmItem.Assignment = item;

            action(asgmItem);

            asgmItems.Add(asgmItem);
        });

        // Every completed assignment is closed, but it is marked completed only if its id is also
        // in CompletedAssigmentsIds.
        foreach (Assignment_BE item in SessionValues.ContestValues.CompleatedAssignments)
        {
            asgmAction(item, (x) => 
            {
                x.IsClosed = true;
                x.IsCompleted = SessionValues.ContestValues.CompletedAssigmentsIds.Contains(item.id);
            });
        }

        // Only the first remaining assignment stays unlocked and every later one is locked. For
        // example, 2 completed and 3 remaining give indices 0-1 closed, index 2 open, indices 3-4
        // locked, and index 5 the adventure.
        if (SessionValues.ContestValues.RemainingAssignments.Count > 0)
        {
            Assignment_BE itemAssignment = SessionValues.ContestValues.RemainingAssignments[0];
            asgmAction(itemAssignment, (x) => { });

            for (int i = 1; i < SessionValues.ContestValues.RemainingAssignments.Count; i++)
            {
                itemAssignment = SessionValues.ContestValues.RemainingAssignments[i];
                asgmAction(itemAssignment, (x) => {x.IsLock = true; });
            }
        }

        // Adventure property
        Assignment_BE adventureAssigmentItem = new Assignment_BE();
        adventureAssigmentItem.id = AVENTURE_ASSIGNMENT_ID;

        asgmAction(adventureAssigmentItem, (x) =>
        {
            x.IsAdventure = true;
            // The adventure stays locked while any assignment remains, and it shows the
            // accumulated magic points.
            x.IsLock = SessionValues.ContestValues.RemainingAssignments.Count > 0;
            x.AdventurePoints = SessionValues.ContestValues.CurrentContestInfo.AccumulatedMagicPoints;
        });

        // Indexing by the completed count selects the first remaining item. With 3 completed and
        // none remaining, index 3 is the adventure item. No other item gets a click handler.
        asgmItems[SessionValues.ContestValues.CompleatedAssignments.Count].ItemClicked 
            += OnAssignmentItem_ItemClicked;

        return asgmItems;
    }

    private void CenterCurrentAssigment()
    {
        // Uses the same index rule as the click handler, so the list centres on the clickable
        // item.
        int currentIdx = SessionValues.ContestValues.CompleatedAssignments.Count;

        if (currentIdx != -1)
        {
            // The scroll value is zeroed and the step recalculated before the target index is
            // applied. In the 2-completed example, the list ends up at item 2.
            _refAutoScrollList.AutoScrollValue = 0.0f; // hack: to fix the bug.
            _refAutoScrollList.RecalculateStep(true);
            _refAutoScrollList.AutoScrollValue = currentIdx;
        }
    }
}
