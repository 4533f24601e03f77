/*
 * Holds only the Resources folder name used for videos.
 */
using UnityEngine;

public class VideoLib : ResourcesLibrary
{
    public const string RESOURCE_DIR = "Videos/";
}
