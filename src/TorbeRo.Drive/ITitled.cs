/// <summary>
/// Requires implementers to expose a title string that callers can both read and replace.
/// </summary>
public interface ITitled
{
    string Title { get; set; }
}
