/// <summary>
/// Holds the app's Spanish user-facing text, grouped by screen into nested abstract classes, so
/// callers reach each entry as Strings.Group.Name without creating any object. Most entries are
/// const fields, which C# copies into each place that uses them when that code is compiled. The
/// tutorial lines are static read-only properties evaluated on every read. Two of them, _01 and
/// _26, read the current profile's gender through SessionValues.CurrentUserInfo.Profile, so that
/// chain must be set whenever they are read. Game.getTutorialMessage turns a step number from 1 to
/// 36 into the matching tutorial line and returns an empty string for any other number.
/// </summary>
public abstract class Strings
{
    /// <summary>
    /// Because the class is abstract, this protected constructor means no Strings object can be
    /// created except as part of a derived class. Every nested group below follows the same
    /// pattern.
    /// </summary>
    protected Strings()
    {
    }
    
    //// COMONES ///
    public const string MSG_INCOMPLETE_DATA = "Ingresa los datos solicitados";
    /// <summary>
    /// Only the message is stored here; no length limit is kept with it, so the check that shows
    /// this text decides the expected count.
    /// </summary>
    public const string MSG_INCORRECT_LENGTH = "La cantidad de caracteres ingresada es incorrecta";
    public const string MSG_IDN_INCORRECT_FORMAT = "El formato no es correcto";
    public const string MSG_CONFIRM_USER_GUEST = "Se creará una sesión de invitado, ¿estás seguro?";
    /// <summary>
    /// The embedded newline splits the question across two lines wherever a multi-line text field
    /// renders it.
    /// </summary>
    public const string MSG_RETURN_CONFIRMATION = "¿Seguro que \ndeseas salir?";
    /// <summary>
    /// Same text as MSG_URL_LOAD and MSG_CLASSROOMATTACH_LOADING, but each is its own constant, so
    /// editing one leaves the other two unchanged.
    /// </summary>
    public const string MSG_LOADING = "Cargando...";
    public const string MSG_REQUIRE_APKUPDATE = "Nueva versión disponible. ¿Deseas actualizar?";
    public const string MSG_ADVICE_ERROR = "¡Oh no, No se ha podido cargar el consejo!";
    public const string MSG_NOSELECTED = "No hay perfiles seleccionados";
    public const string MSG_INVALID_TEACHER_CODE = "Código de profesor inválido";
    public const string MSG_SAVING_PROFILE_DATA = "Guardando datos del perfil anterior...";
    public const string DATAUPDATE_ITEMNAME = "Paquete";
    public const string MSG_UPDATE_COMPLETED = "Actualización completada";
    public const string MSG_UPDATE_CANCEL = "Se ha cancelado la actualización";
    public const string MSG_UPDATING = "Actualizando...";

    //// ERRORES DE CONEXIÓN (ALTOS) ////
    public const string MSG_UNREGISTERUSER_ERROR = "¡DNI no registrado!";
    /// <summary>
    /// Identical text to Logo.MSG_LAST_PROFILE_SYNC_FAIL. The two are separate constants and must
    /// be edited separately to stay in step.
    /// </summary>
    public const string MSG_INTERNET_ERROR = "¡Oh no! ¡No se logró hacer conexión!";
    public const string MSG_NOT_RESOLVE_HOST = "Revisa tu conexión de red";
    public const string MSG_SERVER_ERROR = "¡Oh no, No se pudo iniciar sesión!";
    public const string MSG_DB_ERROR = "¡Oh no, No se logró guardar el perfil!";

    //// ERRORES DE CONEXIÓN (BAJOS) ////
    public const string MSG_TIMEOUT = "Tiempo de espera agotado";
    public const string MSG_INVALID_JSON_RESPONSE = "Formato JSON inválido";
    public const string MSG_INVALID_IMEI_FORMAT = "Formato IMEI inválido";
    public const string MSG_INVALID_TOKEN = "Token inválido";
    public const string MSG_CANCELED_PROCESS = "Proceso cancelado";

