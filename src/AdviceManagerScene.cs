using DRAVIVIA;
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class AdviceManagerScene : MonoBehaviour {

    #region Miembros

    /// <summary>
    /// Etiqueta de identificación de la clase
    /// </summary>
    private static readonly string CN = typeof(AdviceManagerScene).Name + ": ";
    /// <summary>
    /// The HTML file is named from this prefix and the advice id padded to four digits. Example: id
    /// 7 gives Advice0007.html.
    /// </summary>
    public static readonly string ADVICE_DEFAULT_FILENAME_START = "Advice";
    public static readonly string ADVICE_FONT_NAME = "Avenir-Light.ttf";
    private const int SYSTEM_BAR_HEIGTH = 75;
    #region Referencias

    [Header("Object References")]

    [SerializeField]
    private Text _refAdviceTitle;

    [SerializeField]
    private Text _refSubTheme;

    [SerializeField]
    private HeaderManager _refHeaderManager;

    [SerializeField]
    private GameObject _refWebPlugin;

    #endregion

    #region Otros

    private RectTransform _adviceRect;
    private Advice_BE _advice;
    private bool _imageWriteFinished;
    private string _adviceFilePath;

    #endregion

    /// <summary>
    /// Plugin para desplegar HTML
    /// </summary>
    private UniWebView _advicePlugin;

    #region Config values
    [Header("Other Config values")]

    [SerializeField]
    private float _resizeFactor = 1.0f;

    #endregion

    #endregion

    #region Métodos
    
    #region Unity

    private void Awake()
    {
        _advice = TrainingValues.Advice;
        // The file is started in Awake so image copying already runs when Start waits for it.
        if (_advice != null)
        {
            StartCreateAdviceFile();
        }
        AwakePlugin();
    }

    private void Start()
    {
        _refHeaderManager.SetValues(OMUtilities.ConvertToSubject2017(TrainingValues.CurrentSubject.id), OMUtilities.GetSubject2017Name(OMUtilities.ConvertToSubject2017(TrainingValues.CurrentSubject.id)).Replace("\n", " "), true);
        _refHeaderManager.ReturnManager.Return += new Action(BtnClose_Click);

        StartPlugin();

        if (_advice != null)
        {
            _refAdviceTitle.text = _advice.title;
            _refSubTheme.text = DaoTopic.GetTopicName(TrainingValues.CurrentAssignment.id_topic).ToUpper();
        }

        // The page is loaded only after image copying finishes, so the HTML does not point at
        // images that are not written yet.
        StartCoroutine(EndCreateAdviceFile());
    }

    #endregion

    #region On Click Events

    public void BtnClose_Click()
    {
        PersistentSFX.PlayStandardButtonSfx();
		ComSceneSwitch.GoAssignmentsMenu();
	}

    #endregion

    #region Configuración del plugin

    /// <summary>
    /// Awakes the plugin config
    /// </summary>
    private void AwakePlugin()
    {
        //Ocultar la imagen original y configurar el Plugin
        _refWebPlugin.GetComponent<RawImage>().enabled = false;
        _advicePlugin = _refWebPlugin.AddComponent<UniWebView>();
        _advicePlugin.enabled = true;
        _advicePlugin.OnLoadComplete += _scpUWV_OnLoadComplete;
    }

    /// <summary>
    /// Starts the plugin configuration
    /// </summary>
    private void StartPlugin()
    { 
        _advicePlugin.SetBackgroundColor(new Color(240, 214, 140, 255));
        _advicePlugin.backButtonEnable = false;
        _advicePlugin.bouncesEnable = false;

        _advicePlugin.HideToolBar(true);
        _advicePlugin.SetShowSpinnerWhenLoading(false);

        //update to set insets
        Canvas.ForceUpdateCanvases();

        if (_advice != null)
        {
            Vector3[] corners = new Vector3[4];
            _refWebPlugin.GetComponent<RectTransform>().GetWorldCorners(corners);

            //set insets parameters
            Vector3 UIElementsWorldTopLeft = corners[1];
            Vector3 UIElementsWorldBottomRight = corners[3];

            // Insets fit the web view over the placeholder rect. Top and right are measured from
            // the screen edges; bottom and left come directly from the world corners.
            _advicePlugin.insets.top = Screen.height - (int)UIElementsWorldTopLeft.y;
            _advicePlugin.insets.bottom = (int)UIElementsWorldBottomRight.y;
            _advicePlugin.insets.left = (int)UIElementsWorldTopLeft.x;
            _advicePlugin.insets.right = Screen.width - (int)UIElementsWorldBottomRight.x;

            Debug.Log(_advicePlugin.insets.bottom + " " + _advicePlugin.insets.left);
        }
    }

    /// <summary>
    /// Evento que informa si la descarga del contenido terminó correctamente
    /// </summary>
    /// <param name="webView"></param>
    /// <param name="success"></param>
    /// <param name="errorMessage"></param>
    private void _scpUWV_OnLoadComplete(UniWebView webView, bool success, string errorMessage)
    {
        //Desplegar contenido si fue satisfactoria la descarga
        if (success)
        {
                        
            _advicePlugin.Show(useAnimation: false, edge: UniWebViewTransitionEdge.None);
        }

        //Mensaje si hubo un error al cargar
        else
        {
            PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject, "¡Oh no, No se ha podido cargar el consejo!", BasePopup.DialogResult.Agree, null);

			if (ProjectValues.AllowDebugging)
				Debug.Log(CN + "No se pudo cargar el archivo HTML.");
        }
    }

    #endregion
	
    #region Otros

    /// <summary>
    /// Cargá un HTML dentro del plugin
    /// </summary>
    /// <param name="filePath">ruta como coincide en  App://temp//nombreArchivo.html</param>
    public void ShowAdvice(string filePath)
    {
        _advicePlugin.url = "file://" + filePath;
        _advicePlugin.Load();
    }
    
    /// <summary>
    /// Creates audio files needed for HTML AND copies custom font
    /// </summary>
    public void StartCreateAdviceFile()
    {
        string shortTitle = ADVICE_DEFAULT_FILENAME_START + _advice.id.ToString("0000");
        string temporaryAdviceFilePath = StreamAssets.PATH_TEMP + shortTitle + ".html";

        // An HTML file that already exists is reused as is. Its images and font are not rewritten.
        if (File.Exists(temporaryAdviceFilePath) == false)
        {
            if (Directory.Exists(StreamAssets.PATH_TEMP) == false)
            {
                Directory.CreateDirectory(StreamAssets.PATH_TEMP);
            }

            CheckFontExistance();

            //get graphicURL var as array[]
            string[] auxImageFiles = GetImageFiles(_advice);

            _imageWriteFinished = false;
            // The copy runs as a coroutine, and _imageWriteFinished stays false until it ends.
            StartCoroutine(WriteAllToPersistent(auxImageFiles, StreamAssets.BUNDLE_PATH_ADVICES));

            //parse HTML to extrac images
            string modHtml = GetParsedHTML(_advice.description, auxImageFiles);

            if (ProjectValues.AllowDebugging)
                Debug.Log(CN + "parsedHTML = " + modHtml);

            //format HTML
            string newHtml = FormatHTMLAdvice(modHtml, shortTitle);

            if (ProjectValues.AllowDebugging)
                Debug.Log(CN + "formatedHTML = " + newHtml);

            //save a html and set the path
            File.WriteAllText(temporaryAdviceFilePath, newHtml);

            if (ProjectValues.AllowDebugging)
                Debug.Log(CN + "tempAdviceFilePath = " + temporaryAdviceFilePath);
        }
        else
        {
            _imageWriteFinished = true;
        }
        _adviceFilePath = temporaryAdviceFilePath;
    }

    /// <summary>
    /// Permite esperar a terminar de escribir la imagen para mostrar el Advice
    /// </summary>
    private IEnumerator EndCreateAdviceFile()
    {
        while (_imageWriteFinished == false)
        {
            yield return new WaitForSeconds(0.1f);
        }
        ShowAdvice(_adviceFilePath);
    }

    /// <summary>
    /// Gets all the images files of the advice
    /// </summary>
    /// <param name="advice"></param>
    /// <returns></returns>
    private string[] GetImageFiles(Advice_BE advice)
    {

        if (string.IsNullOrEmpty(advice.graphic))
            return new string[0] ;

        string auxImages = advice.graphic;
        string[] auxSeparator = new string[] { "_|_" };
        // Entries are split on "_|_" with empty entries kept, so positions stay aligned.
        string[] auxImagesModified = auxImages.Split(auxSeparator, StringSplitOptions.None);

        for(int i = 0; i < auxImagesModified.Length; i++)
        {
            // The entry "nulo" is turned into an empty string, which later steps skip.
            if (auxImagesModified[i] == "nulo") auxImagesModified[i] = string.Empty;

        }

        return auxImagesModified;

    }

    /// <summary>
    /// Gets the parsed HTML removing images path that are local, 
    /// changes the font, and centralize the text
    /// </summary>
    /// <param name="adviceHTML"></param>
    /// <param name="auxDescriptionModified"></param>
    /// <returns></returns>
    private string GetParsedHTML(string adviceHTML, string[] auxDescriptionModified)
    {
        //regex to cut graphics as direction url
        string matchString = @"\b(?:https?://|www\.)\S+\b/";

        string auxRegex = string.Empty;

        //search for graphics url in HTML and replace the urls
        foreach (string image in auxDescriptionModified)
        {
            if (image != string.Empty)
            {
                auxRegex = matchString + image;
                // Each known image keeps its file name with the URL prefix removed, so it resolves
                // against the temporary folder next to the HTML.
                adviceHTML = Regex.Replace(adviceHTML, auxRegex, image);
            }
        }
        //delete rest of the urls
        adviceHTML = Regex.Replace(adviceHTML, matchString, string.Empty);
        adviceHTML = adviceHTML.Replace("class=\"img-responsive\"", string.Empty);
        adviceHTML = adviceHTML.Replace("width=\"480\"", string.Empty);
        // Images are forced to the full view width in place of the removed fixed width.
        adviceHTML = adviceHTML.Replace("<img ", "<img width=\"100%\"");
        adviceHTML = adviceHTML.Replace("align=\"left\"", string.Empty);

        return adviceHTML;

    }

    /// <summary>
    /// Escribe en el persistent path todas las imagenes necesarias
    /// </summary>
    /// <param name="imageFiles"></param>
    /// <param name="filePahGet"></param>
    /// <returns></returns>
    private IEnumerator WriteAllToPersistent(string[] imageFiles, string filePahGet)
    {
        foreach (string file in imageFiles)
        {
            if (file != string.Empty)
            {
                yield return WriteToPersiste(file, filePahGet);
            }
        }
        _imageWriteFinished = true;

    }

    /// <summary>
    /// Escribe en el persistent path dicha imagen
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="filePathGet"></param>
    /// <returns></returns>
    private IEnumerator WriteToPersiste(string fileName, string filePathGet)
    {
        WWW localPetition = new WWW(filePathGet + fileName);
        yield return localPetition;

        // A failed image read is skipped silently and the loop continues.
        if (localPetition.error == null)
        {
            AppAssetsManager.SaveFile(StreamAssets.PATH_TEMP + fileName, localPetition.texture.EncodeToPNG());
        }

    }

    /// <summary>
    /// Gets the html with ADVICE_HTML_TEMPLATE and replace the needed chars
    /// </summary>
    /// <param name="content"></param>
    /// <param name="title"></param>
    /// <returns></returns>
    private string FormatHTMLAdvice(string content, string title)
    {
        WWW request;

        request = new WWW(StreamAssets.BUNDLE_PATH_ADVICEHTMLTEMPLATE);

        // Blocks the main thread until the template is read.
        while (request.isDone == false)
        {
            //wait until request is fullfilled
        }

        string templateContent = request.text;

        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "templateContent = " + templateContent);

        //format html with title and content
        templateContent = templateContent.Replace("%title", title);
        templateContent = templateContent.Replace("%content", content);

        return templateContent;

    }

    /// <summary>
    /// Checks if font exist, if it doesnt exist, it gets the font and 
    /// save it on the persistend path
    /// </summary>
    private void CheckFontExistance()
    {
        string pathFile = StreamAssets.PATH_TEMP + ADVICE_FONT_NAME;

        // The font is copied once and shared by every advice file in the temporary folder.
        if (File.Exists(pathFile) == false)
        {
            WWW request2 = new WWW(StreamAssets.BUNDLE_PATH_ADVICEFONT);

            while (request2.isDone == false)
            {
                //tiene que orpimir el programa mientras carga
            }

            File.WriteAllBytes(pathFile, request2.bytes);
        }

    }

    #endregion

    #endregion

}
