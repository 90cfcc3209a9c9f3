// Stands in for the maker's S3 profile (the buckets an S3 account offers).
using System.Collections.Generic;

public struct ProfileKey
{
    public ProfileKey(string name)
    {
        Name = name;
    }

    public string Name { get; private set; }
}

/// <summary>A bucket of a profile.</summary>
public class BucketInfo2
{
    private readonly string m_name;
    private readonly string m_displayName;

    public BucketInfo2(string name, string displayName)
    {
        m_name = name;
        m_displayName = displayName ?? name;
    }

    /// <summary>The bucket's name.</summary>
    public string B()
    {
        return m_name;
    }

    /// <summary>The text shown for the bucket.</summary>
    public string a()
    {
        return m_displayName;
    }
}

public class S3Profile
{
    private readonly Dictionary<ProfileKey, BucketInfo2> m_buckets = new Dictionary<ProfileKey, BucketInfo2>();
    private readonly BucketInfo2 m_defaultBucket;

    /// <summary>A profile of the named buckets; the first is its own bucket.</summary>
    public S3Profile(params string[] bucketNames)
    {
        foreach (string name in bucketNames)
        {
            var bucket = new BucketInfo2(name, name);
            m_buckets[new ProfileKey(name)] = bucket;
            if (m_defaultBucket == null)
            {
                m_defaultBucket = bucket;
            }
        }
    }

    public Dictionary<ProfileKey, BucketInfo2> c()
    {
        return m_buckets;
    }

    /// <summary>The profile's own bucket.</summary>
    public BucketInfo2 F()
    {
        return m_defaultBucket;
    }
}
