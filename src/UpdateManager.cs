/*
 * Offers a pending data update when the scene starts and runs it behind a progress popup. On both
 * success and failure, the user ends up in the profile menu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class UpdateManager : MonoBehaviour
{
    private void Start ()
    {
        RefreshGUI();
    }

    private void RefreshGUI()
    {
        if(ProjectValues.RequireDataUpdate)
        {
            PopupMessage.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Nuevo contenido disponible para descargar", PopupMessage.DialogResult.Agree, (o, e) =>
            {
                if(e.Answer == PopupMessage.DialogResult.Agree)
                {
                    StartCoroutine(ExecuteDataUpdate());
                }
            });
        }
    }

    private IEnumerator ExecuteDataUpdate()
    {
        RefBool cancel = new RefBool(false);

        // The popup's answer sets the shared cancel flag, which is passed to the DownSync run.
        PopupProgress.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Actualizando...", PopupMessage.DialogResult.None, (o, e) => cancel.Value = e.Answer == PopupMessage.DialogResult.Cancel);
        PopupProgress.StaticInstance.AnimateProgress = true;

        DownSync handler = new DownSync();
        yield return handler.ProcessDataUpdateInfo(ProjectValues.DataUpdateInfo, (progress) =>
        {
            PopupProgress.StaticInstance.Progress = progress;
        }, cancel);

        // Only a clean run clears the pending-update flag. A failed run leaves it set and waits
        // for the modal error popup before changing scene.
        if(handler.LastProcessError == EnumErrorTypes.NO_ERROR)
        {
            ComProjectValues.ClearRequiredDataUpdate();
            
            RefreshGUI();

            // The scene changes only when this completion popup is dismissed.
            PopupProgress.ShowMessage(GetComponentInParent<Canvas>().gameObject, "Actualización completada", PopupMessage.DialogResult.Agree, (o, e) => ComSceneSwitch.GoProfileMenuScene());
        }
        else
        {
            PopupProgress.StaticInstance.Close();
            yield return PopupMessage.ShowDefaultErrorMessageModal(handler.LastProcessError);
            ComSceneSwitch.GoProfileMenuScene();
        }
    }
}
