/*
 * Seeds the session with a test user and contest when the object wakes, so contest scenes can run
 * without a real login. Inspector fields supply the profile, the contest end time, the points and
 * a list of card ids. Awake turns them into session objects, then marks the game as playing in
 * debug against EnemyToFight.
 */
using UnityEngine;

using DRAVIVIA;


public class ContestBoard_Debug : MonoBehaviour
{
    public enum Gender { M, F }

    [Header("UI Values")]
    public EnumAspectRatios eAspectRatio;

    [Header("Contest End Time")]
    [Tooltip("Use YYYY numeric format")]
    public int Year;
    [Tooltip("Use MM numeric format")]
    public int Month;
    [Tooltip("Use DD numeric format")]
    public int Day;
    [Tooltip("Use HH numeric 24H format")]
    public int Hour;
    [Tooltip("Use mm numeric format")]
    public int Minutes;
    [Tooltip("Use ss numeric format")]
    public int Seconds;

    [Header("Profile Values")]
    public string _name;

    public string _lastname;
    public string _nickname;
    public Gender _gender;

    [Header("Board Values")]
    public int AccumulatedPMs;

    public int[] _deckList;
    public GameConstants.EnumEnemies EnemyToFight = GameConstants.EnumEnemies.AMUNET_SIRA;

    void Awake()
    {
        ComProjectValues.SetAllowDebugging(true, this.gameObject);
        ComProjectValues.SetAspectRatio(eAspectRatio, this.gameObject);

        // The test profile uses id -1, and gender is stored as the enum name, "M" or "F".
        ComSessionValues.SetCurrentUser(new Profile_BE()
        {
            id = -1,
            name = _name,
            last_name = _lastname,
            nickname = _nickname,
            gender = _gender.ToString()
        }, this.gameObject);

        ComSessionValues.ComContestValues.SetCurrentContest(new Contest_x_profile_BE());
        SessionValues.ContestValues.CurrentContestInfo.ContestProfile.start_date = System.DateTime.Now;
        // The contest runs from now until the inspector time. System.DateTime throws
        // ArgumentOutOfRangeException for out-of-range parts, so leaving Month or Day at 0 fails
        // here.
        SessionValues.ContestValues.CurrentContestInfo.ContestProfile.end_date = new System.DateTime(Year, Month, Day, Hour, Minutes, Seconds);
        // ContestBoard_ValuesSetup reads this as the last defeated enemy and sets the current
        // enemy to the next enum value, so it does not fight EnemyToFight itself there.
        SessionValues.ContestValues.CurrentContestInfo.LastEnemyDefeated = (int)EnemyToFight;
        SessionValues.ContestValues.CurrentContestInfo.AccumulatedMagicPoints = AccumulatedPMs;

        if (ProjectValues.AllowDebugging)
            Debug.Log("USUARIO DE TEST ACTIVADO");

        var deck = new System.Collections.Generic.List<Cards_unblocked_x_profile_BE>();

        // Each id becomes one unlocked card with deck and unlock counts of 1; a repeated id yields
        // a separate entry.
        for (int i = 0; i < _deckList.Length; i++)
        {
            var nuevaCollections = new Cards_unblocked_x_profile_BE();
            nuevaCollections.id_card = _deckList[i];
            nuevaCollections.counter_deck = 1;
            nuevaCollections.counter_unblocks = 1;
            deck.Add(nuevaCollections);
        }

        SessionValues.ContestValues.CurrentContestInfo.ContestAdventure = new DRAVIVIA.ContestAdventureClass(false, deck);


        CommandInitGameValues.SetPlayingInDebug(true, gameObject);
        CommandInitGameValues.SetCurrentEnemy(EnemyToFight, gameObject);
    }
    
}
