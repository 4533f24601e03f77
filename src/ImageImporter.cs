using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

/// <summary>
/// Clase para importar, almacenar y distribuir imágenes.
/// </summary>
public class ImageImporter : MonoBehaviour {
	// Campos privados
	private static readonly string CN = OMUtilities.DebugClassNameLabel<ImageImporter>();
    private bool _isWorking;

    // Campos serializados
    [SerializeField]
    public float TimeBettewnQuestionImageLoad = 0.5f;

	/// <summary>
	/// Colección de imagenes con referencias de nombre, nulo si no se ha cargado aún.
	/// </summary>
    private Dictionary<string, Sprite> _importedImages = new Dictionary<string, Sprite>();
	/// <summary>
	/// Colección de nombres de imágenes descargadas con error.
	/// </summary>
	private List<string> _importedErrors = new List<string>();
	/// <summary>
	/// Colección de nombres de imágenes en cola de descarga.
	/// </summary>
    private Queue<Tuple<string, ImgResType, bool>> _importQueue = new Queue<Tuple<string, ImgResType, bool>>();
    
	#region Propiedades
	/// <summary>
	/// Guarda el estado/fase de ImageImporter, NonStarted no se ha iniciado, Downloading está cargando imágenes, Ready, carga completa y Error, no se pudo cargar.
	/// </summary>
    public enum ImporImgState {
        NonStarted = 0,
        Downloading = 1,
        Ready = 2,
        Error = 3
    }
    
	/// <summary>
	/// Referencia estática pública a la instancia de <see cref="ImageImporter"/>, null si aún no se ha ejecutado.
	/// </summary>
	public static ImageImporter StaticInstance { get; private set; }
	/// <summary>
	/// Indica si ya se configuró el objeto de esta instancia globalmente.
	/// </summary>
	public static bool Exists { get { return StaticInstance != null; } }
	#endregion // Propiedades
	
	#region Unity Methods
	private void Awake() {
		// Verificar si ya existe una instancia estática.
		if (StaticInstance == null) {
			// Establecer como instancia estática.
			StaticInstance = this;
			// Desactivar destrucción con cambios de contexto de unity (cambio de Scenes).
			DontDestroyOnLoad (this);
		}
		// Si no es original eliminarla.
		else {
			Destroy (this);
		}
	}

	#endregion // Unity Methods

    /// <summary>
    /// Enqueues the image and starts the queue worker only when none is running, so repeated calls
    /// share a single coroutine that drains the whole queue.
    /// </summary>
    public void AddToImportQueue(string imgName, ImgResType imgType, bool isBlockStart = false)
    {
        _importQueue.Enqueue(new Tuple<string, ImgResType, bool>(imgName, imgType, isBlockStart));

        if (!_isWorking)
        {
            StartCoroutine(ProccessImportQueue());
        }
    }

    /// <summary>
    /// Loads queued images one at a time. After the first block start, each later block start waits
    /// TimeBettewnQuestionImageLoad seconds (0.5 by default) before loading; zero or less disables
    /// the wait.
    /// </summary>
    private IEnumerator ProccessImportQueue()
    {
        _isWorking = true;
        bool hasFirstQuestionLoaded = false;
        while (_importQueue.Count > 0) {
            var t = _importQueue.Dequeue();
            string imgName = t.V1;
            ImgResType imgType = t.V2;
            bool isBlockStart = t.V3;

            if (TimeBettewnQuestionImageLoad > 0f && isBlockStart && hasFirstQuestionLoaded)
            {
                yield return new WaitForSeconds(TimeBettewnQuestionImageLoad);
            }
            else if (isBlockStart)
            {
                hasFirstQuestionLoaded = true;
            }

            // The null entry marks the image as Downloading for CheckImageState. A name that is
            // already present was loaded (or failed) earlier and has not been pulled, so it is skipped.
            if (_importedImages.ContainsKey(imgName))
            {
                continue;
            }
            _importedImages.Add(imgName, null);

            // On failure the entry stays null and the name goes into _importedErrors, which
            // CheckImageState then reports as Error.
            yield return AppAssetsManager.ReadImageFromLocal(imgName, imgType, delegate (Sprite x) {
                 if (x == null) {
                     _importedErrors.Add (imgName);
                 }
                 else {
                    _importedImages [imgName] = x;
                 }
             });
        }
        _isWorking = false;
    }

	/// <summary>
	/// Polls every 0.01 seconds until the image is Ready or Error. If the name is never queued it
	/// stays NonStarted, so this never finishes.
	/// </summary>
	public IEnumerator WaitQueuedImageImport(string imgName, System.Action onResult) {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(GetType().Name + ": Esperando importación de imagen " + imgName);
        }
        
