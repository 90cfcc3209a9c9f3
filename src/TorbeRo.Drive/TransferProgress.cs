/// <summary>
/// Mutable pair of byte counts, processed and total, with no checks.
/// </summary>
internal class TransferProgress
{
  public long ProcessedBytes;
  public long TotalBytes;
}
