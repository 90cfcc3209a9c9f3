/// <summary>
/// Holds four boolean flags behind IFileStateFlags. GetInstance returns one shared static instance,
/// though the public constructor still allows separate copies. Each setter writes the flag its
/// paired getter reads: SetAllowOverwrite feeds IsEnabled, SetSkipExisting feeds IsHidden,
/// SetPreserveTimes feeds IsArchived, and SetVerifyChecksum feeds IsSynced.
/// </summary>
internal class TransferOptions : IFileStateFlags 
{
  private bool enabled;
  private bool hidden;
  private bool archived;
  private bool synced;

  public bool IsEnabled() 
  {
    return enabled;
  }

  public void SetAllowOverwrite(bool value) 
  {
    enabled = value;
  }

  public bool IsHidden() 
  {
    return hidden;
  }

  public void SetSkipExisting(bool value) 
  {
    hidden = value;
  }

  public bool IsArchived() 
  {
    return archived;
  }

  public void SetPreserveTimes(bool value) 
  {
    archived = value;
  }

  public bool IsSynced() 
  {
    return synced;
  }

  public void SetVerifyChecksum(bool value) 
  {
    synced = value;
  }

  public static TransferOptions GetInstance() 
  {
    return instance;
  }

  public TransferOptions() 
  {
  }

  private static TransferOptions instance = new TransferOptions();
}
