using System;
using System.Collections.Generic;
using App.Strings;

// ReSharper disable RedundantToStringCall

internal class CacheKey
{
  /// <summary>
  /// Keys match on Name and Path without regard to case; the hash lowercases both so equal keys
  /// hash alike.
  /// </summary>
  private class CacheKeyComparer : IEqualityComparer<CacheKey>
  {
    public bool Equals(CacheKey b, CacheKey c)
    {
      if (b == null && c == null)
      {
        return true;
      }
      if (b == null || c == null)
      {
        return false;
      }
      return string.Compare(b.Name, c.Name, StringComparison.OrdinalIgnoreCase) == 0 &&
             string.Compare(b.Path, c.Path, StringComparison.OrdinalIgnoreCase) == 0;
    }

    public int GetHashCode(CacheKey b)
    {
      // The separator keeps pairs such as ("ab","c") and ("a","bc") from producing the same
      // string.
      return (b.Name.ToLowerInvariant() + StringTable.Text187() + b.Path.ToLowerInvariant()).GetHashCode();
    }
  }

  private static readonly IEqualityComparer<CacheKey> comparer = new CacheKeyComparer();

  private string path;

  private string name;

  /// <summary>
  /// Both parts are required; a null Path or Name throws.
  /// </summary>
  public CacheKey(string b, string c)
  {
    if (b == null)
    {
      throw new ArgumentNullException(StringTable.Text184());
    }
    if (c == null)
    {
      throw new ArgumentNullException(StringTable.Text185());
    }
    this.Path = b;
    this.Name = c;
  }

  public string Path
  {
    get { return path; }
    set { path = value; }
  }

  public string Name
  {
    get { return name; }
    set { name = value; }
  }

  public static IEqualityComparer<CacheKey> Comparer
  {
    get { return comparer; }
  }

  public override string ToString()
  {
    return string.Format(StringTable.Text186(), this.Path, this.Name);
  }
}