    //// CÓDIGOS DE RESPUESTA DEL SERVIDOR (errors) ////
    public const string MSG_TRANSACTION_ERROR = "Verificar la transacción";
    public const string MSG_NOT_FOUND = "Elemento no encontrado";
    public const string MSG_WS_UNHANDLED_ERROR = "Verificar la respuesta del servidor";
    public const string MSG_WS_RESPONSE_FORMAT_ERROR = "Verificar el formato de la respuesta del servidor";
    public const string MSG_SQLITE_ERROR = "¡Oh no, No se pudo acceder a la base de datos!";
    public const string MSG_UNKONW_ERROR = "Indeterminado";
    public const string MSG_WS_BAD_REQUEST = "Revisar Solicitud";
    public const string MSG_WS_FORBIDDEN = "Solicitud no permitida";
    public const string MSG_WS_INVALID_PROFILE_TOKEN = "Token de perfil no valido";
    /// <summary>
    /// Sits in the server-response group but reads as success, giving the no-error outcome its own
    /// text alongside the failure messages.
    /// </summary>
    public const string MSG_NO_ERROR = "Respuesta correcta";


    //// HEADERS ////
    public const string HDR_HIDDEN_TITLE = "Configuración";
    public const string HDR_TITLE_PROFILE = "Perfil";
    public const string HDR_TITLE_CREATEPROFILE = "Crear perfil";
    public const string HDR_TITLE_LOADPROFILE = "Cargar perfil";
    public const string HDR_TITLE_UPDATE = "Actualizaciones";

    //// CLASSROOM ////
    public const string HDR_TITLE_CLASSROOM = "Salón";
    public const string HDR_TITLE_CLASSROOM_DOWNLOAD = "Nuevo contenido";
    public const string HDR_TITLE_CLASSROOM_VIEW_CONTENT = "Tomos descargados";

    //// CONFIGURATION ////
    public const string MSG_WRONG_PASS = "Contraseña incorrecta";
    public const string MSG_ZERO_PASS = "Por favor, ingrese la contraseña";
    public const string MSG_ZERO_URL = "Ingrese una URL válida";
    public const string MSG_URL_FORBIDDEN = "URL no permitida";
    public const string MSG_URL_SUCC = "Conexión exitosa";
    public const string MSG_URL_LOAD = "Cargando...";
    public const string MSG_URL_FAIL = "URL incorrecta";
    /// <summary>
    /// Opens with a size rich-text tag at 150 that enlarges the first phrase, and the newline puts
    /// the request to restart on the next line. The target text field needs rich text enabled, or
    /// the tag shows literally.
    /// </summary>
    public const string MSG_URL_SET = "<size=150>URL Establecida</size>\nPor favor, inicie nuevamente el aplicativo";
    public const string MSG_URL_NO_CONFIGURED = "No se ha configurado la URL del servidor";
    public const string MSG_DOWNLOADING = "Descargando...";
    public const string MSG_DOWNLOAD_COMPLETED = "Descarga completada";
    public const string MSG_DOWNLOAD_FAIL = "¡Oh no, No se pudo realizar la descarga";

    //// ASSIGNMENT ////
    public const string ASSIGNMENT_MODE_TRAINING = "Tomos";
    public const string ASSIGNMENT_MODE_ADVICES = "Consejos";

