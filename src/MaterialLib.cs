/*
 * Loads materials from the Resources folder under Materials/ through the shared cache.
 */
using UnityEngine;

public class MaterialLib : ResourcesLibrary
{
    protected const string RESOURCE_DIR = "Materials/";

    public static Material GetGrayScaleMaterial() {
        // Late-load access, so it is recorded when called inside a preload session.
        return GetWithLateLoad<Material>(MaterialLib.RESOURCE_DIR + "GrayScale3");
    }
}
