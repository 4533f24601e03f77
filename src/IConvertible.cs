/// <summary>
/// A row of one database version that converts to its counterpart T of the other version
/// (Migration.MigrateTable). Generic, so it does not clash with System.IConvertible.
/// </summary>
public interface IConvertible<T>
{
    T Convert<K>() where K : T;
}
