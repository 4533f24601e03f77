using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lays out a question's text and image and decides whether the content scrolls.
/// </summary>
public class QuestionContent : MonoBehaviour {

    [Header("Texto e imagen")]
    [SerializeField]
    private Text _qstText;

    [SerializeField]
    private Image _qstImage;

    [SerializeField]
    private LayoutElement _imageLayout;

    [Header("Contenido")]
    [SerializeField]
    private GameObject _questionContent;

    [SerializeField]
    private GameObject _questionsObject;

    [Header("Roller")]
    [SerializeField]
    private GameObject _refFirstRoller;

    [SerializeField]
    private GameObject _refAuxRoller;

    [Header("Rollers' Container")]
    [SerializeField]
    private GameObject _refRollerContainer;

    [SerializeField]
    private GameObject _refRollerContent;

    /// <summary>
    /// Asigna todos los valores del panel de ejercicios 1 y 2
    /// </summary>
    /// <param name="txt"></param>
    /// <param name="img"></param>
    public void SetQuestion(string txt, Sprite img)
    {
        SetText(txt);
        SetImg(img);
    }

    /// <summary>
    /// Activa el roller con la imagen y 
    /// calcula la altura de la imagen con base en el ancho del objeto 
    /// para ser mostrada de forma proporcional y establece el valor 
    /// en el component.
    /// </summary>
    private void Start()
    {
        //Si existe contenido entonces calcula el tamaño de la imagen relacionando el ancho del contenedor
        Canvas.ForceUpdateCanvases();

        // The scroll check wins when both content objects are set; the roller check only runs when
        // they are not.
        if (_questionContent != null && _questionsObject != null)
        {
            CalculateSizeofQuestion();
        }
        else if(_refRollerContainer != null && _refRollerContent != null)
        {
            ActivateEndRollerBorder();
        }
		
		//set the question image
		if (_qstImage.enabled)
		{
			RectTransform imageRect = _qstImage.gameObject.GetComponent<RectTransform>();
            Texture2D texImage = _qstImage.sprite.texture;
            // The image height follows its width at the texture's aspect ratio. Example: a 400x200
            // texture in a 600-wide rect gets a preferred height of 300.
            float imageRatio = (float)texImage.height / (float)texImage.width;
            _imageLayout.preferredHeight = imageRect.sizeDelta.x * imageRatio;
		}
    }

    /// <summary>
    /// Establece el texto para la pregunta
    /// </summary>
    /// <param name="text">Texto a desplegar</param>
    private void SetText(string text)
    {
        // si el texto y el objeto que despliega el texto no son null entonces
        if (text != null && _qstText != null)
        {
            _qstText.text = text;
        }
    }

    /// <summary>
    /// Establece la imagen, si la imagen proporcionada es null entonces
    /// mantiene el recurso que se le a asignado previamente
    /// </summary>
    /// <param name="img">imagen a asignar</param>
    private void SetImg(Sprite img)
    {
        // si el objeto no es null entonces
        if (_qstImage != null)
        {
            // A null sprite hides the image but keeps the previous sprite assigned, and Start then
            // skips the height calculation.
            _qstImage.enabled = img != null; // activa el componente si el recurso es valido de no ser asi desactivala
            if (img != null)
            {
                _qstImage.sprite = img;
            }
        }
    }

    /// <summary>
    /// Activa los roller dependiendo de si el content del ejercicio
    /// es mas largo o no que el del contenedor..
    /// </summary>
    public void ActivateEndRollerBorder()
    {
        Rect rectContent = _refRollerContent.GetComponent<RectTransform>().rect;
        Rect rectContainer = _refRollerContainer.GetComponent<RectTransform>().rect;

        // Exactly one of the two rollers is active. The first one shows only when the content is
        // taller than its container.
        if (rectContent.height > rectContainer.height)
        {
            _refAuxRoller.SetActive(false);
            _refFirstRoller.SetActive(true);
        }
        else
        {
            _refFirstRoller.SetActive(false);
            _refAuxRoller.SetActive(true);
        }
    }

    /// <summary>
    /// Calcula el tamaño que ocupa el texto de la pregunta y desactiva Scroll
    /// si el tamaño del texto pregunta es menor que el tamaño del contenedor.
    /// </summary>
    public void CalculateSizeofQuestion()
    {
        RectTransform _questionConttentRectTranfsor =
            (RectTransform)_questionContent.transform;
        RectTransform _questionObjectRectTransfor =
            (RectTransform)_questionsObject.transform;

        // Scrolling is turned off when the question fits. Equal heights count as fitting.
        if (_questionObjectRectTransfor.sizeDelta.y <= _questionConttentRectTranfsor.sizeDelta.y)
        {
            _questionContent.GetComponent<ScrollRect>().enabled = false;
        }
    }
}
