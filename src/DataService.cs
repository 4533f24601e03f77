/*
 * Opens SQLite connections in the app's persistent folder and runs the startup checks that make
 * the database usable. Each instance opens one connection when it is built, a static counter
 * tracks instances not yet closed, and OpenPersistentConn keeps one shared instance.
 * SecureDatabaseState runs a fixed sequence: it ensures the file exists (copying it from the app
 * package if needed), performs an encryption step, checks versions and migration, tests reading,
 * and adds missing subjects, with each step running only after all earlier ones succeeded. Every
 * path comes from DatabaseFolder, which can point to a random subfolder picked once per process.
 */
using UnityEngine;
using System.Text;
using SQLite;
using DRAVIVIA;
using OMMath;
using GardaTro;
using System.IO;
using static AppConstants;
using System.Linq;
using System;
using Debug = UnityEngine.Debug;

public class DataService
{
    /// <summary>
    /// Null until RandomDatabaseFolder is first read, then fixed for the rest of the process
    /// because it is static.
    /// </summary>
    static string randomDatabaseFolder;

    static readonly string CN = OMUtilities.DebugClassNameLabel<DataService>();

    /// <summary>
    /// Constructor para Base de Datos
    /// </summary>
    /// <param name="databaseName">Nombre de la Base de Datos; null abre la actual (ProjectValues.DBName)</param>
    public DataService(string databaseName, bool timeAsTicks = true)
    {
        // A null name falls back to ProjectValues.DBName, and the Create flag makes a missing file
        // appear as a new empty database instead of raising an error. The counter grows only after
        // the connection constructor returns.
        Connection = new SQLiteConnection(DatabaseFolder + (databaseName ?? ProjectValues.DBName), SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, timeAsTicks);
        OpenConnectionsCount++;
    }

    /// <summary>
    /// Conexión compartida por los DAO que usan la conexión persistente.
    /// </summary>
    public static DataService PersistentConnection { get; private set; }

    /// <summary>
    /// Conexiones abiertas que aún no se han cerrado.
    /// </summary>
    public static int OpenConnectionsCount { get; private set; }

    /// <summary>
    /// The previous shared instance is replaced, not closed, so a caller must Close it first for
    /// OpenConnectionsCount to stay accurate.
    /// </summary>
    public static void OpenPersistentConn(string databaseName, bool timeAsTicks)
    {
        PersistentConnection = new DataService(databaseName, timeAsTicks);
    }

    public void Close()
    {
        Connection.Close();
        // Balances the increment made in the constructor.
        OpenConnectionsCount--;
    }

    public static bool CreateRandomDataBase
    {
        get;
        set;
    }

    /// <summary>
    /// Used by the helper connections below that open DatabasePath directly instead of through a
    /// DataService.
    /// </summary>
    public const bool TIME_AS_TICKS = true;

    /// <summary>
    /// Carpeta donde se almacena la BD.
    /// </summary>
    /// <value>The database folder.</value>
    public static string DatabaseFolder
    {
        get
        {
            // Evaluated on every read, so switching CreateRandomDataBase changes where later
            // connections and checks look.
            return StreamAssets.PERSISTENT_PATH + (CreateRandomDataBase ? RandomDatabaseFolder : string.Empty);
        }
    }

    static string RandomDatabaseFolder
    {
        get
        {
            if (randomDatabaseFolder == null)
            {
                // Path.GetRandomFileName gives an 8.3-style random name, and dropping the
                // extension leaves eight characters followed by "/".
                randomDatabaseFolder = Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + "/";
            }
            return randomDatabaseFolder;
        }
    }

    public static string DatabasePath
    {
        get
        {
            // Always uses the current DBName, regardless of the name given to any constructor.
            return DatabaseFolder + ProjectValues.DBName;
        }
    }

    /// <summary>
    /// Conexión a la Base de datos.
    /// </summary>
    /// <value>The connection.</value>
    public SQLiteConnection Connection
    {
        get;
        private set;
    }

    /// <summary>
    /// Error al crear este instanciacón de DataService.
    /// </summary>
    /// <value><c>true</c> if error; otherwise, <c>false</c>.</value>
    public bool Error
    {
        get;
        private set;
    }

