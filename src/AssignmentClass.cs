/*
 * Builds an assignment from a JSON node, taking its base record from the node itself and
 * converting each entry of its "exercises" array into an ExerciseClass.
 */
using System.Collections.Generic;
using DRAVIVIA;
using SimpleJSON;

public class AssignmentClass : Stringnable
{
    public Assignment_BE Assignment { get; set; }
    public List<ExerciseClass> exercises { get; set; }

    public static implicit operator AssignmentClass(JSONNode jN)
    {
        Assignment_BE a = jN;
        return new AssignmentClass()
        {
            Assignment = a,
            exercises = jN["exercises"].ToList().ConvertAll(x => (ExerciseClass)x)
        };
    }
}
