/// <summary>
/// Anything a factory builds from, or a manager keeps in its lists, is known by its id.
/// </summary>
public interface IDataEntity
{
    ulong Id { get; }
}
