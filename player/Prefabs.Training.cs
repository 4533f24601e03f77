// The training prefabs the code loads through Resources: the exercise's question view.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs
{
    static partial void RegisterTraining(Dictionary<string, Func<GameObject>> prefabs)
    {
        prefabs["Prefabs/Exercises/QuestionContent_Scroll"] = () =>
        {
            // The statement's text and image in a scroll view (turned off when the text fits).
            var question = Template<QuestionContent>("QuestionContent_Scroll");
            var scroll = Child<ScrollRect>(question.transform, "QuestionContent");
            Scenes.Set(question, "_questionContent", scroll.gameObject);
            return question.gameObject;
        };
    }
}
