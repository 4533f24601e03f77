/*
 * Seeds session state so the deck editor scene can run on its own. It turns on debugging, sets the
 * aspect ratio and marks debug play, and if no user is logged in it builds a placeholder profile
 * and contest from the inspector fields. Because this runs in Awake, the values are in place
 * before the manager's and collections' Start methods read them.
 */
using UnityEngine;
using ZalnoRex;
using DRAVIVIA;

//Este script no requiere de una clase externa, se agrega al objeto directamente por la escena de Custom Deck o por cualqueir otra escena

public class ContestEditDeck_Debug : MonoBehaviour
{

    [Header ("UI Values")]
    public EnumAspectRatios eAspectRatio;

    /// <summary>
    /// These six values go straight into the DateTime constructor, so an impossible combination
    /// such as Month 0 throws.
    /// </summary>
    [Header ("Contest End Time")]
    [Tooltip ("Use YYYY numeric format")]
    public int Year;
    [Tooltip ("Use MM numeric format")]
    public int Month;
    [Tooltip ("Use DD numeric format")]
    public int Day;
    [Tooltip ("Use HH numeric 24H format")]
    public int Hour;
    [Tooltip ("Use mm numeric format")]
    public int Minutes;
    [Tooltip ("Use ss numeric format")]
    public int Seconds;

    [Header ("Profile Values")]
    public string _name;
    public string _lastname;
    public string _nickname;
    public Gender _gender;

    [Header ("Board Values")]
    public int AccumulatedPMs;
    public GameConstants.EnumEnemies LastEnemyDefeated = GameConstants.EnumEnemies.T_HAYDEN;
    public GameConstants.EnumEnemies LastCollectionUnlocked = GameConstants.EnumEnemies.T_HAYDEN;

    private void Awake ()
    {
        ComProjectValues.SetAllowDebugging (true, this.gameObject);
        ComProjectValues.SetAspectRatio (eAspectRatio, this.gameObject);
        CommandInitGameValues.SetPlayingInDebug (true, null);

        //Se crea el registro de este usuario
        if (SessionValues.CurrentUserInfo == null) {
            //Se crea el registro del usuario
            var profile = new Profile_BE () {
                id = -1,
                name = _name,
                last_name = _lastname,
                nickname = _nickname,
                gender = _gender.ToString ()
            };

            ComSessionValues.SetCurrentUser (profile, this.gameObject);
            // The contest must be created before the lines below write through CurrentContestInfo.
            ComSessionValues.ComContestValues.SetCurrentContest (new Contest_x_profile_BE ());
            SessionValues.ContestValues.CurrentContestInfo.ContestProfile.start_date = System.DateTime.Now;
            SessionValues.ContestValues.CurrentContestInfo.ContestProfile.end_date = new System.DateTime (Year, Month, Day, Hour, Minutes, Seconds);
            SessionValues.ContestValues.CurrentContestInfo.AccumulatedMagicPoints = AccumulatedPMs;
            // The collections screen hides locks 0 through LastCollectionUnlocked and plays unlock
            // animations only while it is below LastEnemyDefeated. Setting these two apart is
            // therefore how the unlock sequence gets tested.
            SessionValues.ContestValues.CurrentContestInfo.LastEnemyDefeated = (int)LastEnemyDefeated;
            SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked = (int)LastCollectionUnlocked;
            SessionValues.ContestValues.CurrentContestInfo.ContestAdventure = new ContestAdventureClass (false, null);
        }
    }

    /// <summary>
    /// Stored through ToString, so the profile gets "M" or "F".
    /// </summary>
    public enum Gender
    {
        M,
        F
    }
}
