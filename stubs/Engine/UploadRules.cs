// Stands in for the maker's upload rules (TorbeRo.Client.Options.UploadRules): HTTP headers set on uploaded files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace TorbeRo.Base.HttpUtil
{
    public enum KeepHeadersType
    {
        Drop = 0,
        Keep = 1,
    }

    public class HttpFileHeader
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>Headers to send with an upload, by name.</summary>
    public class HttpHeaderCollection : Dictionary<string, HttpFileHeader>
    {
        public HttpHeaderCollection()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        public KeepHeadersType Policy { get; set; }
    }
}

namespace TorbeRo.Client.Options.UploadRules
{
    using TorbeRo.Base.HttpUtil;

    /// <summary>Which files a rule applies to: file-name masks separated by ';' (empty: all).</summary>
    public class FileFilter
    {
        public string Masks { get; set; }

        public bool SkipByFileName(string path)
        {
            if (string.IsNullOrEmpty(this.Masks))
            {
                return false;
            }
            string name = Path.GetFileName(path.Replace('\\', '/').TrimEnd('/').Replace('/', Path.DirectorySeparatorChar));
            foreach (string mask in this.Masks.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string pattern = "^" + Regex.Escape(mask.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$";
                if (Regex.IsMatch(name, pattern, RegexOptions.IgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }
    }

    [XmlInclude(typeof(HttpHeadersRules))]
    public class UploadRule
    {
        public FileFilter FileFilter { get; set; } = new FileFilter();
    }

    public class HttpHeadersRules : UploadRule
    {
        public KeepHeadersType KeepHeadersType { get; set; }

        public List<HttpFileHeader> Headers { get; set; } = new List<HttpFileHeader>();
    }

    public class RulesCollection : List<UploadRule>
    {
    }
}
