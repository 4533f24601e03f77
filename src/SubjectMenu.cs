/*
 * Shows one grade page. SetValues stores the grade key and display name, then fills in the title
 * and adds one SubjectItem per entry in TrainingValues.Subjects. Each item's click is re-raised as
 * SubjectClick with this page's grade key attached. TrainingValues.Subjects must therefore be set
 * before SetValues runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SubjectMenu : MonoBehaviour
{
    // ATRIBUTOS
    [Header("Object references")]
    [SerializeField]
    private Text _refTitle;

    [SerializeField]
    private Transform _refContainerA;

    [SerializeField]
    private Transform _refContainerB;

    [Header("Prefab references")]
    [SerializeField]
    private GameObject _refSubjectItem;

#pragma warning disable 0414
    private static readonly string CN = OMUtilities.DebugClassNameLabel<SubjectMenu>(); // Nombre de la clase.
#pragma warning restore 0414

    // EVENTOS
    public event Action<string, AppConstants.EnumSubjects2017> SubjectClick; 

    // P.PROPIEDADES
    public string GradeName { get; private set; }
    public string GradeKey { get; private set; }

    // M.API
    public void SetValues(string grade, string gradeLongName)
    {
        GradeKey = grade;
        GradeName = gradeLongName;
        RefreshUI();
    }

    // M.MANEJADORES
    private void OnSubjectClick(AppConstants.EnumSubjects2017 subject)
    {
        // Each item only reports its subject; the page adds GradeKey so the listener learns both
        // the grade and the subject.
        if (SubjectClick != null) SubjectClick(GradeKey, subject);
    }

    // M.SOPORTE
    private void RefreshUI()
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Refrescando UI.");

        // Titulo
        if (GradeName != null)
        {
            // Only a null name skips the build; an empty string, which TrainingManager passes in
            // Advices mode, still builds the title and the items.
            _refTitle.text = GradeName;

            // Asignaturas

            int count = 0;
            foreach(var subject in TrainingValues.Subjects)
            {
                // The first two subjects go into container A and the rest into B; with five
                // subjects, counts 0 and 1 land in A and counts 2, 3 and 4 land in B.
                var tempComp = Instantiate(_refSubjectItem, (count < 2) ? _refContainerA : _refContainerB, false).GetComponent<SubjectItem>();
                tempComp.GetComponent<Image>().type = Image.Type.Sliced;
                // The stored id is converted to the 2017 enum, and the Subject setter redraws the
                // tile at once.
                tempComp.Subject = OMUtilities.ConvertToSubject2017(subject.id);
                tempComp.Click += OnSubjectClick;

                count++;
            }
        }
        else if (ProjectValues.AllowDebugging) // Depuracion
        {
            Debug.LogWarning(CN + "La información necesaria no a sido establecida.");
        }
    }
}
