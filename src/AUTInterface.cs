using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CustomGoogleDriveTools;

/// <summary>
/// Clase que recibe peticiones de prueba automaticos
/// para su ejecucion
/// </summary>
public class AUTInterface : MonoBehaviour
{
    /// <summary>
    /// Identificador de instancia Singleton
    /// </summary>
    private static AUTInterface Instance;

    /// <summary>
    /// Indica si las pruebas se ejecutan al iniciar el script
    /// </summary>
    [SerializeField]
    public bool RunAllOnStart;

    /// <summary>
    /// Indica si las pruebas se ejecutan en bucle por siempre
    /// </summary>
    [SerializeField]
    [Tooltip("Si esta activado, corre las pruebas en bucle, reiniciando la lista al finalizar.")]
    public bool RunInLoop;

    /// <summary>
    /// Indica sis e deben agragar las trazas de debug al log
    /// </summary>
    [SerializeField]
    public bool AddDebugTraceToUTLog;

    [Header("Test properties")]
    /// <summary>
    /// Indica si las prueban e ejecuatn en orden
    /// </summary>
    [SerializeField]
    public bool RunInSequence = true;

    /// <summary>
    /// Indica si se detienen las pruebas al primer fallo encontrado
    /// </summary>
    [SerializeField]
    public bool StopOnFirstFail = true;


    [Header("Register properties")]
    /// <summary>
    /// Indica si se registran las pruebas y sus resultados en el log
    /// </summary>
    [SerializeField]
    public bool RegisterTest = true;
    /// <summary>
    /// Indica si se puede presentar el log en el HUD
    /// </summary>
    [SerializeField]
    public bool AllowSendToUI = true;
    /// <summary>
    /// Indica si se puede presentar el log por el debug de unity
    /// </summary>
    [SerializeField]
    public bool AllowSendToDebug = true;
    /// <summary>
    /// Indica si se puede guardar el log en local
    /// </summary>
    [SerializeField]
    public bool AllowSendToLog = true;
    /// <summary>
    /// Indica sis se puede mandar el log al WS
    /// </summary>
    [SerializeField]
    public bool AllowSendToWS = true;
    /// <summary>
    /// Indica si se puede salvar el debug log local
    /// </summary>
    [SerializeField]
    public bool AllowSaveDebugLog = true;
    /// <summary>
    /// Indica si se puede sacar screenshot en caso de exito o fallo
    /// </summary>
    [SerializeField]
    public bool AllowTakeScreenShot = true;


    /// <summary>
    /// Numero de veces que el bucle ha dado la vuelta
    /// </summary>
    public int LoopCount { get; private set; }

    /// <summary>
    /// Elemento de control de ejecucion de pruebas
    /// </summary>
    private AUTProcess _processer;

    /// <summary>
    /// Almacen de elementos de entorno compartidos entre pruebas
    /// </summary>
    private static Dictionary<string, object> TempInfo;

    /// <summary>
    /// Escribe un dato en el almacen compartido
    /// </summary>
    /// <param name="key">Nombre del dato almacenado</param>
    /// <param name="value">Valor a almacenar</param>
    public static void SetTempValue(string key, object value)
    {
        // Created lazily because a test may store a value before Awake has run; Awake later
        // replaces the store with an empty dictionary, dropping anything written earlier.
        if (TempInfo == null)
        {
            TempInfo = new Dictionary<string, object>();
        }

        // A repeated key overwrites the old value instead of throwing, so tests can update shared
        // state freely.
        if (TempInfo.ContainsKey(key))
        {
            TempInfo[key] = value;
        }
        else
        {
            TempInfo.Add(key, value);
        }
    }

    /// <summary>
    /// Obtiene un dato guardado en el sistema de datos compartidos
    /// </summary>
    /// <param name="key">Nombre del dato almacenado</param>
    /// <returns>Retorna NULL si el dato no existe</returns>
    public static object GetTempValue(string key)
    {
        // Returns null both for a missing key and for a key stored with a null value; callers
        // cannot tell the two apart.
        if (TempInfo != null && TempInfo.ContainsKey(key))
        {
            return TempInfo[key];
        }
        return null;
    }

