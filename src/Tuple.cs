/// <summary>
/// Tuple generico de 2 valores
/// </summary>
public class Tuple<T1,T2>
{
    /// <summary>
    /// Both properties have public setters, so either item can be replaced after construction.
    /// </summary>
    public Tuple(T1 v1, T2 v2)
    {
        V1 = v1;
        V2 = v2;
    }
    public T1 V1 { get; set; }
    public T2 V2 { get; set; }
}

public class Tuple<T1, T2,T3>
{
    /// <summary>
    /// Stores the three arguments in order in V1 to V3, which stay writable afterwards.
    /// </summary>
    public Tuple(T1 v1, T2 v2,T3 v3)
    {
        V1 = v1;
        V2 = v2;
        V3 = v3;
    }
    public T1 V1 { get; set; }
    public T2 V2 { get; set; }
    public T3 V3 { get; set; }
}

public class Tuple<T1,T2,T3,T4,T5>
{
    /// <summary>
    /// Stores the five arguments in order in V1 to V5, each of which can be reassigned later.
    /// </summary>
    public Tuple(T1 v1, T2 v2, T3 v3, T4 v4, T5 v5)
    {
        V1 = v1;
        V2 = v2;
        V3 = v3;
        V4 = v4;
        V5 = v5;
    }
    public T1 V1 { get; set; }
    public T2 V2 { get; set; }
    public T3 V3 { get; set; }
    public T4 V4 { get; set; }
    public T5 V5 { get; set; }
}
