public enum EnumAPKMode
{
    LOCAL_ACCOUNTS,
    SERVER_LOGIN
}
