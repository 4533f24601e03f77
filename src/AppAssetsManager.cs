using System.Collections;
using System.IO;
using UnityEngine;


public class AppAssetsManager
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<AppAssetsManager>();
    /// <summary>
    /// Size of the placeholder texture; LoadImage resizes it to the real image.
    /// </summary>
    const int STANDART_IMG_SIZE = 400;

    /// <summary>
    /// Returns false if the folder is missing after creation, if the write throws, or if the file
    /// ends up empty.
    /// </summary>
    public static bool SaveFile(string filePath, byte[] data)
    {
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Guardando archivo " + filePath);

        bool success = true;

        string dir = Path.GetDirectoryName(filePath);

        if (!Directory.Exists(dir))//Si la carpeta no existe se crea una nueva.	
        {
            //Cuando se almacena un archivo local (.txt, }: ), es necesario crear carpeta unicamente cuando la carpeta de destino no exista
            Directory.CreateDirectory(dir);
        }

        // Checked again because CreateDirectory may not leave the folder usable on every platform.
        if (Directory.Exists(dir))
        {
            try
            {
                File.WriteAllBytes(filePath, data);
            }
            catch (System.Exception e)
            {
                if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "Error en la escrituda de archivo " + filePath + ": " + e.Message);
                success = false;
            }

            //Si esto falla en el IOS es porque en realidad no se puede escribir en persistent_data_path
            //También sucede cuando io se actualiza en el PC. Para ello borrar la carpeta OHMAGEDDON_xxx
            if (success && new FileInfo(filePath).Length <= 0)
            {
                //Cuando esto ocurre se intenta guardar la imagen pero se queda el archivo basura
                //INFO: Pasa cuando el juego está a punto de reiniciar y la imagen aún no está lista
                if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "Error en la escrituda de archivo " + filePath + ": Archivo basura creado. Se eliminará.");
                success = false;
            }
        }
        else
        {
            if (ProjectValues.AllowDebugging) Debug.Log(CN + "Error en la creación de la carpeta  " + dir);
            success = false;
        }
        return success;
    }

    /// <summary>
    /// Tries the persistent copy first and then the packaged copy in streaming assets. onReturn is
    /// always called, with null if neither can be read.
    /// </summary>
    public static IEnumerator ReadImageFromLocal(string imgName, ImgResType imgType, System.Action<Sprite> onReturn)
    {
        string filePath = StreamAssets.GetImagePersistentDir(imgType) + imgName;
        if (ProjectValues.AllowDebugging) Debug.Log(CN + "Obteniendo imagen desde persistente: " + filePath);

        Texture2D texture;
        //Buscar imagen de perfil en El almacenamiento del Dispositivo
        if (File.Exists(filePath))
        {
            // Read synchronously, so a large file blocks the frame.
            byte[] bytes = File.ReadAllBytes(filePath);
            texture = new Texture2D(STANDART_IMG_SIZE, STANDART_IMG_SIZE, TextureFormat.DXT5Crunched, false);
            texture.LoadImage(bytes);
        }
        else
        {
            //Buscar Imagen en el bundle
            filePath = StreamAssets.GetImageStreamingDir(imgType) + imgName;
            if (ProjectValues.AllowDebugging) Debug.Log(CN + "...imagen no encontrada. Intentando obtener imagen desde bundle: " + filePath);
            // WWW is used because packaged files on some platforms can only be reached through a
            // URL request, not File IO.
            WWW petition = new WWW(filePath);
            yield return petition;

            if (petition.error == null)
            {
                texture = petition.texture;
            }
            else
            {
                if (ProjectValues.AllowDebugging) Debug.LogWarning(CN + "...imagen no encontrada, operación cancelada.");
                texture = null;
            }
        }

        // The pivot is the center and it uses 1 pixel per unit, e.g. a 400x400 image becomes 400
        // units wide.
        Sprite sprite = texture != null ? 
            Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f), 1f) :
            null;

        onReturn(sprite);
    }

}
