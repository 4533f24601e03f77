using System;
using UnityEngine;
using System.Collections;
using DRAVIVIA;

/// <summary>
/// Lleva el conteo del tiempo de aplicación y de sesión, sincronizado con la hora del servidor.
/// </summary>
public sealed class SessionTracker : PersistentBehaviour {

#region Fields and Props
    public static SessionTracker StaticInstance;

    [Header ( "Parametros" )]
    [SerializeField] private bool _fullDebug;

    DateTime LastSyncTime;
    float _startOffTime;
    bool _countTime;
    Coroutine _countTimeCoroutine;

    [SerializeField] public bool AutoStart = false;
    bool _isAppActive = true;

    /// <summary>
    /// Verdadero si la instancia estática existe.
    /// </summary>
    public static bool StaticExists {
        get {
            return StaticInstance != null;
        }
    }

    /// <summary>
    /// Obtiene la hora del tiempo del sistema con la hora actualizada del servidor y el tiempo de sesión.
    /// </summary>
    public static DateTime SafeNow {
        get {
            // The server-adjusted clock is used only when a synced time after year 2000 exists;
            // otherwise this falls back to local DateTime.Now. Awake sets MinValue, which fails
            // the check.
            return StaticExists ?
                StaticInstance.LastSyncTime.Year > 2000 ?
                StaticInstance.SyncPlusAppTime : DateTime.Now : DateTime.Now;
        }
    }

    /// <summary>
    /// Tiempo de sesión.
    /// </summary>
    public float SessionTimeSpan { get; private set; }

    /// <summary>
    /// Hora de sincronización del servidor más el tiempo que estuvo la app encendida, incluyendo las fracciones de segundo.
    /// </summary>
    public DateTime SyncPlusAppTimeWithTicks {
        get {
            return LastSyncTime.AddSeconds ( SpanSyncTime );
        }
    }

    /// <summary>
    /// Hora de sincronización del servidor más el tiempo que estuvo la app encendida.
    /// </summary>
    public DateTime SyncPlusAppTime {
        get {
            long ticks = SyncPlusAppTimeWithTicks.Ticks;
            // Integer division truncates to whole seconds, e.g. 12:00:05.7 becomes 12:00:05.
            long newTicks = ticks / TimeSpan.TicksPerSecond * TimeSpan.TicksPerSecond;
            return new DateTime ( newTicks );
        }
    }

    /// <summary>
    /// Verdadero si desea iniciar el conteo de tiempo de sesión.
    /// </summary>
    public bool CountSessionTime { get; set; }

    /// <summary>
    /// Verdadero si el SessionTracker está sincronizado con la última fecha del servidor.
    /// </summary>
    public bool IsSyncronised { get; private set; }

    /// <summary>
    /// Verdadero si la App está en primer plano, falso si está minimizada o pausada.
    /// </summary>
    public bool _AppHasFocus {
        get {
            return _isAppActive;
        }
    }

    /// <summary>
    /// Diferencia entre el tiempo actual en la App y el tiempo de inicio.
    /// </summary>
    float SpanSyncTime {
        get {
            // Real time since the last reset, so it keeps counting while the app is paused or
            // timeScale is 0.
            return Time.realtimeSinceStartup - _startOffTime;
        }
    }
    #endregion Fields and Props

#region Methods
    /// <summary>
    /// Métodos según "awake" que lleven a cabo la inicialización de este objeto.
    /// </summary>
    void Awake () {
        // Only the surviving persistent instance initialises and claims the static slot.
        if (Persist ()) {
            StaticInstance = this;
            ResetTimeCount ( DateTime.MinValue, false );
            CountSessionTime = false;
            ResetSessionTimeCount ();
        }
    }

    void Start () {
        if (AutoStart) {
            StartPersistentClock ();
        }
    }

