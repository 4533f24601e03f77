/*
 * On click, loads the scene "Preload" asynchronously with activation held back. It writes progress
 * to a text field every two seconds and then lets the scene activate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class Preload : MonoBehaviour
{
    #region EDITOR
    [SerializeField]
    Text _textComponent;
    #endregion

    #region NON-EDITOR
    AsyncOperation _async;
    #endregion

    #region METODOS
    public void OnClick()
    {
        // Repeated clicks are ignored once a load has started.
        if (_async == null)
        {
            StartCoroutine(Load(delegate (float x) { _textComponent.text = "Progress: " + x * 100f; }));
        }

    }

    IEnumerator Load(Action<float> OnProgress)
    {
        _async = SceneManager.LoadSceneAsync("Preload");
        _async.allowSceneActivation = false;

        // While activation is off, Unity's progress stops at 0.9, so this loop ends there.
        while (_async.progress < 0.9f)
        {
            OnProgress(_async.progress);
            yield return new WaitForSeconds(2);
        }

        _async.allowSceneActivation = true;
    }
    #endregion
}
