/// <summary>
/// Holds string constants, one per scene name, so code can refer to a scene through an identifier
/// instead of repeating the literal. Each value has to match its scene's name exactly, including
/// case and prefix. Being const, the values need no instance, and the sealed class only groups
/// them.
/// </summary>
public sealed class SceneNames
{
    /// <summary>
    /// Game-play scenes, most with the sc_ prefix; LOGO and VIDEO use other forms.
    /// </summary>
    public const string LOGO = "01_Logo";
    public const string BOARD_GAME = "sc_Board_game";
    public const string CANALIZATION_GAME = "sc_Canalization_game";
    public const string EDIT_DECK_GAME = "sc_EditDeck_game";
    public const string SELECT_ENEMY_GAME = "sc_SelectEnemy_game";
    public const string VIDEO = "Video";
    public const string CONTEST_DECK = "sc_Contest_EditDeck";
    public const string CONTEST_BOARD = "sc_Contest_GameBoard";

    /// <summary>
    /// Menu scenes carry an M_ prefix and a number. The declaration order does not follow those
    /// numbers, and no two values repeat.
    /// </summary>
    public const string APPMENU = "M_06_AppMenu";
    public const string UPDATE = "M_02_Update";
    public const string PROFILE_PLAYSTORE = "M_03a_ProfilePlaystore";
    public const string PROFILE_IXMELIO = "M_03b_ProfileIxmelio";
    public const string CREATE_USER = "M_04_CreateUser";
    public const string TEACHER_MOD = "M_05_LoadExtProfile";
    public const string CLASSROOM_ATTACH = "M_12_Classroom_Attach";
    public const string CLASSROOM_WELCOME = "M_13_Classroom_Welcome";
    public const string CLASSROOM_DOWNLOAD = "M_14_Classroom_Download";
    public const string CONTEST = "M_15_Contest";
    public const string CONTEST_LIST = "M_16_Contest_List";
    public const string CONTEST_INFO = "M_17_Contest_Info";
    public const string CONTEST_ASSIGNMENT = "M_18_Contest_Assignment";
    public const string CONTEST_EXERCISE = "M_19_Contest_Exercise";
    public const string CONTEST_REWARD = "M_20_Contest_Reward";
    public const string TRAINING = "M_07_Training";
    public const string ASSIGNMENT = "M_08_Assignment";
    public const string EXERCISE = "M_09_Exercise";
    public const string SCORE_REWARD = "M_10_ScoreReward";
    public const string ADVICE = "M_11_Advice";
    public const string MENU_GAME = "M_sc_Menu_game";
}