    /// <summary>
    /// Metodo de Unity
    /// Evento que se dispara cuando el estado de enfoque de la aplicación cambia.
    /// </summary>
    /// <param name="hasFocus">Pasa el valor de VERDADERO o FALSO dependiendo de si la aplicación
    /// tiene el enfoque o no.
    /// </param>
    IEnumerator OnApplicationFocus ( bool hasFocus ) {

        if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}OnAplicationFocus: {hasFocus}" ); }
        _isAppActive = hasFocus;
        // Regaining focus may trigger a server clock sync.
        yield return OnApplicationStatusChange ();
    }

    /// <summary>
    /// Metodo de Unity
    /// Evento que se dispara cuando la aplicación es pausada.
    /// </summary>
    /// <param name="isPaused">Pasa el valor de VERDADERO o FALSO dependiendo de si la aplicación
    /// está en pausa o no.
    /// </param>
    IEnumerator OnApplicationPause ( bool isPaused ) {
        if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}OnApplicationPause: {isPaused}" ); }

        _isAppActive = !isPaused;
        if (isPaused) {
            // Sync is requested before the app goes to the background.
            ComSessionValues.OnAplicationPaused_Sync ();
        }
        yield return OnApplicationStatusChange ();
    }

    /// <summary>
    /// Metodo de Unity
    /// Evento disparado cuando la aplicación se encuentra por cerrarse
    /// </summary>
    void OnApplicationQuit () {

        if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}Evento detectado: OnApplicationQuit." ); }
        if (DataService.OpenConnectionsCount > 0 && ProjectValues.AllowDebugging) {
            Debug.LogError ( $"{CN}Aun hay una conexión a BD abierta!" );
        }
    }

    /// <summary>
    /// Inicializa el conteo de tiempo de aplicacion (Prende el contador).
    /// </summary>
    public void StartPersistentClock () {
        // The DB row must exist before it is read below.
        InitSyncAppTimeInDB ();

        if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}Iniciando conteo de tiempo de aplicación..." ); }

        // Guards against starting a second counting coroutine.
        if (_countTimeCoroutine == null) {
            DateTime sysNow = DateTime.Now;
            // Assumes the syncAppTime row exists, which InitSyncAppTimeInDB is meant to ensure.
            DateTime lastSync = new DaoGame ().dbo_Select_ByName ( "syncAppTime" ).modified;
            // En caso extremado que el sistema tenga una hora mas atrasada que la guardada en el meta db. Tomara la hora guardada.
            ResetTimeCount ( lastSync > sysNow ? lastSync : sysNow, false );
            _countTime = true;
            _countTimeCoroutine = StartCoroutine ( PersistenTimeCount () );
        } else if (ProjectValues.AllowDebugging) {
            Debug.Log ( $"{CN}...ya existe una rutina de conteo de tiempo de aplicacion." );
        }
    }

    public static void StartStaticPersistentClock () {
        if (StaticExists) StaticInstance.StartPersistentClock ();
        else if (ProjectValues.AllowDebugging) { Debug.LogWarning ( $"{CN}Aun no se ha iniciado SessionTracker, no se puede realizar la operación." ); }
    }

    /// <summary>
    /// Metodo a llamar por WebSyncService para sincronizar el reloj.
    /// </summary>
    public static IEnumerator SyncStaticPersistentClockWithServer ( RefBool cancel = null ) {

        if (ProjectValues.AllowDebugging) {
            // Uses StaticInstance without a StaticExists check.
            Debug.Log ( $"{CN}Syncronizando reloj con servidor: Tiempo actual {StaticInstance.SyncPlusAppTimeWithTicks.ToLongTimeString ()}" );
        }

        yield return new WebSyncHandler ().GetAndUpdateServerTime ( ( DateTime dateTime ) => {
            UpdateServerTime ( dateTime );
        }, cancel );
    }

    /// <summary>
    /// Reinicia el contador de sesión activo en App.
    /// </summary>
    public void ResetSessionTimeCount ( bool activateCountSessionTime = false ) {
        if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}Reiniciando el tiempo de sesión a cero." ); }

        SessionTimeSpan = 0;
        if (activateCountSessionTime) {
            CountSessionTime = true;
        }
    }

    /// <summary>
    /// Inicializa la tabla syncAppTime en la BD.
    /// </summary>
    void InitSyncAppTimeInDB () {
        DaoGame daoGame = new DaoGame ();
        Game_BE syncAppTime = daoGame.dbo_Select_ByName ( "syncAppTime" );
        if (syncAppTime == null) {
            if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}Creando syncAppTime en la BD." ); }
            syncAppTime = new Game_BE ();
            // The new id is the row count plus one, so it assumes ids are contiguous.
            syncAppTime.id = daoGame.dbo_Count () + 1;
            syncAppTime.name = "syncAppTime";
            // Requires a dbDataLastSyncDate row to seed created and modified.
            syncAppTime.created = daoGame.dbo_Select_ByName ( "dbDataLastSyncDate" ).created;
            syncAppTime.modified = syncAppTime.created;
            daoGame.dbo_Insert ( syncAppTime );
        } else if (syncAppTime.created == DateTime.MinValue) {
            if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}Inicializando syncAppTime en la BD." ); }
            syncAppTime.created = daoGame.dbo_Select_ByName ( "dbDataLastSyncDate" ).created;
            syncAppTime.modified = syncAppTime.created;
            daoGame.dbo_Update ( syncAppTime );
        }
    }

    void ResetTimeCount ( DateTime dateTime, bool isSyncronized ) {
        if (ProjectValues.AllowDebugging) {
            Debug.Log ( $"{CN}Reiniciando tiempo de aplicación a cero." );
        }
        // The new base time starts counting from now; SpanSyncTime restarts at zero.
        _startOffTime = Time.realtimeSinceStartup;
        LastSyncTime = dateTime;
        IsSyncronised = isSyncronized;
    }

    /// <summary>
    /// Actualiza la el nuevo tiempo del servidor.
    /// </summary>
    /// <param name="serverTime">Nuevo tiempo del servidor.</param>
    static void UpdateServerTime ( DateTime serverTime ) {
        if (StaticExists) {
            if (ProjectValues.AllowDebugging) { Debug.Log ( $"{CN}Estableciendo tiempo de inicio a {serverTime}" ); }
            StaticInstance.ResetTimeCount ( serverTime, true );
        } else if (ProjectValues.AllowDebugging) {
            Debug.LogWarning ( $"{CN}Aun no se ha iniciado SessionTracker, no se puede realizar la operación." );
        }
    }

    /// <summary>
    /// Contador de tiempo, este contador es para guardar el tiempo en el que la aplicaicon se encuentra activa.
    /// </summary>
    IEnumerator PersistenTimeCount () {

        float _lastEndOffTime = Time.realtimeSinceStartup;

        // The loop stops if the object is deactivated or _countTime is cleared; it does not resume
        // on its own.
        while (this.gameObject.activeSelf && _countTime) {
            yield return new WaitForSeconds ( 1 );
            float _endOffTime = Time.realtimeSinceStartup;

            if (ProjectValues.AllowDebugging && _fullDebug) { Debug.Log ( $"{CN}Tiempo de aplicación: {SpanSyncTime}" ); }
            if (CountSessionTime && IsSessionActive ()) {
                if (ProjectValues.AllowDebugging && _fullDebug) {
                    Debug.Log ( $"{CN}Tiempo de sesion: {SessionTimeSpan}" );
                }
                // Adds real elapsed time since the last tick, not a fixed 1 s, so delayed ticks
                // are still counted in full.
                SessionTimeSpan += _endOffTime - _lastEndOffTime;
            }
            _lastEndOffTime = _endOffTime;
        }
    }

    /// <summary>
    /// Retorna verdadero si la App está abierta y la sesión de usuario está activa.
    /// </summary>
    bool IsSessionActive () {
        return _isAppActive && SessionValues.IsUserLoggedOn;
    }

    /// <summary>
    /// Que sincronice el reloj con el servidor mas cercano en le tiempo.
    /// </summary>
    IEnumerator OnApplicationStatusChange () {
        // Syncs only when active, not unplugged, and with a server URL set.
        if (_isAppActive && !ProjectValues.UnpluggedMode && !string.IsNullOrEmpty ( NetworkValues.ServerURL ) ) {
            yield return SyncStaticPersistentClockWithServer ();
        }
    }
    #endregion Methods

#region Debug_Testing
    static readonly string CN = OMUtilities.DebugClassNameLabel<SessionTracker> ();
#endregion
}
