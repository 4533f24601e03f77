/*
 * Plays the unlock animation for decks earned by defeating enemies. Start picks a scroll speed,
 * finds the highest unlocked deck and the last defeated enemy, hides locks already opened, and
 * starts scrolling if victories outnumber unlocked decks. Update calls move while scrolling; on
 * arrival move records the unlock and starts the lock's Animator. When that animator reaches state
 * "End", Update hides the lock, restores input and moves on to the next deck until lastDefeatedID
 * is reached. Scene buttons and the scroll view stay disabled while a move is in progress.
 */
using UnityEngine;
using UnityEngine.UI;


public class UnlockDeck : MonoBehaviour {

    [SerializeField]
    private float mSpeed_16_9;


    [SerializeField]
    private float mSpeed_16_10;

    [SerializeField]
    private float movementSpeed;

    

    /// <summary>
    /// Arrival tolerance in local units, set per target in Start and reset to 2 after each arrival.
    /// </summary>
    private float precision;

    [SerializeField]
    private RectTransform AllCards;

    [SerializeField]
    private ScrollRect ScrollDeck;

    [SerializeField]
    private GameObject SceneCanvas;

    [SerializeField]
    private RectTransform[] unlockPosition;

    [SerializeField]
    private GameObject[] LockImage;



    private bool isMoving=false;

    private Vector2 initPosition;
    private Vector2 endPosition;

    Button[] _sceneButtons;

    int currentToUnlock=0;
    int lastUnlockedID = 0;
    int lastDefeatedID = 0;
    void Start()
    {
        _sceneButtons = SceneCanvas.GetComponentsInChildren<Button>();

        switch (ProjectValues.AspectRatio)
        {
            case EnumAspectRatios._16_10:
                this.movementSpeed = this.mSpeed_16_10;
                break;
            case EnumAspectRatios._16_9:
                this.movementSpeed = this.mSpeed_16_9;
                break;
            default:
                this.movementSpeed = this.mSpeed_16_10;
                break;
        }

        // Skips index 0 and the last entry; with 8 entries it checks 1 through 6 and keeps the
        // highest unlocked one.
        for (int i = 1; i < GameValues.decksUnlocked.Count - 1; ++i)
        {
            if (GameValues.decksUnlocked[i])
            {
                lastUnlockedID = i;
            }
        }
        if (lastUnlockedID == 0)
        {
            lastUnlockedID = 1;
        }

        lastDefeatedID = (int)GameValues.LastEnemyDefeated;
        // Defeated value 7 is capped at 6, so at most 6 decks can be reached.
        if (lastDefeatedID == 7)
        {
            lastDefeatedID = 6;
        }
        // With lastUnlockedID 3, lock images 1 and 2 are hidden.
        for (int i = 1; i <= lastUnlockedID - 1; ++i)
        {
            LockImage[i].SetActive(false);
        }


        // With unlocked 2 and defeated 4 the sequence unlocks 3 and then 4. Otherwise
        // currentToUnlock stays 0 and Update returns at once.
        if (lastDefeatedID > lastUnlockedID)
        {
            currentToUnlock = lastUnlockedID + 1;
        }

        if (currentToUnlock != 0)
        {
            // Farther targets get a larger speed multiplier and a wider tolerance, e.g. target 4
            // gives speed ×5 and precision 4.
            switch (currentToUnlock)
            {
                case 2:
                    this.movementSpeed *= 2;
                    precision = 1f;
                    break;
                case 3:
                    this.movementSpeed *= 3;
                    precision = 1f;
                    break;
                case 4:
                    this.movementSpeed *= 5;
                    precision = 4f;
                    break;
                case 5:
                    this.movementSpeed *= 6;
                    precision = 5f;
                    break;
                case 6:
                    this.movementSpeed *= 7;
                    precision = 6f;
                    break;
            }
            // unlockPosition is indexed by deck number minus one.
            StartMovement(unlockPosition[currentToUnlock - 1].localPosition);
        }
    }
	// Update is called once per frame
	void Update () {
        if (currentToUnlock == 0)
        {
            return;
        }

        if (currentToUnlock > lastDefeatedID)
        {
            return;
        }
        
        if (isMoving) { move(); }

        // Polled every frame, even during a move; the animator is only enabled on arrival. Later
        // targets reuse the speed from Start and precision 2.
        if (LockImage[currentToUnlock - 1].GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("End"))
        {
                LockImage[currentToUnlock - 1].SetActive(false);
                ScrollDeck.enabled = true;
                foreach (Button _b in _sceneButtons)
                {
                    _b.interactable = true;
                }
                currentToUnlock++;
                if (currentToUnlock <= lastDefeatedID)
                {

                    StartMovement(unlockPosition[currentToUnlock - 1].localPosition);
                

            }
        }



    }

    /// <summary>
    /// Keeps the current x and moves only toward the target's y.
    /// </summary>
    public void StartMovement(Vector2 _endPosition)
    {
        Debug.Log("START MOVEMENT");
        foreach (Button _b in _sceneButtons)
        {
            _b.interactable = false;
        }
        ScrollDeck.enabled = false;

        endPosition = new Vector2(AllCards.localPosition.x, _endPosition.y);

        isMoving = true;
    }

    void move()
    {
        // Moves at most movementSpeed × deltaTime per frame, so the speed is in local units per
        // second.
        AllCards.localPosition = Vector2.MoveTowards(AllCards.localPosition, endPosition, movementSpeed * Time.deltaTime);

        // Arrival counts only when both axes are strictly inside ±precision.
        bool positionX = AllCards.localPosition.x < endPosition.x + precision && AllCards.localPosition.x > endPosition.x - precision;
        bool positionY = AllCards.localPosition.y < endPosition.y + precision && AllCards.localPosition.y > endPosition.y - precision;

        if (positionX && positionY)
        {
            precision = 2f;
            isMoving = false;
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log("Unlocking......");
            }

            // In debug play the unlock is not stored, but the lock animation still runs.
            if (!GameValues.IsPlayingInDebug)
            {
                SessionValues.CurrentUserInfo.UnlockDeck(currentToUnlock);
                // This flag makes CheckUnblockedAndExit save before leaving.
                DeckEditorValues.StaticInstance.IsUnblockedDeckChanged = true;

                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log("Update game values decksUnlocked");
                }
                GameValues.decksUnlocked[currentToUnlock] = true;
            }
            LockImage[currentToUnlock-1].GetComponent<Animator>().enabled = true;
        }
    }

}
