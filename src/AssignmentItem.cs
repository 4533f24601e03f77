using System;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;

public class AssignmentItem : MonoBehaviour {
    #region LinkToElements
    
    [Header("Object References")]
    [SerializeField] private Image _refBackground;
    [SerializeField] private Image _refBadge;
    [SerializeField] private Image _refImgBadgeOff;
    [SerializeField] private Text _refTitle;
    [SerializeField] private Text _refSubtitle;
    [SerializeField] private Text _refTextMarket;
    [SerializeField] private GameObject _refTagNew;
    [SerializeField] private GameObject _refTagMarket;
    [SerializeField] private GameObject _refLock;
    [SerializeField] private GameObject _refClosed;
    #endregion
    
    #region Datos
    
    public Assignment_BE Assignment;
    public bool IsCompleted = false;
    public bool IsNew = false;
    public bool IsFromMarket = false;
    public bool IsLock = false;
    public bool IsClosed = false;

    /// Indica si aquesta AssignmentItem és la de l'aventura final.
    public bool IsAdventure = false;    //ATENCIÓ: Aquesta classe s'utilitza per mostrar diferents tipus de "Assignment_BE":

    /// essencialment els que són de l'aventura i els que no. El flag permet diferenciar-los, de manera que només els que
    /// tenen el flag activat es mostren amb l'aspecte de l'aventura.
    
    /// Guarda els punts que s'han de mostrar en el quadret de la aventura final (no està associat a "Assignment_BE").
    public int AdventurePoints { get; set; }
    #endregion
    
    //Events

    public event Action<Assignment_BE> ItemClicked;
    protected virtual void OnItemClicked(Assignment_BE e) {
        if (ItemClicked != null) ItemClicked(e);
    }

    /// <summary>Retorna el subtítol de l' <see cref="AssignmentItem"/>.</summary>
    public string Subtitle { get {
        return _refSubtitle.text;
    } }

    public string TextMarket { get {
        return IsFromMarket ? _refTextMarket.text : string.Empty;
    } }

    /// <summary>Agafa a partir l'<see cref="Assignment"/> que conté i el visualitza amb la resta de camps a la UI.</summary>
    private void Start() {
        RefreshUI();
    }
    
    /// <summary>Controla l'event de 'click'.</summary>
    public void OnClick() {
        if (ProjectValues.AllowDebugging) Debug.Log("Asignment clicked: " + Assignment.name);
        PersistentSFX.PlayButtonSfx(PersistentSFX.SFX.INT_04);
        OnItemClicked(Assignment);
    }

    /// <summary>Depenent dels camps de l'<see cref="Assignment"/> que conté i la mida de dispositiu, es cridarà la funció adequada que dibuixa tots els valors.</summary>
    private void RefreshUI() {
        //Primer es miraran les propietats extra per la aventura final d'exàmens.
        if (IsAdventure) {
            _refTitle.text = "Aventura Final";

            // Locked or closed adventure tiles get the inactive background; the same flag pair
            // picks the VOID subject artwork for ordinary tiles below.
            _refBackground.sprite = SpriteLib.Contest.GetAsgmAdventureBackground(IsLock || IsClosed);
            // The adventure tile never shows a badge, so both badge images are disabled rather
            // than given a sprite.
            this._refImgBadgeOff.enabled = this._refBadge.enabled = false;
            this._refTagNew.SetActive(false);
            this._refTagMarket.SetActive(false);

            // Example: 30/255 ≈ 0.118, 35/255 ≈ 0.137, 84/255 ≈ 0.329, because Color takes
            // channels in the 0–1 range.
            _refTitle.color = new UnityEngine.Color(30f / 255f, 35f / 255f, 84f / 255f);
            this._refSubtitle.text = SessionValues.ContestValues.ADVENTURE_ASSIGNMENT_ITEM_SUBTITLE(AdventurePoints);
            // The subtitle copies the title's font and colour, so this must follow the title
            // colour assignment.
            this._refSubtitle.font = this._refTitle.font;
            this._refSubtitle.color = this._refTitle.color;
            // Setting resizeTextMaxSize as well keeps best-fit text from growing past these sizes.
            this._refTitle.fontSize = this._refTitle.resizeTextMaxSize = 120;
            this._refSubtitle.fontSize = _refSubtitle.resizeTextMaxSize = 50;
        }

        else {//Els casos que no són de l'aventura finals les tracta ja el codi ja escrit abans d'aquells canvis, és a dir, es mantenen pel funcionament actual de la resta de l'app.
            //Depenen de l'orientació del dispositiu es mostra per una banda o una altra
            _refTitle.text = Application.isMobilePlatform ? Assignment.name.Replace("(", "\n(").Replace(" \n(", "\n(").Trim() : Assignment.name.Trim();//Canvi temporal: Se li aplica en les pantalles de les tasques perquè la resta del text no es surti de l'àmbit del botó.

            // Ordinary tiles need a non-null Assignment; this branch and OnClick read its fields
            // directly.
            _refSubtitle.text = DaoTopic.GetTopicName(Assignment.id_topic).ToUpper();
            AppConstants.EnumSubjects2017 subject = IsLock || IsClosed ? AppConstants.EnumSubjects2017.VOID : OMUtilities.ConvertToSubject2017(Assignment.id_subject);
            _refBackground.sprite = SpriteLib.Training.GetAsgmBackground(subject);

            if (TrainingValues.Mode != TrainingValues.AssignmentMenuMode.Advices) {
                _refImgBadgeOff.sprite = SpriteLib.Training.GetAsgmBadgeOff(subject);
                // The badge sprite is only swapped in when completed; otherwise the badge object
                // is just hidden.
                if (IsCompleted) _refBadge.sprite = SpriteLib.Training.GetAsgmBadge(subject);
                _refBadge.gameObject.SetActive(IsCompleted);
                _refTagNew.SetActive(IsNew);
                _refTagMarket.SetActive(IsFromMarket);

            } else {
                // In Advices mode every badge and tag marker is hidden whatever the flags say.
                _refImgBadgeOff.enabled = false;
                _refBadge.gameObject.SetActive(false);
                _refTagNew.SetActive(false);
                _refTagMarket.SetActive(false);
            }
        }

        // Lock and closed markers apply to both tile kinds, so they are set after the branch.
        _refLock.SetActive(IsLock);
        _refClosed.SetActive(IsClosed);
    }
}
