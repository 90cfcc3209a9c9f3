/*
 * Identifies a cached listing by a folder path plus a name or mask. It supplies a comparer that
 * treats two keys as equal when both parts match ignoring case, so dictionaries of cached listings
 * can be keyed by it.
 */
using System;
using System.Collections.Generic;
using App.Strings;

// ReSharper disable RedundantToStringCall

internal class CacheKey
{
  private class CacheKeyComparer : IEqualityComparer<CacheKey>
  {
    /// <summary>
    /// Two nulls are equal and a single null is unequal; otherwise Path and Name must both match
    /// under ordinal ignore-case comparison.
    /// </summary>
    public bool Equals(CacheKey x, CacheKey y)
    {
      if (x == null && y == null)
      {
        return true;
      }
      if (x == null || y == null)
      {
        return false;
      }
      return string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase) == 0 &&
             string.Compare(x.Path, y.Path, StringComparison.OrdinalIgnoreCase) == 0;
    }

    public int GetHashCode(CacheKey key)
    {
      // Hashes the lower-cased parts with StringTable.Text187 between them, so keys that differ
      // only in case hash alike, as Equals requires.
      return (key.Name.ToLowerInvariant() + StringTable.Text187() + key.Path.ToLowerInvariant()).GetHashCode();
    }
  }

  private static readonly IEqualityComparer<CacheKey> comparer = new CacheKeyComparer();

  private string path;

  private string name;

  public CacheKey(string path, string name)
  {
    if (path == null)
    {
      throw new ArgumentNullException(StringTable.Text184());
    }
    if (name == null)
    {
      throw new ArgumentNullException(StringTable.Text185());
    }
    this.Path = path;
    this.Name = name;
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
