// Stand-in for the maker's provider-specific account settings (TorbeRo.Client.Options).
using System;
using TorbeRo.Base;

namespace TorbeRo.Client.Options
{
    [Serializable]
    public partial class ScalitySettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Scality; } }
    }

    [Serializable]
    public partial class TiscaliSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.TSCloud; } }
    }

    [Serializable]
    public partial class DunkelSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Dunkel; } }
    }

    [Serializable]
    public partial class SeewebSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Seeweb; } }
    }

    [Serializable]
    public partial class ConnectriaSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Connectria; } }
    }

    [Serializable]
    public partial class HostEuropeSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.HostEurope; } }
    }

    [Serializable]
    public partial class GreenQloudSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.GreenQloud; } }
    }

    [Serializable]
    public partial class EasyStorageSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.EasyStorage; } }
    }

    [Serializable]
    public partial class DreamObjectsSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.DreamObjects; } }
    }

    [Serializable]
    public partial class ArubaSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.ArubaCloud; } }
    }

    [Serializable]
    public partial class IDCFrontierSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.IDCFrontier; } }
    }

    [Serializable]
    public partial class S3CompatibleSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.S3Compatible; } }
    }

    [Serializable]
    public partial class WalrusSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Walrus; } }
    }

    [Serializable]
    public partial class CloudianSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Cloudian; } }
    }

    [Serializable]
    public partial class ConstantSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Constant; } }
    }

    [Serializable]
    public partial class ThinkOnSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.ThinkOn; } }
    }

    [Serializable]
    public partial class HitachiSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Hitachi; } }
    }

    [Serializable]
    public partial class CaringoSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Caringo; } }
    }

    [Serializable]
    public partial class DinCloudSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.DinCloud; } }
    }

    [Serializable]
    public partial class ExoscaleSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Exoscale; } }
    }

    [Serializable]
    public partial class NiftyCloudSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.NiftyCloud; } }
    }

    [Serializable]
    public partial class NumergySettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Numergy; } }
    }

    [Serializable]
    public partial class DDNSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.DDN; } }
    }

    [Serializable]
    public partial class QNAPSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.QNAP; } }
    }

    [Serializable]
    public partial class NetAppSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.NetApp; } }
    }

    [Serializable]
    public partial class MandicSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Mandic; } }
    }

    [Serializable]
    public partial class VerizonSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Verizon; } }
    }

    [Serializable]
    public partial class VMwareVCloudAirSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.VMwareVCloudAirS3; } }
    }

    [Serializable]
    public partial class ZettagridSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.Zettagrid; } }
    }

    [Serializable]
    public partial class CenturyLinkSettings : S3SettingsBase
    {
        public override CloudType CloudType { get { return CloudType.CenturyLink; } }
    }

    [Serializable]
    public partial class ClodoSettings : OpenStackSettings
    {
        public override CloudType CloudType { get { return CloudType.Clodo; } }
    }

    [Serializable]
    public partial class HPCloudSettings : OpenStackSettings
    {
        public override CloudType CloudType { get { return CloudType.HPCloud; } }
    }

    [Serializable]
    public partial class HPHelionSettings : OpenStackSettings
    {
        public override CloudType CloudType { get { return CloudType.HPHelion; } }
    }

    [Serializable]
    public partial class SoftLayerSettings : OpenStackSettings
    {
        public override CloudType CloudType { get { return CloudType.SoftLayer; } }
    }

    [Serializable]
    public partial class CloudWattSettings : OpenStackSettings
    {
        public override CloudType CloudType { get { return CloudType.CloudWatt; } }
    }

    [Serializable]
    public partial class AuroSettings : OpenStackSettings
    {
        public override CloudType CloudType { get { return CloudType.Auro; } }
    }

    [Serializable]
    public partial class CloudASettings : OpenStackSettings
    {
        public override CloudType CloudType { get { return CloudType.CloudA; } }
    }
}