    /// <summary>
    /// Verifica si existe una prueba automatica en ejecucion actualmente
    /// </summary>
    public bool IsRunningAUTest
    {
        get
        {
            // False before Awake has built the processor, so a run request arriving that early is
            // not blocked by this check.
            return this._processer != null && this._processer.IsRunning;
        }
    }

    /// <summary>
    /// Al despertar el script, realiza las preparaciones para su ejecucion
    /// </summary>
    void Awake()
    {
        // The first instance to wake becomes the singleton and survives scene loads; any later
        // copy removes itself and skips all setup below.
        if (Instance == null)
        {
            //if not, set instance to this
            Instance = this;
            DontDestroyOnLoad(this);
        }
        // If instance already exists and it's not this:
        else
        {
            // Then destroy this. This enforces the singleton pattern,
            // meaning there can only ever be one instance of this script.
            Destroy(this);
            return;
        }

        // The processor copies the inspector flags once here; changing RunInSequence,
        // StopOnFirstFail or RunAllOnStart on this component afterwards has no effect on it.
        this._processer = new AUTProcess();
        this._processer.RunInSequence = this.RunInSequence;
        this._processer.StopOnFirstFail = this.StopOnFirstFail;
        this._processer.RunAllOnStart = this.RunAllOnStart;
        // Resets the shared store on every fresh singleton, discarding values set before Awake
        // through SetTempValue.
        TempInfo = new Dictionary<string, object>();

        //Activa datos dependientes del registro de prueba
        if (RegisterTest || AllowSaveDebugLog)
        {
            // The debug-log flag is set whenever the log hook is attached, even when RegisterTest
            // is off and only the debug log is being saved.
            CustomLogger.AllowSaveDebugLog = AllowSaveDebugLog;
            // The threaded log callback may fire off the main thread, so
            // CustomLogger.ProcessUnityLogMessage must cope with concurrent calls.
            Application.logMessageReceivedThreaded += CustomLogger.ProcessUnityLogMessage;
        }

        //Activa registro de logs
        if (RegisterTest)
        {
            CustomLogger.AllowSendToUI = AllowSendToUI;
            CustomLogger.AllowSendToDebug = AllowSendToDebug;
            CustomLogger.AllowSendToFile = AllowSendToLog;
            CustomLogger.AllowSendToWS = AllowSendToWS;
            CustomLogger.AddDebugTraceToUTLog = AddDebugTraceToUTLog;

            // Progress events reach the logger only when RegisterTest is on; otherwise the tests
            // still run but nothing records their start, results or end.
            this._processer.AUTStart += CustomLogger.AutoUnitTest.ProcessTestsInitialization;
            this._processer.AUTProgress += CustomLogger.AutoUnitTest.ProcessUnitTestState;
            this._processer.AUTEnd += CustomLogger.AutoUnitTest.ProcessTestsFinalization;

        }
    }

    /// <summary>
    /// Al inicar el ciclo de juego, hace correr las pruebas
    /// si asi se le indica
    /// </summary>
    void Start()
    {
        // Every test from every provider is forced active here, so Active defaults from the
        // constructors are ignored on an automatic start.
        if (this.isActiveAndEnabled && this.RunAllOnStart)
        {
            List<Tuple<Type, AUTest[]>> autTests = AUTProcess.CollectAllAUTestFromIUTProvider();
            // Null entries in a group are skipped, since CreateTestArray keeps nulls in place of
            // missing coroutines.
            autTests.ForEach(x => Array.ForEach(x.V2, t => { if (t != null) t.Active = true; })); //Recorre cada grupo generado desde el metodo de recoleccion, establece el campo Active de cada prueba en true.
            this.AsyncRunAutoUnitTest(autTests);
        }
    }

