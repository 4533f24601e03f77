/*
 * At Awake, asks the graphics device about a fixed list of texture formats one at a time and logs
 * a line naming each supported one. The checks are independent, have no early exit, and print
 * nothing for unsupported formats, so the console lists only the positive results.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugTextureFormat : MonoBehaviour {

    /// <summary>
    /// Awake runs once per instance when its GameObject becomes active, even if the component is
    /// disabled, so placing this on an active scene object is enough to get the report.
    /// </summary>
    private void Awake() {
        // Uncompressed formats come first; their cost per texel follows from the channel bits, for
        // example RGBA32 uses 4 bytes per texel while RGB565 and ARGB4444 use 2.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.Alpha8)) {
            Debug.Log("Soporta Alpha8");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ARGB4444)) {
            Debug.Log("Soporta ARGB4444");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGB24)) {
            Debug.Log("Soporta RGB24");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGBA32)) {
            Debug.Log("Soporta RGBA32");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ARGB32)) {
            Debug.Log("Soporta ARGB32");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGB565)) {
            Debug.Log("Soporta RGB565");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.R16)) {
            Debug.Log("Soporta R16");
        }

        // DXT formats encode 4x4 texel blocks: DXT1 stores 8 bytes per block, or 4 bits per texel,
        // and DXT5 stores 16 bytes, or 8 bits per texel.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT1)) {
            Debug.Log("Soporta DXT1");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT5)) {
            Debug.Log("Soporta DXT5");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGBA4444)) {
            Debug.Log("Soporta RGBA4444");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.BGRA32)) {
            Debug.Log("Soporta BGRA32");
        }

        // Half and float formats hold 16 or 32 bits per channel, so RGBAFloat needs 16 bytes per
        // texel.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.RHalf)) {
            Debug.Log("Soporta RHalf");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGHalf)) {
            Debug.Log("Soporta RGHalf");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGBAHalf)) {
            Debug.Log("Soporta RGBAHalf");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.RFloat)) {
            Debug.Log("Soporta RFloat");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGFloat)) {
            Debug.Log("Soporta RGFloat");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.RGBAFloat)) {
            Debug.Log("Soporta RGBAFloat");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.YUY2)) {
            Debug.Log("Soporta YUY2");
        }

        // Crunched variants are checked separately from plain DXT, so each gets its own line.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT1Crunched)) {
            Debug.Log("Soporta DXT1Crunched");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.DXT5Crunched)) {
            Debug.Log("Soporta DXT5Crunched");
        }

        // PVRTC formats carry their rate in the name: the 2 variants use 2 bits per texel and the
        // 4 variants use 4.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGB2)) {
            Debug.Log("Soporta PVRTC_RGB2");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGBA2)) {
            Debug.Log("Soporta PVRTC_RGBA2");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGB4)) {
            Debug.Log("Soporta PVRTC_RGB4");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.PVRTC_RGBA4)) {
            Debug.Log("Soporta PVRTC_RGBA4");
        }

        // ETC_RGB4 is a 4-bits-per-texel block format without alpha.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC_RGB4)) {
            Debug.Log("Soporta ETC_RGB4");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGB4)) {
            Debug.Log("Soporta ATC_RGB4");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ATC_RGBA8)) {
            Debug.Log("Soporta ATC_RGBA8");
        }

        // EAC formats hold one or two channels and have separate signed variants, each logged on
        // its own.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.EAC_R)) {
            Debug.Log("Soporta EAC_R");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.EAC_R_SIGNED)) {
            Debug.Log("Soporta EAC_R_SIGNED");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.EAC_RG)) {
            Debug.Log("Soporta EAC_RG");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.EAC_RG_SIGNED)) {
            Debug.Log("Soporta EAC_RG_SIGNED");
        }

        // ETC2 variants differ in alpha: none, 1-bit, or full 8-bit.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGB)) {
            Debug.Log("Soporta ETC2_RGB");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA1)) {
            Debug.Log("Soporta ETC2_RGBA1");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC2_RGBA8)) {
            Debug.Log("Soporta ETC2_RGBA8");
        }

        // ASTC always stores 128 bits per block, so a larger block footprint lowers the rate: 4x4
        // gives 8 bits per texel and 12x12 about 0.89.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_4x4)) {
            Debug.Log("Soporta ASTC_RGB_4x4");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_5x5)) {
            Debug.Log("Soporta ASTC_RGB_5x5");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_6x6)) {
            Debug.Log("Soporta ASTC_RGB_6x6");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_8x8)) {
            Debug.Log("Soporta ASTC_RGB_8x8");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_10x10)) {
            Debug.Log("Soporta ASTC_RGB_10x10");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGB_12x12)) {
            Debug.Log("Soporta ASTC_RGB_12x12");
        }

        // The RGBA ASTC variants repeat the same six block sizes as the RGB ones above.
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_4x4)) {
            Debug.Log("Soporta ASTC_RGBA_4x4");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_5x5)) {
            Debug.Log("Soporta ASTC_RGBA_5x5");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_6x6)) {
            Debug.Log("Soporta ASTC_RGBA_6x6");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_8x8)) {
            Debug.Log("Soporta ASTC_RGBA_8x8");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_10x10)) {
            Debug.Log("Soporta ASTC_RGBA_10x10");
        }

        if (SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_12x12)) {
            Debug.Log("Soporta ASTC_RGBA_12x12");
        }
    }
}