    //// ClassRoom Attach ////
    public const string MSG_CLASSROOMATTACH_TITLE = "Ingresa tu\ncódigo de salón";
    public const string MSG_CLASSROOMATTACH_ERROR = "¡Oh no, no encontramos un salón con ese código, vuelve a intentarlo";
    public const string MSG_CLASSROOMATTACH_BLOCK = "¡Oh no, Este salón se encuentra bloqueado. Pon en conocimiento a tu profesor para que pueda resolverlo!";
    public const string MSG_CLASSROOMATTACH_LOADING = "Cargando...";
    public const string MSG_CLASSROOMATTACH_SUCCESS = "¡Correcto!";
    /// <summary>
    /// Ends with three newlines, so the greeting sits above blank lines inside the same text field.
    /// </summary>
    public const string MSG_CLASSROOMATTACH_WELCOME = "¡Bienvenido al salón!\n\n\n";
    public const string MSG_CLASSROOMATTACH_BTN_JOIN = "Unirse a un salón";
    public const string MSG_CLASSROOMATTACH_BTN_TRY_AGAIN = "Vuelve a intentarlo";
    public const string MSG_CLASSROOMATTACH_BTN_CONTINUE = "Continuar";

    /// <summary>
    /// Groups main-menu texts; its only content is the nested ProfileProgress class.
    /// </summary>
    public abstract class MainMenu
    {
        protected MainMenu()
        {
        }
        //// Perfil ////
        public abstract class ProfileProgress
        {
            protected ProfileProgress()
            {
            }
            /// <summary>
            /// Each size tag at 30 wraps a single space, giving narrower gaps between the
            /// exclamation marks and the words than a normal space would.
            /// </summary>
            public const string MSG_NODOWNLOADCONTENT = "¡<size=30> </size>DESCARGA EL CONTENIDO DE TU SALÓN PARA VER TODOS TUS AVANCES<size=30> </size>!";
        }
    }

    public abstract class Profile
    {
        protected Profile()
        {
        }

        //// ITEM ////
        public const string TXT_PROFILE_ITEM_MODE_ONLINE = "PERFIL CON ACCESO A INTERNET";
        /// <summary>
        /// Paired with TXT_PROFILE_ITEM_MODE_ONLINE just above; the two texts differ only in SIN
        /// versus CON.
        /// </summary>
        public const string TXT_PROFILE_ITEM_MODE_OFFLINE = "PERFIL SIN ACCESO A INTERNET";

        //// LOAD ////
        public abstract class Load
        {
            protected Load() { }
            /// <summary>
            /// Two newlines break the prompt into three short lines.
            /// </summary>
            public const string MSG_PLEASEENTER_INFO = "Ingrese el código\nque aparece\nen la plataforma.";
            public const string MSG_UNPROCESSABLE_LOCAL_CLASSROOM = "¡Oh, no!\n¡Este es un perfil de la versión colegios y no puede ser descargado!";
            public const string MSG_NOTFOUND = "¡Oh, no! ¡Estos datos no son correctos!";
            public const string MSG_DBERRORSET = "¡Oh, no! ¡No se pudo guardar los datos!";
            public const string MSG_DBERRORGET = "¡Oh, no! ¡No se pudo obtener los datos!";
            public const string MSG_SUCCESS = "¡Tus datos fueron cargados correctamente!";
            public const string MSG_ALREDYEXIST = "¡Tu datos ya estaban cargados!";
            public const string MSG_CLASSROOMFAIL = "¡Oh, no! ¡No se han podido obtener los datos de tu salón!";
            /// <summary>
            /// Only announces that default values will be used; the constant itself does not select
            /// or apply them.
            /// </summary>
            public const string MSG_CLASSROOM_LOADINGDEFAULT = "¡Oh, no! ¡No se pudo cargar los datos! se usarán los valores por defecto";
        }

        //// CREATE ////
        public abstract class Create
        {
            protected Create()
            {
            }

            /// <summary>
            /// The first size tag enlarges the heading, and the size-50 tag around two newlines
            /// makes the blank gap below it shorter than two full lines.
            /// </summary>
            public const string MSG_INFO_LASTNAME_PROTECTION = "<size=140>¡Oráculo te cuida!</size><size=50>\n\n</size>Tus datos son información sensible y, por tu seguridad, no te los solicitamos por completo";
        }

        //// LOGIN ////
        public abstract class Login
        {
            protected Login()
            {
            }
            public const string HDR_LOGIN = "Ingreso a perfil";
        }
        