		ImporImgState state = CheckImageState (imgName);
		while (state == ImporImgState.NonStarted || state == ImporImgState.Downloading) {
			state = CheckImageState (imgName);
			yield return new WaitForSeconds (0.01f);
		}

        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(GetType().Name + ": Descarga de imagen terminada " + imgName);
        }

        if (onResult != null)
        {
            onResult();
        }
	}

    /// <summary>
    /// Verificar estado de la importación de la imagen.
    /// </summary>
    /// <returns>Estado de importación de la imagen indicada.</returns>
    public ImporImgState CheckImageState(string imgName) {
        // Rules: no entry means NonStarted, a null entry means Downloading unless the name is
        // listed in _importedErrors, and a non-null entry means Ready.
        if (_importedImages.ContainsKey (imgName)) {
            if (_importedImages [imgName] == null) {
                if (_importedErrors.Contains (imgName)) {
                    return ImporImgState.Error;
                }
                else {
                    return ImporImgState.Downloading;
                }
            }
            else {
                return ImporImgState.Ready;
            }
        }
        else {
            return ImporImgState.NonStarted;
        }
    }
    
	/// <summary>
	/// Añadir todas las imagenes dentro de las alternativas de una lista de ejercicios.
	/// </summary>
	public static void AddAllImagesToImportQueue (List<ExerciseClass> exercises) {
		if (Exists) {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(CN + "Agregando imagenes a lista de importación.");
            }

            foreach (ExerciseClass exercise in exercises) {
                // first is reset for each exercise, so only that exercise's first image with a
                // name is marked as a block start and may wait before loading.
                bool first = true;
                if (!string.IsNullOrEmpty (exercise.Graphic)) {
					StaticInstance.AddToImportQueue (exercise.Graphic, ImgResType.Question, first);
					first = false;
                }
                foreach (var alternative in exercise.alternatives) {
                    if (!string.IsNullOrEmpty(alternative.graphic))
                    {
						StaticInstance.AddToImportQueue (alternative.graphic, ImgResType.Alternative, first);
						first = false;
                    }
                }
            }
        }
        else if (ProjectValues.AllowDebugging)
        {
            Debug.LogWarning(CN + "La escena no contiene un objeto" + typeof(ImageImporter).Name + ", no se puede ejecutar la solicitud.");
        }
	}

    public static void AddAllImagesToImportQueue(ExerciseClass exercise)
    {
        if (Exists)
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(CN + "Agregando imagenes a lista de importación.");
            }

            if (!string.IsNullOrEmpty(exercise.Graphic))
            {
				// These calls use the default isBlockStart of false, so loading never waits
				// between exercises queued this way.
				StaticInstance.AddToImportQueue (exercise.Graphic, ImgResType.Question);
            }
            foreach (var alternative in exercise.alternatives)
            {
                if (!string.IsNullOrEmpty(alternative.graphic))
                {
					StaticInstance.AddToImportQueue (alternative.graphic, ImgResType.Alternative);
                }
            }
        }
        else if (ProjectValues.AllowDebugging)
        {
            Debug.LogWarning(CN + "La escena no contiene un objeto" + typeof(ImageImporter).Name + ", no se puede ejecutar la solicitud.");
        }
    }

	/// <summary>
	/// Espera a que cargen todas las imagenes dentro de un ejercicio.
	/// </summary>
	/// <param name="exercise">Ejercicio.</param>
	public static IEnumerator WaitAllImageLoad(ExerciseClass exercise, System.Action onReturn) {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Esperando carga de imagenes.");
        }
		if (!string.IsNullOrEmpty (exercise.Graphic)) {
			// Runs in order, so the question image is awaited before any alternative image; errors
			// count as finished.
			yield return StaticInstance.WaitQueuedImageImport (exercise.Graphic, null);
		}
		foreach (var alternative in exercise.alternatives)
		{
            if (!string.IsNullOrEmpty(alternative.graphic))
            {
				yield return StaticInstance.WaitQueuedImageImport (alternative.graphic, null);
            }
        }
        if (onReturn != null) {
            onReturn();
        }
	}

	public static void WaitAllImageLoadCoroutine (ExerciseClass exercise, System.Action onReturn) {
		if (Exists) {
			StaticInstance.StartCoroutine (WaitAllImageLoad (exercise, onReturn));
		}
        else if (ProjectValues.AllowDebugging)
        {
            Debug.LogWarning(CN + "La escena no contiene un objeto" + typeof(ImageImporter).Name + ", no se puede ejecutar la solicitud.");
        }
	}

    /// <summary>
    /// Extraer referencia de textura original
    /// </summary>
    public Sprite PullImportedImage(string imgName) {
        // Pulling hands the sprite over and removes the name from both collections, so a later
        // CheckImageState for it returns NonStarted. The result is null if the name was missing or
        // is still loading.
        if (_importedErrors.Contains(imgName)) {
            _importedErrors.Remove(imgName);
        }

        Sprite sprite = null;
        if (_importedImages.TryGetValue(imgName, out sprite))
        {
            _importedImages.Remove(imgName);
        }
        else if (ProjectValues.AllowDebugging)
        {
            Debug.LogWarning(CN + "La imagen solicitada no se encuentra en la lista.");
        }

        return sprite;
    }

    public void ClearAllImported()
    {
        // Copies the keys first because entries are removed during the loop. Entries still loading
        // (null and not in errors) are kept so the running load can still fill them.
        var keys = new List<string>(_importedImages.Keys);
        foreach (var key in keys)
        {
            if (_importedImages[key] != null)
            {
                _importedImages.Remove(key);
            }
            else if (_importedErrors.Contains(key))
            {
                _importedErrors.Remove(key);
                _importedImages.Remove(key);
            }
        }
    }

    public void StopAndClearAll()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(CN + "Deteniendo y limpiando ImageImporter.");
        }
        // Stops the queue worker before clearing, so a pending load callback cannot write into the
        // cleared collections; _isWorking is reset so the next AddToImportQueue starts a new
        // worker.
        StopAllCoroutines();
        _importedErrors.Clear();
        _importedImages.Clear();
        _importQueue.Clear();
        _isWorking = false;
    }

}
