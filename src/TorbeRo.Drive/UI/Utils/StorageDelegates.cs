using System.Xml;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Utils
{
    /// <summary>Reads one account of another program's settings file.</summary>
    public delegate Settings ImportSettingsDelegate(XmlNode xmlNode, string masterPassword);

    /// <summary>Applies the console tool's account switches; null leaves a value as it is.</summary>
    public delegate void SetCmdSettingsDelegate(Settings accountSettings, string accessKey, string secretKey, string servicePoint, string authService, string rackspaceAccountType, bool? useSSL, bool? useAwsIamRole);
}