        //// PROGRESS ////
        public abstract class Progress
        {
            protected Progress()
            {
            }
            /// <summary>
            /// Shares its name with Classroom.Download.TXT_LIST_EMPTY but holds different text. The
            /// enclosing class decides which one a reference picks up, so qualify it fully.
            /// </summary>
            public const string TXT_LIST_EMPTY = "(Aún no se han completado tareas del área temática)";
        }
    }

    public abstract class Logo
    {
        protected Logo()
        {
        }

        //// UPDATE ////
        public const string MSG_UPDATEALLOW = "Nuevo contenido disponible para descargar";
        public const string MSG_PHONE_STATE_PERMISSION = "<size=120>¿Por qué se solicita permiso para realizar llamadas?</size><size=50>\n\n</size>Este permiso se solicita únicamente para identificar tu dispositivo y asociarlo a tu perfil.";
        public const string MSG_LAST_PROFILE_SYNC_FAIL = "¡Oh no! ¡No se logró hacer conexión!";
        /// <summary>
        /// Same text as Contest.BTN_MSG_CON_RETRY_CONN and
        /// Contest.Common.MSG_CON_LOST_CONNECTION_BUTTON, kept as three independent constants that
        /// must each be edited.
        /// </summary>
        public const string MSG_LAST_PROFILE_SYNC_FAIL_BUTTON = "Volver a conectar";
    }

    public abstract class Classroom
    {
        protected Classroom()
        {
        }

        public abstract class Update
        {
            protected Update()
            {
            }

            //// ClASSROOM UPDATE ////
            public const string MSG_DELETED = "¡Oh no, el salón en el que estabas ha sido eliminado!";
            public const string MSG_USERREMOVED = "Ya no estás asociado a un salón";
        }

        public abstract class Download
        {
            protected Download()
            {
            }

            //// ClASSROOM UPDATE ////
            public const string MSG_ASGMFOUND = "¡Algunos tomos nuevos de tu salón ya han sido descargados!";

            /// <summary>
            /// Placeholder for an empty download list; the parentheses are part of the text itself.
            /// </summary>
            public const string TXT_LIST_EMPTY = "(No hay tomos del área temática para descargar)";
            /// <summary>
            /// Begins with a space and a size tag at 60. Appended to a title, for example a volume
            /// name plus this constant, it reads as a smaller note one space after the name.
            /// </summary>
            public const string TXT_IS_DOWNLOADED = " <size=60>(Descargado)</size>";
        }
    }

    public abstract class Training
    {
        protected Training()
        {
        }

        //// TRAINING ///
        public const string HDR_ALLGRADES = "Todos los grados";
    }
    
    public abstract class Assignment
    {
        protected Assignment()
        {
        }
        /// <summary>
        /// Ends with a space, and MSG_NOASSIGNMENTS_TRAINING_END starts with one. Concatenating
        /// START + X + END therefore gives "Aún no tienes tomos de X para esta sección" with single
        /// spaces around X.
        /// </summary>
        public const string MSG_NOASSIGNMENTS_TRAINING_START = "Aún no tienes tomos de ";
        public const string MSG_NOASSIGNMENTS_TRAINING_END = " para esta sección";
        public const string MSG_NOASSIGNMENTS_ADVICE = "No existen consejos para el área tematica";
        public const string MSG_NOASSIGNMENTS_CLASSROOM = "Aún no tienes tomos descargados";
        public const string MSG_NOEXERCISES = "Lo sentimos\nno hay ejercicios\nen este tomo";
        /// <summary>
        /// TXT_PAGES_A + 2 + TXT_PAGES_B + 5 gives "Página 2 de 5". The trailing space here and the
        /// spaces around "de" in TXT_PAGES_B supply every separator.
        /// </summary>
        public const string TXT_PAGES_A = "Página ";
        public const string TXT_PAGES_B = " de ";
    }