    /// <summary>
    /// Asegura que la BD exista y esté encriptada en el Device
    /// </summary>
    /// <returns></returns>
    public static bool SecureDatabaseState(Action<bool> onReturn = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(string.Concat(CN, "Verificando el estado de la BD..."));
        }

        // The first failing step skips all later ones, and its false is what both onReturn and the
        // return value report.
        bool success = SecureDatabaseExistence();

        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(string.Concat(CN, "SecureDatabaseExistence...", success ? "Correcto" : "Error"));
        }

        if (success)
        {
            success = SecureDatabaseEncryption();

            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(string.Concat(CN, "SecureDatabaseEncryption...", success ? "Correcto" : "Error"));
            }
        }

        if (success)
        {
            // The version check runs on the Windows editor only when MigrateAppDataOnEditor is set
            // and runs on every non-editor platform, so the macOS editor always skips it.
            if (ProjectValues.MigrateAppDataOnEditor && Application.platform == RuntimePlatform.WindowsEditor)
            {
                success = SecureDatabaseVersion();

                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(string.Concat(CN, "SecureDatabaseVersion...", success ? "Correcto" : "Error"));
                }
            }
            else if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
            {
                success = SecureDatabaseVersion();

                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(string.Concat(CN, "SecureDatabaseVersion...", success ? "Correcto" : "Error"));
                }
            }
        }

        if (success)
        {
            // The callback writes the same value the call returns, so success ends up identical
            // either way.
            success = SecureReadingAccess(x =>
            {
                success = x;
            });

            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(string.Concat(CN, "SecureReadingAccess...", success ? "Correcto" : "Error"));
            }
        }

        if (success)
        {
            // Runs only after reading succeeded, since it queries the subject table.
            success = SecureNewThemesExistence();

            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(string.Concat(CN, "SecureNewThemes...", success ? "Correcto" : "Error"));
            }
        }

        if (onReturn != null)
        {
            onReturn(success);
        }

        return success;
    }

    static bool SecureDatabaseExistence()
    {
        // A zero-byte file counts as missing and is replaced by the bundled copy.
        if (ExistsDatabase(ProjectValues.DBName))
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(string.Concat(CN, "... Base de datos encontrada en el sistema."));
            }
            return true;
        }

        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(string.Concat(CN, "... Base de datos no encontrada en el sistema. Copiando de StreamingAssets."));
        }

        return CopyDatabaseFromBundle();
    }

    static bool SecureDatabaseEncryption()
    {
        bool encrypted = true;

        // The switch has only a default branch, so every platform logs and returns true and
        // nothing is encrypted here.
        switch (Application.platform)
        {
            default:
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(string.Concat(CN, "Version de Android no usa encriptación!"));
                }
                break;
        }

        return encrypted;
    }

    static bool SecureDatabaseVersion()
    {
        string[] fileNames = GetDatabaseNamesInPersistent();

        if (fileNames == null || fileNames.Length == 0)
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.LogError(string.Concat(CN, "No hay BD oraculo en la carpeta persistent."));
            }
            return false;
        }

        // Example: with the current file plus OraculoDB_v2.4.db the migration runs; with the
        // current file alone the result is true; with the current file plus any other version only
        // warnings are logged and the result is true; without the current file the result is
        // false.
        if (Array.IndexOf(fileNames, ProjectValues.DBName) >= 0)
        {
            if (fileNames.Length == 1)
            {
                return true;
            }
            else if (fileNames.Length >= 2)
            {
                /*** <Comparador V2-V3> ***/
                if (Array.IndexOf(fileNames, "OraculoDB_v2.4.db") >= 0)
                {
                    return MigrateDatabase_v024_v030();
                }
                /*** </Comparador V2-V3>***/
                else
                {
                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogWarning(string.Concat(CN, "Existen BDs no utilizadas en la carpeta persistent."));
                    }

                    if (ProjectValues.AllowDebugging)
                    {
                        Debug.LogError(string.Concat(CN, "No existe implementación para migración desde ", string.Join(", ", fileNames), " hacia ", ProjectValues.DBName));
                    }

                    return true;
                }
            }
            return true;
        }
        else
        {
            // No se encontró BD actual en persistent (no va a pasar)

            if (ProjectValues.AllowDebugging)
            {
                Debug.LogError(string.Concat(CN, "No se encuentra la BD de la versión actual en la carpeta persistent."));
            }

            return false;
        }
    }

    static bool SecureReadingAccess(Action<bool> onReturn)
    {
        bool success;
        int numberOfGames = 0;
        try
        {
            // Every game row is loaded just to be counted.
            numberOfGames = new DaoGame().dbo_Select_All().Count;

            success = true;
        }
        catch (SQLiteException ex)
        {
            // A NonDBFile result fails without logging, other SQLiteExceptions are logged, and
            // exceptions of any other type escape this method.
            if (ex.Result == SQLite3.Result.NonDBFile)
            {
                success = false;
            }
            else
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.LogError(string.Concat(CN, "Error al acceder a la BD: ", ex.Message));
                }
                success = false;
            }
        }

        if (success)
        {
            // An openable database whose game table is empty also counts as failure.
            if (numberOfGames == 0)
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.LogError(string.Concat(CN, "Faltan los datos de aplicación en la BD."));
                }
                success = false;
            }
        }

        // onReturn is called without a null check, so callers must pass one.
        onReturn(success);

        return success;
    }

    static bool SecureNewThemesExistence()
    {
        // Verificar existencia de temáticas en DB:
        var subject_dao = new DaoSubject();
        var currentSubjects = subject_dao.dbo_Select_All();

        var allsubjects = Enum.GetValues(typeof(EnumSubjects2017)) as EnumSubjects2017[];
        for (int i = 0; i < allsubjects.Length; i++)
        {
            var subjectId = allsubjects[i];

            // Every enum value except ACMathRoom must have a subject row whose id equals the
            // value's integer, and missing rows are inserted with the name from
            // OMUtilities.GetSubject2017Name and an empty description. Insert results are ignored,
            // so this method returns true.
            if (subjectId != EnumSubjects2017.ACMathRoom)
            {
                // No insertar temática "Sala de Matemática"
                if (!currentSubjects.Exists(x => x.id == (int)subjectId))
                {
                    // No se encontró la temática, hay que agregarla!

                    var tema = new Subject_BE
                    {
                        id = (int)subjectId,
                        name = OMUtilities.GetSubject2017Name(subjectId),
                        description = string.Empty
                    };

                    subject_dao.dbo_Insert(tema);
                }
            }
        }

        return true;
    }

    static bool CheckSQLiteDllForEncryption()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(string.Concat(CN, "Verificando versión de DLL a usar..."));
        }

        // Tries the encryption-capable build first and, if opening fails, switches to the original
        // build and retries. Only a first-try success returns true; after the fallback UseOriginal
        // stays true and false is returned even when the retry opens.
        SQLite3.UseOriginal = false;

        SQLiteConnection connection;
        try
        {
            // Verificar encriptacion
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(string.Concat(CN, "...intentando lectura con DLL encrypt..."));
            }
            connection = new SQLiteConnection(DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, TIME_AS_TICKS);
            connection.Close();
            return true;
        }
        catch (Exception ex)
        {
            SQLite3.UseOriginal = true;
            // Verificar encriptacion
            try
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(string.Concat(CN, "...error con DLL encrypt, intentando con DLL original... (", ex, ")"));
                }
                connection = new SQLiteConnection(DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, TIME_AS_TICKS);
                connection.Close();

                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(string.Concat(CN, "...exito con DLL original."));
                }
            }
            catch (Exception ex2)
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(string.Concat(CN, "...error con DLL original (", ex2, ")"));
                }
            }
            return false;
        }
    }

    static bool MigrateDatabase_v024_v030()
    {
        // Uses the same condition as the editor branch in SecureDatabaseState: the Windows editor
        // with the flag migrates app tables, and every other case migrates user data.
        if (ProjectValues.MigrateAppDataOnEditor && Application.platform == RuntimePlatform.WindowsEditor)
        {
            return Migration.AutoMigrateAppData();
        }
        else
        {
            return Migration.AutoMigrateUserData();
        }
    }

    static bool EncryptDataBase()
    {
        // Opens DatabasePath directly, so OpenConnectionsCount is unaffected, and returns the
        // password-change result after closing.
        SQLiteConnection connection = new SQLiteConnection(DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, TIME_AS_TICKS);

        bool encrypted = connection.EnterAndChangePassword(null, ProjectValues.DBPassword);
        connection.Close();
        return encrypted;
    }

    static bool CopyDatabaseFromBundle()
    {
        string filename_base = ProjectValues.DBName;

        // Verificar existencia de carpeta donde dejar DB:
        Directory.CreateDirectory(DatabaseFolder);

        string databasePath = DatabasePath;

        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(string.Concat(CN, "... Intentando almacenar BD en: ", databasePath));
        }

        float timer = 5;
        WWW loadDb = new WWW("jar:file://" + Application.dataPath + "!/assets/" + filename_base);

        Timer t1 = new Timer();
        t1.initTimer(timer, 0);

        bool force_timeout_exit = false;
        // Busy-waits on the calling thread until the download finishes or the timer started with 5
        // reports Stoped, and on timeout nothing is written.
        while (!loadDb.isDone)
        {
            if (t1.Stoped)
            {
                force_timeout_exit = true;
                break;
            }
        }

        if (!force_timeout_exit)
        {
            File.WriteAllBytes(databasePath, loadDb.bytes);
        }

        // Success is judged only by the target file existing afterwards.
        bool success = File.Exists(databasePath);

        if (ProjectValues.AllowDebugging)
        {
            if (success)
            {
                Debug.Log(string.Concat(CN, "... Archivo de BD copiado con exito."));
            }
            else
            {
                Debug.Log(string.Concat(CN, "... Error al copiar archivo de BD."));
            }
        }


        return success;
    }

    static string[] GetDatabaseNamesInPersistent()
    {
        // Directory.GetFiles throws DirectoryNotFoundException when the folder is absent; names
        // are reduced to bare file names so they can match DBName.
        string[] fileNames = Directory.GetFiles(DatabaseFolder, "OraculoDB_v*.db");
        for (int i = 0; i < fileNames.Length; i++)
        {
            fileNames[i] = Path.GetFileName(fileNames[i]);
        }
        return fileNames;
    }

    public static bool ExistsDatabase(string dbname)
    {
        if (File.Exists(DatabaseFolder + dbname))
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(string.Concat(CN, " Archivo encontrado en persistente, revisando tamaño..."));
            }

            FileInfo finfo = new FileInfo(DatabaseFolder + dbname);

            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(string.Concat(CN, " Tamaño de archivo (en Bytes): ", finfo.Length));
            }

            // A file of zero length is treated as absent.
            return finfo.Length > 0;
        }

        return false;
    }

    /// <summary>
    /// Detectar si el archivo está encriptado o no, buscando los 16 primeros bytes del encabezado.
    /// </summary>
    /// <returns><c>true</c>, if encryption was checked, <c>false</c> otherwise.</returns>
    /// <param name="dbPath">Database path.</param>
    static bool CheckEncryption(string dbPath, out bool ioError)
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(string.Concat(CN, "Revisando si la BD esta encriptada..."));
        }

        var headerText = string.Empty;

        try
        {
            byte[] encryptedBytes = File.ReadAllBytes(dbPath);
            // An unencrypted SQLite file begins with the 16-byte header "SQLite format 3" plus a
            // null byte, so any file whose first 16 bytes do not start with "SQLite" is reported
            // as encrypted.
            headerText = Encoding.UTF8.GetString(encryptedBytes, 0, 16);
            ioError = false;
        }
        catch(IOException ex)
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.LogError(string.Concat(CN, "No se puede acceder al archivo: ", ex.Message));
            }
            ioError = true;
            
            // En caso de error de IO por encriptación, probablemente esté encriptado.
            return true;
        }

        var isEncrypted = !headerText.StartsWith("SQLite");

        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(string.Concat(CN, "...", isEncrypted ? "si." : "no."));
        }

        return isEncrypted;
    }

    public void CheckIfRecoveryRequired()
    {

    }

    public void DataRecovery()
    {

    }
}
