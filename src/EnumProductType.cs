/// <summary>
/// Product the build is sold as. The number is sent to the server as product_type
/// (WebSyncHandler), so the values must not change.
/// </summary>
public enum EnumProductType
{
    PLAYSTORE = 0,
    IXMELIO_1 = 1,
    IXMELIO_2 = 2,
    APK_GALTAREX = 3,
    APK_IXMELIO = 4
}
