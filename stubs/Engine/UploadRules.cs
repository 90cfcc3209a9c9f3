// Stands in for the maker's upload rules (TorbeRo.Client.Options.UploadRules): HTTP headers set on uploaded files.
// One model serves the engine (003 applies the rules) and the UI (004 edits them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace TorbeRo.Base.HttpUtil
{
    /// <summary>What happens to the headers a file already has. Drop and Keep are the engine's names.</summary>
    public enum KeepHeadersType
    {
        NotSet = 0,
        ResetAllApplyNewHeaders = 1,
        Drop = ResetAllApplyNewHeaders,
        KeepExistingAddNewHeaders = 2,
        Keep = KeepExistingAddNewHeaders,
        KeepExistingAndOverwriteHeaders = 3,
        Mixed = 4,
    }

    [Serializable]
    public class HttpFileHeader
    {
        public HttpFileHeader()
        {
        }

        public HttpFileHeader(string name, string value, bool isDownloadHeader)
        {
            Name = name;
            Value = value;
            IsDownloadHeader = isDownloadHeader;
        }

        public string Name { get; set; }

        public string Value { get; set; }

        public bool IsDownloadHeader { get; set; }
    }

    /// <summary>Headers by name, ignoring case.</summary>
    [Serializable]
    public class HttpHeaderSet : Dictionary<string, HttpFileHeader>
    {
        public HttpHeaderSet()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        protected HttpHeaderSet(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>Headers to send with an upload, by name.</summary>
    [Serializable]
    public class HttpHeaderCollection : HttpHeaderSet
    {
        public HttpHeaderCollection()
        {
        }

        protected HttpHeaderCollection(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public KeepHeadersType Policy { get; set; }
    }
}

namespace TorbeRo.Base.StructBase
{
    /// <summary>A header of the catalogue the header editor offers, with the values used before.</summary>
    [Serializable]
    public class HttpHeaderItem
    {
        public string Name { get; set; }

        public string Example { get; set; }

        public bool IsDownloadHeader { get; set; }

        public List<string> Values { get; set; } = new List<string>();

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace TorbeRo.Client.Options
{
    /// <summary>DontUseFilter, IncludeFiles and ExcludeFiles are the filter control's names of the three.</summary>
    public enum FilterTypes
    {
        AllFiles = 0,
        DontUseFilter = AllFiles,
        WithOnlyExtensions = 1,
        IncludeFiles = WithOnlyExtensions,
        NoExtensions = 2,
        ExcludeFiles = NoExtensions,
    }

    /// <summary>Which files a rule applies to: file-name masks to include or exclude.</summary>
    [Serializable]
    public class SyncFilter
    {
        public FilterTypes FilterType { get; set; }

        public List<string> Filters { get; set; } = new List<string>();

        public List<string> ExcludeFolderList { get; set; }

        public string FiltersToString()
        {
            return Filters == null ? string.Empty : string.Join(", ", Filters);
        }

        /// <summary>True when the filter leaves the file out.</summary>
        public bool SkipByFileName(string path)
        {
            if (FilterType == FilterTypes.AllFiles || Filters == null || Filters.Count == 0)
            {
                return false;
            }
            string name = Path.GetFileName(path.Replace('\\', '/').TrimEnd('/').Replace('/', Path.DirectorySeparatorChar));
            bool matches = false;
            foreach (string mask in Filters)
            {
                string pattern = "^" + Regex.Escape(mask.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$";
                if (Regex.IsMatch(name, pattern, RegexOptions.IgnoreCase))
                {
                    matches = true;
                    break;
                }
            }
            return FilterType == FilterTypes.IncludeFiles ? !matches : matches;
        }
    }
}

namespace TorbeRo.Client.Options.UploadRules
{
    using TorbeRo.Base.HttpUtil;

    /// <summary>Compress and SetHttpHeaders are the rule-text names of Compression and HttpHeaders.</summary>
    public enum RuleType
    {
        HttpHeaders = 0,
        SetHttpHeaders = HttpHeaders,
        Compression = 1,
        Compress = Compression,
        Encrypt = 2,
    }

    public enum BucketSelection
    {
        AnyStorage = 0,
        ToStorage = 1,
        ExceptStorage = 2,
        AnyDistribution = 3,
        ExceptDistribution = 4,
    }

    /// <summary>Which buckets (or distributions) of the account a rule applies to.</summary>
    [Serializable]
    public class BucketFilter
    {
        public BucketSelection FilterType { get; set; }

        public List<string> Buckets { get; set; } = new List<string>();

        public string BucketsToString()
        {
            return Buckets == null ? string.Empty : string.Join(", ", Buckets);
        }
    }

    [Serializable]
    [XmlInclude(typeof(HttpHeadersRules))]
    [XmlInclude(typeof(CompressionRules))]
    public class BaseRules
    {
        public string AccountID { get; set; }

        public bool Enabled { get; set; } = true;

        public BucketFilter BucketFilter { get; set; } = new BucketFilter();

        public SyncFilter FileFilter { get; set; } = new SyncFilter();
    }

    [Serializable]
    public class HttpHeadersRules : BaseRules
    {
        public HttpHeadersRules()
        {
        }

        public HttpHeadersRules(KeepHeadersType keepHeadersType)
        {
            KeepHeadersType = keepHeadersType;
        }

        public KeepHeadersType KeepHeadersType { get; set; }

        public List<HttpFileHeader> Headers { get; set; } = new List<HttpFileHeader>();
    }

    [Serializable]
    public class CompressionRules : BaseRules
    {
    }

    [Serializable]
    public class RulesCollection : List<BaseRules>
    {
    }
}
