/*
 * Loads fonts from the Resources folder under Fonts/ through the shared cache.
 */
using UnityEngine;

public class FontLib : ResourcesLibrary
{
    protected const string RESOURCE_DIR = "Fonts/";

    public static Font GetAvenirMedium() {
        // Goes through GetWithLateLoad, so a load inside a preload session is recorded for later
        // unloading.
        return GetWithLateLoad<Font>(FontLib.RESOURCE_DIR + "Avenir font/Avenir-Medium");
    }
}
