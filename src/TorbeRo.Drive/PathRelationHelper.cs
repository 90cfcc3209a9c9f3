using System;
using System.Linq;
using App.Strings;

/// <summary>
/// Some useful utility methods
/// </summary>
internal class PathRelationHelper
{
    /// <summary>
    /// Smart check of path relation. Paths must not end with a backslash, except the root
    /// </summary>
    /// <param name="first">First string</param>
    /// <param name="second">Second string</param>
    /// <param name="comparison">String comparison type</param>
    /// <returns>How first and second relate to each other</returns>
    public static CacheRecordState ComparePaths(string first, string second, StringComparison comparison = StringComparison.OrdinalIgnoreCase)
    {
        if (first == null)
        {
            throw new ArgumentNullException("first");
        }

        if (second == null)
        {
            throw new ArgumentNullException("second");
        }

        // A single-character path equal to this string is the root; any longer path ending with it
        // is rejected.
        if (first.EndsWith(StringTable.Text019) && first.Length != 1)
        {
            throw new ArgumentException("Invalid path");
        }

        if (second.EndsWith(StringTable.Text019) && second.Length != 1)
        {
            throw new ArgumentException("Invalid path");
        }

        // Only case-insensitive ordinal comparison is accepted, because the prefix checks below
        // assume it.
        if (comparison != StringComparison.OrdinalIgnoreCase)
        {
            throw new NotSupportedException(string.Format("Comparison '{0}' is not supported", comparison));
        }

        // Equal paths give Pending, which IsSamePath relies on.
        if (String.Compare(first, second, comparison) == 0)
        {
            return CacheRecordState.Pending;
        }

        const string splitChar = @"\";

        if (first == StringTable.Text019)
        {
            if (second == StringTable.Text019)
            {
                return CacheRecordState.Pending;
            }
            // From the root, a path with one segment is a direct child (Deleted) and deeper paths
            // are descendants (Archived).
            return second.Split(splitChar.ToArray(), StringSplitOptions.RemoveEmptyEntries).Length == 1 ? CacheRecordState.Deleted : CacheRecordState.Archived;
        }

        if (second == StringTable.Text019)
        {
            if (first == StringTable.Text019)
            {
                return CacheRecordState.Pending;
            }
            // Mirror of the case above: Stale means second is the direct parent of first, Synced a
            // more distant ancestor.
            return first.Split(splitChar.ToArray(), StringSplitOptions.RemoveEmptyEntries).Length == 1 ? CacheRecordState.Stale : CacheRecordState.Synced;
        }
        
        string[] firstParts = first.Split(splitChar.ToArray(), StringSplitOptions.RemoveEmptyEntries);
        string[] secondParts = second.Split(splitChar.ToArray(), StringSplitOptions.RemoveEmptyEntries);

        if (firstParts.Length == 0)
        {
            throw new ArgumentException(string.Format("Invalid value. {0}", first));
        }

        if (secondParts.Length == 0)
        {
            throw new ArgumentException(string.Format("Invalid value. {0}", second));
        }

        // Second has fewer segments, so it can only be an ancestor; every one of its segments must
        // match the leading segments of first.
        if (secondParts.Length < firstParts.Length)
        {
            // compare parts of strings
            bool coincidence = true;
            for (int i = 0; i < secondParts.Length; i++)
            {
                if (String.Compare(secondParts[i], firstParts[i], comparison) != 0)
                {
                    coincidence = false;
                    break;
                }
            }

            if (!coincidence)
            {
                return CacheRecordState.Active;
            }

            // For example first "\a\b\c" and second "\a\b" give Stale, while second "\a" gives
            // Synced.
            return secondParts.Length == firstParts.Length - 1 ? CacheRecordState.Stale : CacheRecordState.Synced;
        }

        // With equal segment counts and unequal strings, the paths are siblings or unrelated.
        if (secondParts.Length <= firstParts.Length)
        {
            return CacheRecordState.Active;
        }

        // first parts of strings are accordant
        if (second.Length >= first.Length && String.Compare(first, second.Substring(0, first.Length), comparison) == 0)
        {
            // for directories check backslash
            if (second[first.Length] != '\\')
            {
                // Rejects a shared string prefix that is not a whole segment, such as "\a\bc"
                // against "\a\b".
                return CacheRecordState.Active;
            }

            // For example first "\a" and second "\a\b" give Deleted, while "\a\b\c" gives
            // Archived.
            return secondParts.Length == firstParts.Length + 1 ? CacheRecordState.Deleted : CacheRecordState.Archived;
        }

        return CacheRecordState.Active;
    }

    /// <summary>
    /// Check if first and second are equal paths
    /// </summary>
    /// <param name="first">First string</param>
    /// <param name="second">Second string</param>
    /// <returns>True if first is equal to second</returns>
    public static bool IsSamePath(string first, string second)
    {
        return ComparePaths(first, second, StringComparison.OrdinalIgnoreCase) == CacheRecordState.Pending;
    }

    /// <summary>
    /// Check if second path is a child or descendant of first
    /// </summary>
    /// <param name="first">First string</param>
    /// <param name="second">Second string</param>
    /// <returns>True if second is child to first</returns>
    public static bool IsChildPath(string first, string second)
    {
        CacheRecordState acc = ComparePaths(first, second, StringComparison.OrdinalIgnoreCase);
        // Archived and Deleted are the results ComparePaths returns when second lies under first.
        return acc == CacheRecordState.Archived || acc == CacheRecordState.Deleted;
    }

    /// <summary>
    /// Check if second path is a parent or ancestor of first
    /// </summary>
    /// <param name="first">First string</param>
    /// <param name="second">Second string</param>
    /// <returns>True if second is parent to first</returns>
    public static bool IsParentPath(string first, string second)
    {
        CacheRecordState acc = ComparePaths(first, second, StringComparison.OrdinalIgnoreCase);
        // Synced and Stale are the results ComparePaths returns when second lies above first.
        return acc == CacheRecordState.Synced || acc == CacheRecordState.Stale;
    }
}
