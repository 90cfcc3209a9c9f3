/// <summary>
/// ListContainers calls CreateClient on this type to build its client.
/// </summary>
public partial class StorageHelpers
{
}