    public abstract class Advice
    {
        protected Advice()
        {
        }

        //// ADVICE ////
        public const string HDR_GENERIC_ADVICE_NAME = "Sabiduría Matemágica";
    }

    public abstract class Contest
    {
        protected Contest()
        {
        }

        //// CONTEST ////
        //general
        public const string HDR_TITLE_CONTEST_UPCOMING = "Próximos concursos";
        public const string HDR_TITLE_CONTEST_FINISHED = "Mis Resultados";

        public const string MSG_EMPTYLIST_UPCOMING = "NO TIENES CONCURSOS\nDISPONIBLES";
        public const string MSG_EMPTYLIST_FINISHED = "No has participado aún en\nningún concurso";

        //contest panel
        public const string HDR_TITLE_CONTEST = "Concursos";

        //loading panel
        public const string MSG_CON_REQUESTING_CONTENT = "Obteniendo Contenido del concurso...";
        public const string MSG_CON_DOWNLOADING_ASSIGNMENTS = "Descargando los tomos...";
        public const string MSG_CON_READY_TO_BEGIN = "Tu concurso está listo para empezar.";
        public const string MSG_CON_TIMEOUT = "¡Se acabó el tiempo!";
        /// <summary>
        /// The size tag at 126 enlarges only the congratulation, and the newlines place the
        /// two-line instruction below it.
        /// </summary>
        public const string MSG_CON_DONE = "<size=126>¡Felicitaciones!</size>\nFinaliza el concurso\npara regresar al menú.";
        public const string MSG_CON_WARNING_ON_FORCED_EXIT = "Si sales del concurso, finalizará tu participación.";

        public const string BTN_MSG_CON_CLOSE = "Cerrar";
        public const string BTN_MSG_CON_END = "Finalizar";
        public const string BTN_MSG_CON_START = "Iniciar Concurso";
        public const string BTN_MSG_CON_RETRY_CONN = "Volver a conectar";
        public const string BTN_MSG_CON_RETURN = "Volver al concurso";

        public const string DAT_CON_TYPE_PRIVATE = "Privado";
        public const string DAT_CON_TYPE_PUBLIC = "Público";
        /// <summary>
        /// Ends with a colon and a space, so a value appended directly after it, for example 3,
        /// reads "Puesto: 3".
        /// </summary>
        public const string LBL_CON_POSITION = "Puesto: ";
        /// <summary>
        /// Ends with a colon and no trailing space, unlike LBL_CON_POSITION, so any remaining time
        /// shown after it needs its own separator.
        /// </summary>
        public const string LBL_CON_MSG_CONTEST_REMAINING = "Para que inicie el concurso falta:";

        public abstract class Common
        {
            protected Common()
            {
            }

            /// <summary>
            /// The newline separates the lost-connection notice from the request not to close the
            /// app.
            /// </summary>
            public const string MSG_CON_LOST_CONNECTION = "Has perdido conexión.\nPor favor, no cierres el aplicativo";
            public const string MSG_CON_LOST_CONNECTION_BUTTON = "Volver a conectar";
            public const string MSG_SEND_FAIL = "¡Oh, no! ¡Lo sentimos, no se ha podido enviar tu información!";
            public const string MSG_BUTTON_AGREE = "Aceptar";
        }

        public abstract class Upcoming
        {
            protected Upcoming()
            {
            }
            /// <summary>
            /// Upcoming.MSG_EMPTYELEMENT and Finished.MSG_EMPTYELEMENT share a name but hold
            /// different texts, so the class prefix decides which one is used.
            /// </summary>
            public const string MSG_EMPTYELEMENT = "¡El concurso ya ha iniciado!";
        }