    /// <summary>
    /// Muestra el feedback de test en tiempo real en el area de 
    /// del hud asignada
    /// </summary>
    void OnGUI()
    {
        // Drawn every GUI pass across the whole screen minus a 10-pixel margin on each side; for a
        // 1920x1080 screen the label is 1900x1060 at (10,10).
        GUI.Label(new Rect(10, 10, Screen.width - 20, Screen.height - 20), CustomLogger.UITextDisplay);
    }

    /// <summary>
    /// Lista de elementos a probar
    /// </summary>
    public List<Tuple<Type, AUTest[]>> AUTestGroups { private set; get; }
    /// <summary>
    /// <para>Permite sincronizar la ejecución de evaluación de AUT, de forma que especifica cuando ha iniciado una prueba, un grupo de pruebas, o el total de pruebas de un ciclo.</para>
    /// <para>El bloque de ejecución asíncrona que corresponde con cada fase está definido en el método SyncRunAutoUnitTest.</para>
    /// </summary>
    /// <param name="testGroups"></param>
    public void AsyncRunAutoUnitTest(List<Tuple<Type, AUTest[]>> testGroups)
    {
        // The log counts only non-null active tests, which is the same figure the processor passes
        // to its start event.
        Debug.Log(CN + "AsyncRunAutoUnitTest: Iniciando ejecución con " + testGroups.Count
                        + " grupos, " + testGroups.Sum(testGroup => testGroup.V2.Count(aut => aut != null && aut.Active))
                        + " test activos");
        // A second request while a run is active is rejected and logged, not queued; AUTestGroups
        // keeps the groups of the running batch.
        if (!this.IsRunningAUTest)
        {
            AUTestGroups = testGroups;
            // The loop flag is read now, so toggling RunInLoop during a run does not stop or start
            // looping until the next request.
            StartCoroutine(SyncRunAutoUnitTest(testGroups, RunInLoop));
        }
        else
        {
            Debug.LogError(CN + "AsyncRunAutoUnitTest: No se puede ejecutar un test cuando existe ya uno en ejecución.");
        }
    }

    /// <summary>
    /// Ejecuta el procesador de test hasta que se cumpla un criterio de detención
    /// </summary>
    /// <param name="testGroups">Lista de grupos de test</param>
    /// <param name="runInLoop">Indica si la prueba se reinicia una vez termina</param>
    /// <returns></returns>
    public IEnumerator SyncRunAutoUnitTest(List<Tuple<Type, AUTest[]>> testGroups, bool runInLoop)
    {
        // LoopCount restarts at zero on each new run and counts completed passes, including the
        // first.
        this.LoopCount = 0;

        bool isStopKeyPressed;
        do
        {
            //Limpia los Test antes de comenzar
            testGroups.ForEach(testGroup => Array.ForEach(testGroup.V2, test => { if (test != null) test.Clear(); }));

            // Waiting on the processor's coroutine makes each pass finish before the next begins.
            yield return this._processer.RunAutoUnitTest(testGroups, this);

            this.LoopCount++;
            // The stop keys are sampled only at the end of a pass, so C or Left Control must be
            // held as a pass finishes for the loop to end.
            isStopKeyPressed = Input.GetKey(KeyCode.C) || Input.GetKey(KeyCode.LeftControl);
        } while (runInLoop && !isStopKeyPressed);
    }

    /// <summary>
    /// Solicita que se tome un screeshot
    /// </summary>
    public static IEnumerator SolicitateScreenshot()
    {
        // Relies on the singleton having woken; calling this before Awake, or after the instance
        // is gone, throws on the null Instance.
        if (Instance.AllowTakeScreenShot)
        {
            yield return GoogleDriveScreenshotUploadTool.TakeAndUploadScreenshot();
        }
    }


    #region debug
    /// <summary>
    /// Nombra de la clase
    /// </summary>
    public static readonly string CN = OMUtilities.DebugClassNameLabel<AUTInterface>(5, null);
    #endregion
}
