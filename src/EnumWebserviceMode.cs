/// <summary>
/// Server the app talks to. The IXMELIO and GALTAREX servers serve SERVER_LOGIN builds, the
/// others LOCAL_ACCOUNTS builds (ComNetworkValues.GetWebservicePath).
/// </summary>
public enum EnumWebserviceMode
{
    IXMELIO_192_168_1_1,
    IXMELIO_192_168_123_1,
    GALTAREX,
    DESARROLLO,
    RENRINIA,
    PRE_PRODUCCION,
    STRESS_SERVER
}
