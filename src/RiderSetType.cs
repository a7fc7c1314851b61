/// <summary>
/// Kind of a rider's set, kept in RiderDataEntity. No kinds are used yet.
/// </summary>
public enum RiderSetType
{
}