        public abstract class Finished
        {
            protected Finished()
            {
            }
            public const string MSG_CONNECTION_FAIL_SHOWING_ONLY_SAVED = "¡No hay conexión!\nSolo se mostrarán los últimos resultados guardados";
            public const string MSG_EMPTYELEMENT = "Los resultados de este concurso\naún no están disponibles";
        }
        /// <summary>
        /// Has no members. Inside Contest, the simple name Assignment resolves to this class rather
        /// than to Strings.Assignment, so code written in Contest must qualify the outer one.
        /// </summary>
        public abstract class Assignment
        {
            protected Assignment()
            {
            }
        }
    }

    /// <summary>
    /// Holds the duel tutorial texts and the lookup that selects one of them by step number.
    /// </summary>
    public abstract class Game
    {
        protected Game()
        {
        }

        /// <summary>
        /// These are properties rather than constants and are read on every access. Only _01 and
        /// _26 compute their text; the rest return fixed literals.
        /// </summary>
        public abstract class Tutorial
        {
            protected Tutorial()
            {
            }

            /// <summary>
            /// Recomputed on each get, so a gender change in the session between two reads changes
            /// the greeting.
            /// </summary>
            public static string _01
            {
                get
                {
                    // Only "F" gives the feminine greeting. "M", null and any other value fall to
                    // the masculine form, which the first and last branches share. The comparison
                    // is exact and case-sensitive, so "f" also gets the masculine form.
                    string genre = SessionValues.CurrentUserInfo.Profile.gender == "M" ? "Bienvenido <b>matemago</b>" : SessionValues.CurrentUserInfo.Profile.gender == "F" ? "Bienvenida <b>matemaga</b>" : "Bienvenido <b>matemago</b>";
                    // string.Format puts the chosen greeting before the fixed sentence. For "F",
                    // the result starts with "Bienvenida" and a bold "matemaga", followed by a
                    // period.
                    return string.Format("{0}. ¡Tu entrenamiento en el <b>duelo matemágico empieza ahora!</b>", genre);
                }
            }
            public static string _02
            {
                get
                {
                    return "Vamos a ver que tanto <b>has entrenado</b>.";
                }
            }
            public static string _03
            {
                get
                {
                    return "<b>Resuelve los siguientes problemas</b> y canaliza tus <b>¡puntos matemágicos!</b>";
                }
            }
            public static string _04
            {
                get
                {
                    return "<b>¡Muy bien!</b> No pierdas de vista tus <b>puntos matemágicos</b> durante el duelo.";
                }
            }
            public static string _05
            {
                get
                {
                    return "<b>¡Estos de servirán para jugar las habilidades de tus cartas!</b>";
                }
            }
            public static string _06
            {
                get
                {
                    // The cost of one point appears only in this text and is not linked to any
                    // value used in play.
                    return "Cada habilidad que actives te costará <b>1 punto matemágico</b>.";
                }
            }
            public static string _07
            {
                get
                {
                    return "<b>La primera fase del juego,</b> nos permitirá tomar personajes de nuestro <b>mazo de cartas</b>.";
                }
            }
            public static string _08
            {
                get
                {
                    return "<b>Toca el mazo de cartas</b>.";
                }
            }
            public static string _09
            {
                get
                {
                    return "¡Excelente! <b>Estos personajes están ahora en tu mano</b>.";
                }
            }
            public static string _10
            {
                get
                {
                    return "Estamos en la <b>segunda fase del juego: invocar</b>.";
                }
            }
            public static string _11
            {
                get
                {
                    return "En cada turno, podrás invocar <b>un solo personaje al campo de batalla</b>.";
                }
            }
            public static string _12
            {
                get
                {
                    // The count of five is literal text and does not follow the actual number of
                    // cards in the hand.
                    return "<b>Toca uno</b> de los <b>5 personajes en tu mano</b>.";
                }
            }
            public static string _13
            {
                get
                {
                    return "¡Fantástico! <b>Al tocar un personaje, abrirás la vista de invocación</b>.";
                }
            }
            public static string _14
            {
                get
                {
                    return "En esta vista podrás ver el <b>ataque y la defensa</b> del personaje.";
                }
            }
            public static string _15
            {
                get
                {
                    return "<b>El ataque</b> está representado por <b>la espada y la defensa</b> por <b>el escudo</b>.";
                }
            }
            public static string _16
            {
                get
                {
                    return "<b>Además, esta vista</b> nos permite leer la <b>habilidad</b> de la tarjeta...";
                }
            }
            public static string _17
            {
                get
                {
                    return "... e invocarla al campo de batalla presionando el botón <b>invocar</b>";
                }
            }
            public static string _18
            {
                get
                {
                    return "<b>Para salir de esta vista,</b> sin invocar al personaje, <b>toca en la zona marrón</b>.";
                }
            }
            public static string _19
            {
                get
                {
                    return "Ahora que ya sabes cómo <b>invocar a un personaje</b>...";
                }
            }
            public static string _20
            {
                get
                {
                    return "<b>¡Elige uno e invócalo!</b>";
                }
            }
            public static string _21
            {
                get
                {
                    return "<b>¡Lo has entendido muy bien!</b> Lo que ves aquí es tu lado del <b>campo de batalla</b>.";
                }
            }
            public static string _22
            {
                get
                {
                    // States the first-turn rule as text only; nothing in this property enforces
                    // skipping combat.
                    return "Durante <b>el primer turno</b> del duelo, <b>se omite la fase de combate</b>.";
                }
            }
            public static string _23
            {
                get
                {
                    return "Presiona <b>finalizar el turno</b> para permitirme jugar.";
                }
            }
            public static string _24
            {
                get
                {
                    return "<b>Estas cartas</b> son las que <b>poseo en mi mano para jugar</b>.";
                }
            }
            public static string _25
            {
                get
                {
                    return "Éste es mi <b>campo de batalla</b>.";
                }
            }
            public static string _26
            {
                get
                {
                    // Uses the same choice as _01: only "F" gives "atenta", and every other gender
                    // value gives "atento".
                    string text = SessionValues.CurrentUserInfo.Profile.gender == "M" ? "atento" : SessionValues.CurrentUserInfo.Profile.gender == "F" ? "atenta" : "atento";
                    // The chosen adjective fills the placeholder, so for "F" the sentence begins
                    // "Mantente atenta a".
                    return string.Format("Mantente {0} a <b>los personajes que invoco,</b> a su <b>ataque</b> y <b>defensa</b>", text);
                }
            }
            public static string _27
            {
                get
                {
                    return "<b>Finalizaré mi turno sin atacar</b>, así podré explicarte <b>cómo funciona el combate</b>.";
                }
            }
            public static string _28
            {
                get
                {
                    return "Es tu turno nuevamente. <b>Asegúrate de tomar carta</b> e <b>invocar un nuevo personaje</b>.";
                }
            }
            public static string _29
            {
                get
                {
                    return "<b>¡Muy bien!</b> La siguiente fase es la de <b>combate</b>.";
                }
            }
            public static string _30
            {
                get
                {
                    return "Al presionarlo los personajes se <b>atacarán, reduciendo su defensa al mismo tiempo</b>.";
                }
            }
            public static string _31
            {
                get
                {
                    return "Cuando <b>la defensa de un personaje llegue a 0,</b> irá a la <b>zona de descarte</b>.";
                }
            }
            public static string _32
            {
                get
                {
                    return "Si un personaje <b>no tiene quién lo bloquee, reducirá los puntos de duelo del oponente</b>.";
                }
            }
            public static string _33
            {
                get
                {
                    return "<b>Para ganar el duelo,</b> deberás <b>reducir mis puntos a 0</b> usando tus personajes.";
                }
            }
            public static string _34
            {
                get
                {
                    return "Ahora que sabes lo necesario, <b>presiona combate</b>.";
                }
            }
            public static string _35
            {
                get
                {
                    return "Después del combate no quedan más acciones, <b>presiona finalizar el turno</b>.";
                }
            }
            public static string _36
            {
                get
                {
                    return "Ahora que sabes lo básico del <b>duelo matemágico, te reto</b> a ganarme.";
                }
            }
        }

