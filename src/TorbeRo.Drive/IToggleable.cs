/// <summary>
/// Requires implementers to expose a boolean Enabled flag that callers can read and set.
/// </summary>
public interface IToggleable
{
    bool Enabled { get; set; }
}
