/// <summary>
/// Kind of downloaded image; each kind has its own folder (StreamAssets).
/// </summary>
public enum ImgResType
{
    Question,
    Alternative,
    Advice
}
