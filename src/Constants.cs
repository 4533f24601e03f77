using System;
using UnityEngine;

#pragma warning disable 0618
[Obsolete("Move the constants to their own respective classes.")]
public abstract class Constants
{
    /// Maximum number of intent tokens
    public const int MAX_TOKEN_INTENTS = 4;
    /// Default grade level
    public const string DEFAULT_GRADE = "5-6";
    // Default formatting of DateTime variables to be stored in the database
    public const string DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
    // APK name
    public const string AND_INSTALLER_NAME = "DownloadAPK.apk";
    // Windows installer name
    public const string WIN_INSTALLER_NAME = "OM_Install.exe";

    // Pattern to search for compatible DBs
    public const string DATABASE_SEARCHPATTERN = "OraculoDB_v*.db";
    /// Name of a legacy database
    public const string DATABASE_NAME_2_4 = "OraculoDB_v2.4.db";
    /// Name of a legacy database
    public const string DATABASE_NAME_3 = "OraculoDB_v3.db";
    // Current database
    public const string DATABASE_NAME = "OraculoDB_v3.db";
    /// Value of a DB bit for "deleted"
    public const int DB_DELETED_ROW = 1;

    /// Result status for a successful WWW operation
    public const string WWW_SUCCESS = "SUCCESS";
    /// Result status for a WWW operation that hit an error on the server
    public const string WWW_ERROR = "ERROR";
    /// Same as WWW_SUCCESS
    public const string WWW_OK = "OK";
    /// Key to Result in a WWW response message
    public const string WWW_RESULT = "Result";
    /// Key to Message in a WWW response message
    public const string WWW_MESSAGE = "Message";

    /// Default nickname separator (Student_1)
    public const string NICKNAME_SEPARATOR = "_";
    /// Value of what might be returned by a .nickname.LastIndexOf() that had no match
	public const int NICKNAME_NOT_FOUND_INDEX = -1;

    /// Minimum of  alternatives per exercise, enough for the Interface to work
    public const int MIN_ALTERNATIVES_PER_EXERCISE = 1;
    
    /// Gold earned the first time the student answers a challenge's quiz
    public const int GoldOnFirstSolve = 60;
    /// Gold earned every time the student answers a challenge's quiz
    public const int GoldOnSolve = 30;
    /// Gold earned for a repeated quiz
    public const int Repeated_03 = 15;
    
    /// Admin password for Achievements, etc.
    public const string SECRET_MENU_PASSWORD = "SECRET_MENU_PASSWORD_PLACEHOLDER";

    // Teacher panel password to end turns at any time, without constraints
    public const string CLASSROOM_PASSWORD = "CLASSROOM_PASSWORD_PLACEHOLDER";

    /// TRACK INDEX FOR THE MAIN THEME MUSIC
    public const int BGM_MAINTHEME = 1;
    /// TRACK INDEX FOR THE TRAINING THEME MUSIC
	public const int BGM_TRAINING = 2;
    /// TRACK INDEX FOR THE ADVENTURE MODE THEME MUSIC
	public const int BGM_ADVENTURE = 3;
    /// TRACK INDEX FOR THE TUTORIAL THEME MUSIC
	public const int BGM_TUTORIAL = 4;
    /// TRACK INDEX FOR THE DUEL ADVENTURE MODE THEME MUSIC
	public const int BGM_DUEL = 5;

    /// Value to be passed down to Unity's send message when neccesary
    public const int UI_DRAWHAND = 22;
    /// Value to be passed down to Unity's send message when neccesary
    public const int UI_DRAWCARD = 23;
    /// Value to be passed down to Unity's send message when neccesary
    public const int UI_KILLCARD = 24;

    /// HTTP Request parameter key for gameURL in different modes
    public const string WS_ASSIGNMENT = "assignments";
    /// HTTP Request parameter key for gameURL in different modes
    public const string WS_SERVERTIME = "serverTime";

}
