/*
 * Takes a PNG screenshot of the current screen and uploads it to a Google Drive folder named after
 * the device, authorizing on first use. All state is static and shared: the drive client, the
 * cached upload folder and a busy flag that makes either coroutine refuse to start while one is
 * running. TakeAndUploadScreenshot runs InitGoogleDrive itself when no client exists, then waits
 * for the end of the frame, captures the pixels, makes sure the folder exists and uploads the
 * image into it.
 */
using System.Collections;
using UnityEngine;
using System.IO;
using System;
using System.Diagnostics;

namespace CustomGoogleDriveTools
{
    public abstract class GoogleDriveScreenshotUploadTool
    {
        /// <summary>
        /// Prefix for every console message: the class name followed by a colon.
        /// </summary>
        static readonly string CN = typeof(GoogleDriveScreenshotUploadTool).Name + ": ";

        private static GoogleDrive _currentDrive;
        /// <summary>
        /// Created on the first upload and reused after that; it stays null after a failed
        /// creation, so the next upload tries again.
        /// </summary>
        private static GoogleDrive.File _uploadFolder;
        /// <summary>
        /// Set while a coroutine runs; a second call that finds it set logs an error and returns
        /// without doing anything.
        /// </summary>
        private static bool _islock;

        /// <summary>
        /// Result of the most recent upload, read from the finished upload enumerator.
        /// </summary>
        private static GoogleDrive.File _lastTransaccionFile { get; set; }

        public static IEnumerator InitGoogleDrive()
        {
            if (_islock)
            {
                UnityEngine.Debug.LogError(CN + "Existe una ejecución en progreso, ejecución actual cancelada.");
                yield break;
            }
            _islock = true;

            _currentDrive = new GoogleDrive();
            _currentDrive.ClientID = "YOUR_CLIENT_ID.apps.googleusercontent.com";
            _currentDrive.ClientSecret = "YOUR_CLIENT_SECRET";
            _currentDrive.Scopes = new string[] { "https://www.googleapis.com/auth/drive.file",
                "https://www.googleapis.com/auth/userinfo.email",
                "https://www.googleapis.com/auth/drive.appdata",
                "https://www.googleapis.com/auth/drive",
                "https://www.googleapis.com/auth/drive.apps.readonly",
                "https://www.googleapis.com/auth/drive.metadata",
                "https://www.googleapis.com/auth/drive.metadata.readonly",
                "https://www.googleapis.com/auth/drive.photos.readonly",
                "https://www.googleapis.com/auth/drive.readonly" };

            // Authorize runs as a nested coroutine, and its last yielded value is checked
            // afterwards: an Exception there means authorization failed.
            IEnumerator authorization = _currentDrive.Authorize();
            yield return authorization;

            if (authorization.Current is Exception)
            {
                UnityEngine.Debug.LogError(CN + (authorization.Current as Exception));
            }
            else UnityEngine.Debug.Log(CN + "User Account: " + _currentDrive.UserAccount);
            // Released on both outcomes, so a later call can try authorization again.
            _islock = false;
        }

        public static IEnumerator TakeAndUploadScreenshot(string callerMethodName = null)
        {
            if (_islock)
            {
                UnityEngine.Debug.LogError(CN + "Existe una ejecución en progreso, ejecución actual cancelada.");
                yield break;
            }
            _islock = true;

            // The lock is dropped around InitGoogleDrive because that coroutine checks and takes
            // the same flag and would otherwise cancel itself; it is taken again once
            // authorization ends.
            if (_currentDrive == null)
            {
                _islock = false;
                yield return InitGoogleDrive();
                _islock = true;
            }

            #region Verificaciones
            // Catches a failed authorization from the step above, since InitGoogleDrive leaves the
            // client set but not authorized.
            if (_currentDrive == null || !_currentDrive.IsAuthorized)
            {
                UnityEngine.Debug.LogError(CN + "Las credenciales no son adecuadas, ejecución cancelada.");
                _islock = false;
                yield break;
            }
            #endregion

            // Me aseguro que el renderizado de la imagen haya acabado.
            yield return new WaitForEndOfFrame();

            var data = GetScreenShotPNGData();

            var callerMethodLabel = (callerMethodName != null) ? ", " + callerMethodName : string.Empty;
            var orignInfo = UnityEngine.SystemInfo.deviceModel + ", " + UnityEngine.SystemInfo.deviceUniqueIdentifier;
            var imageFileName = orignInfo + ", "  + System.DateTime.Now.ToString() + callerMethodLabel + ".png";

            if (_uploadFolder == null)
            {
                var asyncTask = _currentDrive.InsertFolder(orignInfo);
                yield return asyncTask;

                _uploadFolder = GoogleDrive.GetResult<GoogleDrive.File>(asyncTask);
                if (_uploadFolder == null)
                    UnityEngine.Debug.LogError(CN + "Ocurrió un error al crear la carpeta contenedora.");
            }

            // Hago upload de la imagen
            IEnumerator upload = _currentDrive.UploadFile(imageFileName, "image/png", _uploadFolder, data);
            yield return upload;

            _lastTransaccionFile = GoogleDrive.GetResult<GoogleDrive.File>(upload);

            // Terminé
            _islock = false;
        }

        /// <summary>
        /// Convierte el render actual de la pantalla en datos tipo PNG.
        /// </summary>
        private static byte[] GetScreenShotPNGData()
        {
            // Reads the whole screen into a 24-bit RGB texture with no mipmaps; this must run
            // after rendering has finished, which the caller ensures by waiting for the end of the
            // frame.
            Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenshot.Apply();
            byte[] data = screenshot.EncodeToPNG();

            // The texture is only needed for encoding, so it is destroyed right away to release
            // its memory.
            UnityEngine.Object.Destroy(screenshot);
            screenshot = null;

            return data;
        }
    }
}
