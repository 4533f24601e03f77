/*
 * Holds inspector-editable contest status, details, end time and result values, plus a reference
 * to a contest info manager. The class shown declares only fields and no methods.
 */
using UnityEngine;

public class DebugContestInfo : MonoBehaviour
{
    public EnumContestStatus ContestStatus;

    [Header("Contest Details")]
    public int IdContest;
    public string NombreConcurso;
    public bool EsPublico;
    public int CantidadParticipantes;
    public int[] AreasTematicasActivas;

    /// <summary>
    /// The end time is split into separate integer fields, with the expected numeric format of each
    /// given in its tooltip.
    /// </summary>
    [Header("Contest End Time")]
    [Tooltip("Use YYYY numeric format")]
    public int Year;
    [Tooltip("Use MM numeric format")]
    public int Month;
    [Tooltip("Use DD numeric format")]
    public int Day;
    [Tooltip("Use HH numeric 24H format")]
    public int Hour;
    [Tooltip("Use mm numeric format")]
    public int Minutes;
    [Tooltip("Use ss numeric format")]
    public int Seconds;

    [Header("Contest Result")]
    public int Position;
    public int TomosCorrectos;
    public int EjerciciosCorrectos;
    public int EnemigosDerrotados;
    public int PuntajeFinal;

    /// <summary>
    /// Serialized reference to the contest info manager variant, set in the inspector.
    /// </summary>
    [Header("Other References")]
    [SerializeField]
    private ContestInfoManager_M _refContestManager;
}
