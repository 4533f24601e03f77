/*
 * Writes log lines to up to four sinks, each switched by its own static flag: a UI text property,
 * the Unity console, files under the persistent data path and a web-service hook. Standard log
 * files are named from a title and a timestamp and begin with a header and a device line.
 * Separately, it keeps the last 100 Unity log messages in memory and can mirror them to a debug
 * file. The AutoUnitTest helpers write test progress to one log file and can append that in-memory
 * trace at the end; ProcessTestsInitialization must run first because it sets the file the other
 * helpers write to.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using CustomGoogleDriveTools;

internal abstract class CustomLogger
{
    static readonly string CN = OMUtilities.DebugClassNameLabel<CustomLogger>();
    /// <summary>
    /// Directory prefix joined to every file name below, so all log files live in this folder.
    /// </summary>
    static readonly string PersistentPath = Application.persistentDataPath + "/";
    const string DEBUG_FILENAME = "DebugFileText.txt";
    const string AUTEST_FILENAME = "AutoUnitTest";

    #region Properties
    /// <summary>
    /// Holds only the latest UI line, because ToUI replaces it rather than appending.
    /// </summary>
    public static string UITextDisplay { get; private set; }
    public static Boolean AllowSendToUI { get; set; }
    public static Boolean AllowSendToDebug { get; set; }
    public static Boolean AllowSendToFile { get; set; }
    public static Boolean AllowSendToWS { get; set; }
    public static Boolean AllowSaveDebugLog { get; set; }
    // Agrega el contenido del debug interno a la terminación del log
    public static Boolean AddDebugTraceToUTLog { get; set; }
    #endregion

    #region OutputSenders
    static class Senders
    {
        public static void ToUI(string reg)
        {
            // Wraps the line in a green rich-text colour tag.
            if (AllowSendToUI)
                CustomLogger.UITextDisplay = "<color=green>" + reg + "</color>";
        }

        public static void ToDebug(string reg)
        {
            if (AllowSendToDebug)
                Debug.Log(CN + reg);
        }

        public static void ToFile(string reg, string path)
        {
            // AppendAllText creates the file on the first write, and each line ends with CRLF.
            if (AllowSendToFile)
                File.AppendAllText(path, reg + "\r\n");
        }

        public static void ToWS(string reg)
        {
            if (AllowSendToWS)
                return;
        }
    }
    #endregion

    #region CoreAndFormatting
    /// <summary>
    /// Example: title "AutoUnitTest" gives the title, then a 14-digit yyyyMMddHHmmss stamp, then
    /// ".txt". Only the name is returned, not the full path, and that name is what Log expects.
    /// </summary>
    public static string CreateAndInitializeStandardLogFile(string logTitle)
    {
        DateTime currentTime = DateTime.Now;

        // Creación de log
        string fileName = (logTitle + currentTime.ToString("yyyyMMddHHmmss") + ".txt");
        // Inicialización y adición de eventos predeterminados al log
        InitializeStandardLog(logTitle, fileName);

        return fileName;
    }

    public static void InitializeStandardLog(string logTitle, string logFile)
    {
        string tag = "== " + logTitle + " ==";
        // Escribe encabezado
        Senders.ToUI(tag);
        Senders.ToDebug(tag);
        Senders.ToFile(tag, PersistentPath + logFile);
        Senders.ToWS(tag);

        // Escribe eventos conocidos al log
        Log("Aplicación iniciada, DeviceModel=" + SystemInfo.deviceModel + " UniqueIdentifier=" + SystemInfo.deviceUniqueIdentifier, logFile);
    }

    //----------------------------------------------------------------

    public static void Log(string reg, string logFile, bool useTimeStamp = true)
    {
        // Prefixes a "yyyy-MM-dd HH:mm:ss, " stamp taken from SessionTracker.SafeNow; pass
        // useTimeStamp as false to write the text unchanged.
        if (useTimeStamp)
            reg = SessionTracker.SafeNow.ToString("yyyy-MM-dd HH:mm:ss, ") + reg;

        Senders.ToUI(reg);
        Senders.ToDebug(reg);
        Senders.ToFile(reg, PersistentPath + logFile);
        Senders.ToWS(reg);
    }
    
    /// <summary>
    /// The index is padded to three digits, so index 7 for a finished test gives "Test007 - Name, "
    /// followed by the Result text, or "Corriendo" while the test is still running.
    /// </summary>
    public static string FormatAutoUnitTest(AUTest test, int index)
    {
        return "Test" + index.ToString("000") + " - " + test.Name + ", " + (test.IsRuning ? "Corriendo" : test.Result.ToString());
    }

    public static string FormatRuntimeUnitTest(AUTest test, int index)
    {
        if (test.IsRuning)
            return "[" + DateTime.Now + "] " + SystemInfo.deviceUniqueIdentifier + " " + index + " " + test.Name + ": Corriendo";
        return "[" + DateTime.Now + "] " + SystemInfo.deviceUniqueIdentifier + " " + index + " " + test.Name + ": " + test.Result;
    }
    #endregion

    #region DebugLogAndExceptionStoring
    /// <summary>
    /// Has the parameter shape of a Unity log callback. Every message enters the in-memory queue
    /// whether or not saving is on; only the file copy depends on AllowSaveDebugLog.
    /// </summary>
    public static void ProcessUnityLogMessage(string condition, string stackTrace, LogType type)
    {
        var newLog = new UnityLog(condition, stackTrace, type);

        // Añadiendo a queue
        if (_debugLogs.Count != 100)
            _debugLogs.Enqueue(newLog);
        else
        {
            // At 100 entries the oldest is dropped before the new one is added, so the queue holds
            // at most the last 100 messages; for example, the 101st message evicts the first.
            _debugLogs.Dequeue();
            _debugLogs.Enqueue(newLog);
        }

        // Guardando en archivo
        if (AllowSaveDebugLog)
        {
            // The first saved message of the process deletes the debug file from an earlier run,
            // so the file covers only the current run.
            if (!_debugLogInitialCleared)
            {
                File.Delete(PersistentPath + DEBUG_FILENAME);
                _debugLogInitialCleared = true;
            }

            File.AppendAllText(PersistentPath + DEBUG_FILENAME, FormatDebug(newLog) + "\r\n");
        }
    }

    private static Queue<UnityLog> _debugLogs = new Queue<UnityLog>();
    private static bool _debugLogInitialCleared = false;

    /// <summary>
    /// Stack traces are cut to their first 100 characters, so a 250-character trace keeps 100; a
    /// null or empty trace is left out.
    /// </summary>
    public static string FormatDebug(UnityLog debugLog)
    {
        return "[" + DateTime.Now + "] Type: " + debugLog.Type + " - Condition: " + debugLog.Condition +
            (string.IsNullOrEmpty(debugLog.StackTrace) ? string.Empty : " - StackTrace: " + (debugLog.StackTrace.Length > 100 ? debugLog.StackTrace.Substring(0, 100) : debugLog.StackTrace))
            + "\r\n";
    }

    public struct UnityLog
    {
        public string Condition;
        public string StackTrace;
        public LogType Type;

        public UnityLog(string condition, string stacktrace, LogType type)
        {
            this.Condition = condition;
            this.StackTrace = stacktrace;
            this.Type = type;
        }
    }
    #endregion

    #region AutoUnitTest
    public static class AutoUnitTest
    {
        public static void ProcessTestsInitialization(int testLength)
        {
            currentAUTFile = CreateAndInitializeStandardLogFile(AUTEST_FILENAME);
            Log("Número de pruebas a ejecutar, " + testLength, currentAUTFile);
        }

        public static void ProcessUnitTestState(AUTest test, int index)
        {
            Log(FormatAutoUnitTest(test, index), currentAUTFile);
        }

        public static void ProcessTestsFinalization()
        {
            Log("AutoUnitTest finalizado.", currentAUTFile);

            if (AddDebugTraceToUTLog)
            {
                var stb = new StringBuilder();
                stb.AppendLine("DebugTrace:");

                // The queue is copied oldest first and joined into one timestamped log entry under
                // a "DebugTrace:" heading.
                UnityLog[] debugLogs = _debugLogs.ToArray();
                Array.ForEach(debugLogs, x => stb.AppendLine(FormatDebug(x)));

                Log(stb.ToString(), currentAUTFile);
            }
        }

        private static string currentAUTFile;
    }
    #endregion
}