        /// <summary>
        /// Reads the chosen property at call time, so gendered lines reflect the session at that
        /// moment. Adding a step needs both a new Tutorial property and a new case here.
        /// </summary>
        public static string getTutorialMessage(int msgNum)
        {
            // The numbering is one-based: msgNum 1 returns _01 and 36 returns _36, while 0,
            // negatives and 37 or more fall to the default case.
            switch (msgNum)
            {
                case 1: return Strings.Game.Tutorial._01;
                case 2: return Strings.Game.Tutorial._02;
                case 3: return Strings.Game.Tutorial._03;
                case 4: return Strings.Game.Tutorial._04;
                case 5: return Strings.Game.Tutorial._05;
                case 6: return Strings.Game.Tutorial._06;
                case 7: return Strings.Game.Tutorial._07;
                case 8: return Strings.Game.Tutorial._08;
                case 9: return Strings.Game.Tutorial._09;
                case 10: return Strings.Game.Tutorial._10;
                case 11: return Strings.Game.Tutorial._11;
                case 12: return Strings.Game.Tutorial._12;
                case 13: return Strings.Game.Tutorial._13;
                case 14: return Strings.Game.Tutorial._14;
                case 15: return Strings.Game.Tutorial._15;
                case 16: return Strings.Game.Tutorial._16;
                case 17: return Strings.Game.Tutorial._17;
                case 18: return Strings.Game.Tutorial._18;
                case 19: return Strings.Game.Tutorial._19;
                case 20: return Strings.Game.Tutorial._20;
                case 21: return Strings.Game.Tutorial._21;
                case 22: return Strings.Game.Tutorial._22;
                case 23: return Strings.Game.Tutorial._23;
                case 24: return Strings.Game.Tutorial._24;
                case 25: return Strings.Game.Tutorial._25;
                case 26: return Strings.Game.Tutorial._26;
                case 27: return Strings.Game.Tutorial._27;
                case 28: return Strings.Game.Tutorial._28;
                case 29: return Strings.Game.Tutorial._29;
                case 30: return Strings.Game.Tutorial._30;
                case 31: return Strings.Game.Tutorial._31;
                case 32: return Strings.Game.Tutorial._32;
                case 33: return Strings.Game.Tutorial._33;
                case 34: return Strings.Game.Tutorial._34;
                case 35: return Strings.Game.Tutorial._35;
                case 36: return Strings.Game.Tutorial._36;
                // Out-of-range steps yield string.Empty instead of throwing, so a caller receives
                // an empty line rather than an error.
                default: return string.Empty;
            }
        }
    }

    //// USER MESSAGES ////
    public const string GAME_MSG_ASK_EXIT = "¿Está seguro que desea salir?";
    /// <summary>
    /// Uses formal address, like GAME_MSG_ASK_EXIT, unlike the informal tone of most messages in
    /// this class.
    /// </summary>
    public const string GAME_MSG_ASK_RESTART = "¿Está seguro que desea reiniciar?";
    
    //// USER DEBUGGING MESSAGES ////
    public const string AVAILABLE_IN_DEVICE = "Solo disponible en la compilación final.";

    //// USER LABELS ////
    public const string LBL_URL_NO_CONFIGURED = "(URL de servidor no ingresada)";

    //// LOADING MESSAGES ////
    public const string LOADING_MAIN_TEXT = "Cargando";

    /// <summary>
    /// The count of ten is literal text; changing the required deck size elsewhere does not update
    /// this message.
    /// </summary>
    public const string INCOMPLETE_CARDS = "Tu deck aun no tiene 10 cartas!";
    public const string NO_RESULTS = "No hubo resultado";

}
