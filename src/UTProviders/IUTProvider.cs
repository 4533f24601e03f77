namespace UTProviders
{
    /// <summary>
    /// Source of automatic tests. AUTProcess finds every implementer by reflection and creates it
    /// with its public parameterless constructor.
    /// </summary>
    public interface IUTProvider
    {
        AUTest[] GetTests();
    }
}
