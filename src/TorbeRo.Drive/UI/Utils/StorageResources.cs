/*
 * Describes one kind of cloud storage for the UI: its cloud type, display name, settings and
 * settings-control types, icons, account-import and command-settings delegates, and bucket-related
 * wording. SpecificStorageText holds that wording, filled with default resource strings that a
 * storage kind can override one by one.
 */
using System;
using System.Drawing;

namespace TorbeRo.Drive.UI.Utils
{
    [System.Reflection.Obfuscation]
    public class StorageResources
    {
        private TorbeRo.Base.CloudType m_cloudType;
        private string m_displayName;

        private Type m_settingsControlType;

        private Type m_settingsType;

        private Bitmap m_panelImage16;
        private Bitmap m_image16;

        private Bitmap m_image32;
        private Bitmap m_imageAdd32;
        public TorbeRo.Base.CloudType CloudType
        {
            get { return m_cloudType; }
            set { m_cloudType = value; }
        }

        public Type SettingsType
        {
            get { return m_settingsType; }
            set { m_settingsType = value; }
        }

        public Type SettingsControlType
        {
            get { return m_settingsControlType; }
            set { m_settingsControlType = value; }
        }

        public string DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; }
        }

        public Bitmap Image16
        {
            get { return m_image16; }
            set { m_image16 = value; }
        }

        public Bitmap Image32
        {
            get { return m_image32; }
            set { m_image32 = value; }
        }

        public Bitmap ImageAdd32
        {
            get { return m_imageAdd32; }
            set { m_imageAdd32 = value; }
        }

        public ImportSettingsDelegate ImportAccountSettings;
        public SetCmdSettingsDelegate SetCmdAccountSettings;

        private SpecificStorageText m_specificText;

        public SpecificStorageText UiSpecificText
        {
            // Created lazily with default texts on first read; assigning null makes the next read
            // create fresh defaults.
            get { return m_specificText ?? (m_specificText = new SpecificStorageText()); }
            set { m_specificText = value; }
        }
    }

    [System.Reflection.Obfuscation]
    public class SpecificStorageText
    {
        /// <summary>
        /// Every text starts from a resource default, so a storage kind only needs to set the
        /// entries whose wording differs.
        /// </summary>
        public SpecificStorageText()
        {
            NewBucketText = Properties.Resources.strNewBucket;
            SelectBucketsText = Properties.Resources.strSelectBuckets;
            SelectBucketsDescription = Properties.Resources.strSelectBucketsDescription;
            AnyBucketText = Properties.Resources.strUploadToANYBucket;
            SpecificBucketText = Properties.Resources.strSpecificBucketText;
            ExceptBucketText = Properties.Resources.strUploadToBucketEXCEPTThese;
            RuleAnyBucketText = Properties.Resources.strRuleAnyBucket;
            RuleIncludeBucketText = Properties.Resources.strRuleIncludeBucket;
            RuleExcludeBucketText = Properties.Resources.strRuleExcludeBucket;
        }

        public string NewBucketText { get; set; }

        public string SelectBucketsText { get; set; }

        public string SelectBucketsDescription { get; set; }
        public string AnyBucketText { get; set; }

        public string SpecificBucketText { get; set; }

        public string ExceptBucketText { get; set; }

        public string RuleAnyBucketText { get; set; }

        public string RuleIncludeBucketText { get; set; }

        public string RuleExcludeBucketText { get; set; }
    }
}
