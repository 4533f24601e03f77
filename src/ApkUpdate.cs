/*
 * Downloads an APK through an Android Java plugin behind a progress popup, then opens it. One
 * plugin call starts the download. The coroutine then polls the plugin's fields once a second to
 * drive the progress bar. When the plugin reports completion, the coroutine branches on the
 * plugin's result flag. The screen is kept awake until the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DRAVIVIA;

internal class ApkUpdate
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ApkUpdate>();

    // plugin classpaths
    private const string AUTOUPDATER_CLASSPATH = "com.zalsafen.autoupdater.AutoUpdater";
    private const string UNITYPLAYER_CLASSPATH = "com.unity3d.player.UnityPlayer";

    public static IEnumerator UpdateAkpWithUI(Canvas canvas, string apkUrl, bool openAutomatic, Action onReturn = null)
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // show message
        PopupProgress.ShowMessage(canvas.gameObject, "Descargando...", PopupMessage.DialogResult.None, null);
        PopupProgress.StaticInstance.AnimateProgress = true;

        // Yields briefly so the progress popup can be drawn before the plugin call runs.
        yield return new WaitForSeconds(0.01f);

        AndroidJavaObject ajo = new AndroidJavaObject(AUTOUPDATER_CLASSPATH);
        
        if(ProjectValues.AllowDebugging) Debug.Log(CN + "Iniciando llamada a plugin...");

        string apkFilePath = ajo.Call<string>("DownloadApk", apkUrl);

        if(ProjectValues.AllowDebugging) Debug.Log(CN + "...llamada a plugin finalizada, pluging corriendo en segundo plano...");

        // monitoreo de progreso
        if(ProjectValues.AllowDebugging) Debug.Log(CN + "...evaluando progreso de plugin...");
        do
        {
            int len = ajo.Get<int>("DownloadLength");
            int prog = ajo.Get<int>("DownloadProgress");
            // Guards against a zero length before the plugin knows the size; for example, 512 of
            // 2048 gives 0.25, logged as 25%.
            float fprogress = len != 0? (float)prog / (float)len : 0;

            PopupProgress.StaticInstance.Progress = fprogress;

            Debug.Log(CN + "...progreso: " + (fprogress * 100) + "%");
            yield return new WaitForSeconds(1);
        }
        while(!ajo.Get<bool>("IsDownloadFinish"));

        if(ProjectValues.AllowDebugging) Debug.Log(CN + "...progreso de plugin finalizado...");
          
        //  apertura de apk descargado
        if(ajo.Get<bool>("DownloadResultOk"))
        {
            // Opening needs the current Unity activity, taken from UnityPlayer, which is passed to
            // the plugin together with the downloaded file path.
            Action openApk = () =>
            {
                if(ProjectValues.AllowDebugging) Debug.Log(CN + "...abriendo apk desde plugin...");
                AndroidJavaObject currActivity = new AndroidJavaClass(UNITYPLAYER_CLASSPATH).GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call("ExecuteApk", apkFilePath, currActivity);
                if(ProjectValues.AllowDebugging) Debug.Log(CN + "...regresando desde plugin.");
            };


            PopupProgress.StaticInstance.Progress = 1f;
            PopupProgress.ShowMessage(canvas.gameObject, "Descarga completada", PopupMessage.DialogResult.Agree, (o, e) =>
            {
                // With openAutomatic the package was already opened below, so the dialog only runs
                // onReturn; otherwise an Agree answer opens it.
                if(!openAutomatic)
                    if(e.Answer == PopupMessage.DialogResult.Agree)
                        openApk();

                if(onReturn != null) onReturn();
            });

            if(openAutomatic)
                openApk();
        }
        else
        {
            PopupProgress.StaticInstance.Close();
            PopupMessage.ShowMessage(canvas.gameObject, "¡Oh no, No se pudo realizar la descarga", PopupMessage.DialogResult.Agree, (o, e) => 
            {
                if(onReturn != null) onReturn();
            });
        }

        // Restored as soon as the final popup is shown, not when it is dismissed.
        Screen.sleepTimeout = SleepTimeout.SystemSetting;
    }
}
