/*
 * On Start, runs a coroutine that hashes the database file in the persistent data folder with MD5
 * and compares the result with a value kept in PlayerPrefs under "DBChkSum". The first run stores
 * the hash as the reference, and later runs compare against it and only log the outcome. A missing
 * file or a read failure ends the check without touching PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using DRAVIVIA;
using System.Security.Cryptography;
using static AppConstants;
using System.Text;
using Debug = UnityEngine.Debug;

public class DBCheckSum : MonoBehaviour
{
    static readonly string CN = OMUtilities.DebugClassNameLabel<DBCheckSum>();

    void Start()
    {
        // VerifyChecksum contains no yield that returns a value, only yield break, so the whole
        // check finishes inside this StartCoroutine call.
        StartCoroutine(VerifyChecksum());
    }

    IEnumerator VerifyChecksum()
    {
        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(string.Concat(CN, "... Iniciando Checksum."));
        }

        // Looks directly in Application.persistentDataPath, so a random subfolder chosen through
        // DataService.CreateRandomDataBase is not searched.
        string path = string.Format("{0}/{1}", Application.persistentDataPath, ProjectValues.DBName);
        if (!File.Exists(path))
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(string.Concat(CN, "... Base de datos no encontrada. Saliendo de revisión."));
            }

            yield break;
        }

        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(string.Concat(CN, "... Base de datos encontrada. Revisando estructura..."));
        }

        MD5 m = new MD5CryptoServiceProvider();
        string md5hash = string.Empty;
        try
        {
            using (var stream = new FileStream(path, FileMode.Open))
            {
                var checksum = m.ComputeHash(stream);
                // The 16 hash bytes become a string through UTF-8 decoding, and stored and fresh
                // values pass through the same step, so identical files give equal strings.
                md5hash = Encoding.UTF8.GetString(checksum, 0, checksum.Length);
            }
        }

        catch (System.Exception ex)
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.LogError(string.Concat(CN, "<color=red>Exception: </color>" + ex.ToString()));
            }
            // Any exception while opening or hashing ends the check with PlayerPrefs unchanged.
            yield break;
        }

        if (ProjectValues.AllowDebugging)
        {
            Debug.Log(string.Concat(CN, "... Hash obtenido de la BD: " + md5hash));
        }

        if (!PlayerPrefs.HasKey("DBChkSum"))
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(string.Concat(CN, "... 1ra ejecución, configurando valor inicial del checksum."));
            }
            // Whatever the file holds on first run becomes the reference, and Save writes it to
            // disk at once.
            PlayerPrefs.SetString("DBChkSum", md5hash);
            PlayerPrefs.Save();
        }
        else
        {
            if (ProjectValues.AllowDebugging)
            {
                Debug.Log(string.Concat(CN, "... validando checksum."));
            }

            string last_valid_chksum = PlayerPrefs.GetString("DBChkSum");

            if (last_valid_chksum.Equals(md5hash))
            {
                if (ProjectValues.AllowDebugging)
                {
                    Debug.Log(string.Concat(CN, "... DB correcta."));
                }
            }
            else
            {
                // On a mismatch the stored value is kept, and only this error log, when debugging
                // is allowed, records the result.
                if (ProjectValues.AllowDebugging)
                {
                    Debug.LogError(string.Concat(CN, "... DB incorrecta. Parando ejecución."));
                }
            }
        }
    }
}
