/*
 * Pairs an exercise record with its list of alternatives and exposes the record's fields through
 * read-only properties. Instances come from the constructors, from FromExercises, which loads each
 * record's alternatives from the local database, or from an implicit conversion that reads a JSON
 * node's "alternatives" array. The read-only properties go straight to exerciseBE, so after the
 * parameterless constructor they fail until exerciseBE is set.
 */
using System;
using System.Collections.Generic;
using DRAVIVIA;
using SimpleJSON;

/// <summary>
/// Crea un nuevo objeto de clase ExerciseClass con su tipo respectivo, esta clase genera objetos para el exercise manager
/// </summary>
public class ExerciseClass {
    public DRAVIVIA.Exercise_BE exerciseBE { get; set; }
    public List<DRAVIVIA.Alternative_BE> alternatives { get; set; }
    public int GUIMode { get; set; }

    public int Id { get { return exerciseBE.id; } }
    public int IdAssignment { get { return exerciseBE.id_assignment; } }
    public string Enunciate { get { return exerciseBE.enunciate; } }
    public string Graphic { get { return exerciseBE.graphic; } }
    public DateTime Created { get { return exerciseBE.created; } }
    public DateTime Modified { get { return exerciseBE.modified; } }
    public int Deleted { get { return exerciseBE.deleted; } }

    public ExerciseClass() {
        alternatives = new List<DRAVIVIA.Alternative_BE>();
    }

    public ExerciseClass(Exercise_BE exerciseBE) {
        this.exerciseBE = exerciseBE;
        alternatives = new List<DRAVIVIA.Alternative_BE>();
    }

    /// <summary>
    /// Scans alternatives from last to first and returns the graphic of the last one with a
    /// non-empty graphic; for [a, "", null] it returns a's graphic, and with no such alternative it
    /// falls back to the exercise's own graphic.
    /// </summary>
    public string GetFinalGraphicEnunciate() {
        int i = alternatives.Count - 1;
        while (i >= 0 && (alternatives[i].graphic == null || alternatives[i].graphic == String.Empty)) {
            i--;
            if (i < 0) {
                break;
            }
        }
        return (i >= 0) ? alternatives[i].graphic : exerciseBE.graphic;
    }

    public override string ToString () {
        string text = string.Format("[ExerciseClass: Id={0}, Alternatives.Count={1},  Id_assignment={2}, Enunciate={3}, Graphic_enunciate={4}, Created={5}, Modified={6}, Deleted={7}]", 
            Id, alternatives.Count, IdAssignment, Enunciate, Graphic, Created, Modified, Deleted);
        text += "[[AlternativesList:";
        for (int i=0; i<alternatives.Count; i++) {
            text += alternatives[i].ToString();
        }
        text += "]]";
        return text;
    }

    public static List<ExerciseClass> FromExercises(List<Exercise_BE> exercises)
    {
        List<ExerciseClass> convertdExercises = new List<ExerciseClass>();
        foreach (Exercise_BE exercise in exercises)
        {
            // Edits the passed records in place: literal backslash-n sequences become real line
            // breaks and a null graphic becomes an empty string.
            exercise.enunciate = exercise.enunciate.Replace("\\n", "\n");
            if (exercise.graphic == null)
            {
                exercise.graphic = string.Empty;
            }
            ExerciseClass exerciseClass = new ExerciseClass(exercise)
            {
                alternatives = new DaoAlternative().dbo_Select_ByExerciseId(exercise.id)
            };
            convertdExercises.Add(exerciseClass);
        }

        return convertdExercises;
    }

    public static implicit operator ExerciseClass(JSONNode jN)
    {
        Exercise_BE e = jN;
        return new ExerciseClass()
        {
            exerciseBE = e,
            alternatives = jN["alternatives"].ToList().ConvertAll(x => (Alternative_BE)x)
        };
    }
}
