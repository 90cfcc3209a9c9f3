namespace TorbeRo.Drive.UI.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorbeRo.Drive.UI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static global::System.Drawing.Bitmap accounts
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("accounts", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap amazon16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("amazon16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap amazon32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("amazon32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap amazon_china_16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("amazon_china_16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap amazon_china_32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("amazon_china_32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap ArubaCloud16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ArubaCloud16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap ArubaCloud32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ArubaCloud32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap auro16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("auro16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap auro32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("auro32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap azure16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("azure16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap azure32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("azure32", resourceCulture);
            }
        }

        internal static string AzureAccountTypeAzureInChina
        {
            get
            {
                return ResourceManager.GetString("AzureAccountTypeAzureInChina", resourceCulture);
            }
        }

        internal static string AzureAccountTypeAzureInGermany
        {
            get
            {
                return ResourceManager.GetString("AzureAccountTypeAzureInGermany", resourceCulture);
            }
        }

        internal static string AzureAccountTypeDefault
        {
            get
            {
                return ResourceManager.GetString("AzureAccountTypeDefault", resourceCulture);
            }
        }

        internal static string AzureAccountTypeDevelopmentStorage
        {
            get
            {
                return ResourceManager.GetString("AzureAccountTypeDevelopmentStorage", resourceCulture);
            }
        }

        internal static string AzureAccountTypeGovernment
        {
            get
            {
                return ResourceManager.GetString("AzureAccountTypeGovernment", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap caringo32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("caringo32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap caringo_16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("caringo_16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap centurylink16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("centurylink16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap centurylink32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("centurylink32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap checkingForUpdate
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("checkingForUpdate", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap clodo16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("clodo16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap clodo32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("clodo32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap cloud_a_16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("cloud_a_16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap cloud_a_32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("cloud_a_32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap cloudian16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("cloudian16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap cloudian32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("cloudian32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap cloudwatt_16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("cloudwatt_16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap cloudwatt_32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("cloudwatt_32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap connectria16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("connectria16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap connectria32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("connectria32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap constant16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("constant16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap constant32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("constant32", resourceCulture);
            }
        }

        internal static string CountersFormTitle
        {
            get
            {
                return ResourceManager.GetString("CountersFormTitle", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap DDN_16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("DDN_16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap DDN_32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("DDN_32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap din16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("din16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap din32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("din32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap dreamhost16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("dreamhost16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap dreamhost32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("dreamhost32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap dunkel16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("dunkel16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap dunkel32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("dunkel32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap easyStorage16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("easyStorage16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap easyStorage32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("easyStorage32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap error16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap error32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("error32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap exoscale_16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("exoscale_16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap exoscale_32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("exoscale_32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap ftp16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ftp16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap ftp32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ftp32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap google_16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("google_16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap google_32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("google_32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap greenQloud16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("greenQloud16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap greenQloud32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("greenQloud32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap hitachi16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("hitachi16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap hitachi32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("hitachi32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap hostEurope16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("hostEurope16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap hostEurope32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("hostEurope32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap hpcloud16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("hpcloud16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap hpcloud32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("hpcloud32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap idc_frontier_16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("idc_frontier_16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap idc_frontier_32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("idc_frontier_32", resourceCulture);
            }
        }

        internal static string linkOracleCloudInfo
        {
            get
            {
                return ResourceManager.GetString("linkOracleCloudInfo", resourceCulture);
            }
        }

        internal static string MainIcon_key_for_ImageList
        {
            get
            {
                return ResourceManager.GetString("MainIcon_key_for_ImageList", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap mandic16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("mandic16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap mandic32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("mandic32", resourceCulture);
            }
        }

        internal static string msgRestartService
        {
            get
            {
                return ResourceManager.GetString("msgRestartService", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap netapp16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("netapp16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap netapp32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("netapp32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap nifty16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("nifty16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap nifty32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("nifty32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap numergy16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("numergy16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap numergy32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("numergy32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap options32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("options32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap oracle_16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("oracle_16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap oracle_32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("oracle_32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap pin
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("pin", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap qnap_16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("qnap_16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap qnap_32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("qnap_32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap rack16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("rack16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap rack32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("rack32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap s3compatible16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("s3compatible16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap s3compatible32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("s3compatible32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap scality16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("scality16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap scality32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("scality32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap seeweb16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("seeweb16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap seeweb32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("seeweb32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap selectCloud
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("selectCloud", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap sftp16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("sftp16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap sftp32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("sftp32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap SoftLayer16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SoftLayer16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap SoftLayer32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("SoftLayer32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap stack16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("stack16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap stack32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("stack32", resourceCulture);
            }
        }

        internal static string strAbout
        {
            get
            {
                return ResourceManager.GetString("strAbout", resourceCulture);
            }
        }

        internal static string strAddHeader
        {
            get
            {
                return ResourceManager.GetString("strAddHeader", resourceCulture);
            }
        }

        internal static string strADGatewayAccountName
        {
            get
            {
                return ResourceManager.GetString("strADGatewayAccountName", resourceCulture);
            }
        }

        internal static string strAllUsers
        {
            get
            {
                return ResourceManager.GetString("strAllUsers", resourceCulture);
            }
        }

        internal static string strBucket
        {
            get
            {
                return ResourceManager.GetString("strBucket", resourceCulture);
            }
        }

        internal static string strBucketNotFound
        {
            get
            {
                return ResourceManager.GetString("strBucketNotFound", resourceCulture);
            }
        }

        internal static string strBuild
        {
            get
            {
                return ResourceManager.GetString("strBuild", resourceCulture);
            }
        }

        internal static string strCancel
        {
            get
            {
                return ResourceManager.GetString("strCancel", resourceCulture);
            }
        }

        internal static string strCheckingForUpdate
        {
            get
            {
                return ResourceManager.GetString("strCheckingForUpdate", resourceCulture);
            }
        }

        internal static string strCheckLicenseError
        {
            get
            {
                return ResourceManager.GetString("strCheckLicenseError", resourceCulture);
            }
        }

        internal static string strClose
        {
            get
            {
                return ResourceManager.GetString("strClose", resourceCulture);
            }
        }

        internal static string strConfigFileFilter
        {
            get
            {
                return ResourceManager.GetString("strConfigFileFilter", resourceCulture);
            }
        }

        internal static string strContinuePending
        {
            get
            {
                return ResourceManager.GetString("strContinuePending", resourceCulture);
            }
        }

        internal static string strDebugLevel
        {
            get
            {
                return ResourceManager.GetString("strDebugLevel", resourceCulture);
            }
        }

        internal static string strDefaultVolumeLabel
        {
            get
            {
                return ResourceManager.GetString("strDefaultVolumeLabel", resourceCulture);
            }
        }

        internal static string strDeleteHeaderConfirmation
        {
            get
            {
                return ResourceManager.GetString("strDeleteHeaderConfirmation", resourceCulture);
            }
        }

        internal static string strDeleteRules
        {
            get
            {
                return ResourceManager.GetString("strDeleteRules", resourceCulture);
            }
        }

        internal static string strDriverStatus
        {
            get
            {
                return ResourceManager.GetString("strDriverStatus", resourceCulture);
            }
        }

        internal static string strDriverVersion
        {
            get
            {
                return ResourceManager.GetString("strDriverVersion", resourceCulture);
            }
        }

        internal static string strEditHeader
        {
            get
            {
                return ResourceManager.GetString("strEditHeader", resourceCulture);
            }
        }

        internal static string strEditRule
        {
            get
            {
                return ResourceManager.GetString("strEditRule", resourceCulture);
            }
        }

        internal static string strEmailIsNotSpecified
        {
            get
            {
                return ResourceManager.GetString("strEmailIsNotSpecified", resourceCulture);
            }
        }

        internal static string strEndpointIsNotSpecified
        {
            get
            {
                return ResourceManager.GetString("strEndpointIsNotSpecified", resourceCulture);
            }
        }

        internal static string strError_FailedGetBucketFromDrive
        {
            get
            {
                return ResourceManager.GetString("strError_FailedGetBucketFromDrive", resourceCulture);
            }
        }

        internal static string strExample
        {
            get
            {
                return ResourceManager.GetString("strExample", resourceCulture);
            }
        }

        internal static string strGoogleAuthTypeAccessSecretKey
        {
            get
            {
                return ResourceManager.GetString("strGoogleAuthTypeAccessSecretKey", resourceCulture);
            }
        }

        internal static string strGoogleAuthTypeInstalledApplication
        {
            get
            {
                return ResourceManager.GetString("strGoogleAuthTypeInstalledApplication", resourceCulture);
            }
        }

        internal static string strGoogleAuthTypeServiceAccount
        {
            get
            {
                return ResourceManager.GetString("strGoogleAuthTypeServiceAccount", resourceCulture);
            }
        }

        internal static string strHeaderAlreadyExist
        {
            get
            {
                return ResourceManager.GetString("strHeaderAlreadyExist", resourceCulture);
            }
        }

        internal static string strHighLevel
        {
            get
            {
                return ResourceManager.GetString("strHighLevel", resourceCulture);
            }
        }

        internal static string strInstallDriverButton
        {
            get
            {
                return ResourceManager.GetString("strInstallDriverButton", resourceCulture);
            }
        }

        internal static string strInstallVirtualDiskDriver
        {
            get
            {
                return ResourceManager.GetString("strInstallVirtualDiskDriver", resourceCulture);
            }
        }

        internal static string strIsNotLicensed
        {
            get
            {
                return ResourceManager.GetString("strIsNotLicensed", resourceCulture);
            }
        }

        internal static string strLabelTrialExpiresOn
        {
            get
            {
                return ResourceManager.GetString("strLabelTrialExpiresOn", resourceCulture);
            }
        }

        internal static string strListBucketsAccessDenied
        {
            get
            {
                return ResourceManager.GetString("strListBucketsAccessDenied", resourceCulture);
            }
        }

        internal static string strLogFileIsNotSpecified
        {
            get
            {
                return ResourceManager.GetString("strLogFileIsNotSpecified", resourceCulture);
            }
        }

        internal static string strLowLevel
        {
            get
            {
                return ResourceManager.GetString("strLowLevel", resourceCulture);
            }
        }

        internal static string strMaskCannotBeEmpty
        {
            get
            {
                return ResourceManager.GetString("strMaskCannotBeEmpty", resourceCulture);
            }
        }

        internal static string strMaskIsAlreadyExist
        {
            get
            {
                return ResourceManager.GetString("strMaskIsAlreadyExist", resourceCulture);
            }
        }

        internal static string strMount
        {
            get
            {
                return ResourceManager.GetString("strMount", resourceCulture);
            }
        }

        internal static string strMounted
        {
            get
            {
                return ResourceManager.GetString("strMounted", resourceCulture);
            }
        }

        internal static string strMounting
        {
            get
            {
                return ResourceManager.GetString("strMounting", resourceCulture);
            }
        }

        internal static string strNA
        {
            get
            {
                return ResourceManager.GetString("strNA", resourceCulture);
            }
        }

        internal static string strNewBucket
        {
            get
            {
                return ResourceManager.GetString("strNewBucket", resourceCulture);
            }
        }

        internal static string strNewContainer
        {
            get
            {
                return ResourceManager.GetString("strNewContainer", resourceCulture);
            }
        }

        internal static string strNewVersionDownload
        {
            get
            {
                return ResourceManager.GetString("strNewVersionDownload", resourceCulture);
            }
        }

        internal static string strNoLog
        {
            get
            {
                return ResourceManager.GetString("strNoLog", resourceCulture);
            }
        }

        internal static string strNoNewVersions
        {
            get
            {
                return ResourceManager.GetString("strNoNewVersions", resourceCulture);
            }
        }

        internal static string strNotInstalled
        {
            get
            {
                return ResourceManager.GetString("strNotInstalled", resourceCulture);
            }
        }

        internal static string strNotMounted
        {
            get
            {
                return ResourceManager.GetString("strNotMounted", resourceCulture);
            }
        }

        internal static string strOperationDelete
        {
            get
            {
                return ResourceManager.GetString("strOperationDelete", resourceCulture);
            }
        }

        internal static string strOperationDownload
        {
            get
            {
                return ResourceManager.GetString("strOperationDownload", resourceCulture);
            }
        }

        internal static string strOperationGetInfo
        {
            get
            {
                return ResourceManager.GetString("strOperationGetInfo", resourceCulture);
            }
        }

        internal static string strOperationList
        {
            get
            {
                return ResourceManager.GetString("strOperationList", resourceCulture);
            }
        }

        internal static string strOperationMove
        {
            get
            {
                return ResourceManager.GetString("strOperationMove", resourceCulture);
            }
        }

        internal static string strOperationUpload
        {
            get
            {
                return ResourceManager.GetString("strOperationUpload", resourceCulture);
            }
        }

        internal static string strPasswordCannotBeEmpty
        {
            get
            {
                return ResourceManager.GetString("strPasswordCannotBeEmpty", resourceCulture);
            }
        }

        internal static string strPasswordsNotMatch
        {
            get
            {
                return ResourceManager.GetString("strPasswordsNotMatch", resourceCulture);
            }
        }

        internal static string strPaused
        {
            get
            {
                return ResourceManager.GetString("strPaused", resourceCulture);
            }
        }

        internal static string strPausePending
        {
            get
            {
                return ResourceManager.GetString("strPausePending", resourceCulture);
            }
        }

        internal static string strRemount
        {
            get
            {
                return ResourceManager.GetString("strRemount", resourceCulture);
            }
        }

        internal static string strRemoveMappedDrive
        {
            get
            {
                return ResourceManager.GetString("strRemoveMappedDrive", resourceCulture);
            }
        }

        internal static string strRemoveStorageAccount
        {
            get
            {
                return ResourceManager.GetString("strRemoveStorageAccount", resourceCulture);
            }
        }

        internal static string strRemoveStorageAccountWarning
        {
            get
            {
                return ResourceManager.GetString("strRemoveStorageAccountWarning", resourceCulture);
            }
        }

        internal static string strRequestToMountDrive
        {
            get
            {
                return ResourceManager.GetString("strRequestToMountDrive", resourceCulture);
            }
        }

        internal static string strRetrievingData
        {
            get
            {
                return ResourceManager.GetString("strRetrievingData", resourceCulture);
            }
        }

        internal static string strRuleAllFiles
        {
            get
            {
                return ResourceManager.GetString("strRuleAllFiles", resourceCulture);
            }
        }

        internal static string strRuleAnyBucket
        {
            get
            {
                return ResourceManager.GetString("strRuleAnyBucket", resourceCulture);
            }
        }

        internal static string strRuleAnyCloudFront
        {
            get
            {
                return ResourceManager.GetString("strRuleAnyCloudFront", resourceCulture);
            }
        }

        internal static string strRuleAnyContainer
        {
            get
            {
                return ResourceManager.GetString("strRuleAnyContainer", resourceCulture);
            }
        }

        internal static string strRuleCompress
        {
            get
            {
                return ResourceManager.GetString("strRuleCompress", resourceCulture);
            }
        }

        internal static string strRuleEncrypt
        {
            get
            {
                return ResourceManager.GetString("strRuleEncrypt", resourceCulture);
            }
        }

        internal static string strRuleExceptCloudFront
        {
            get
            {
                return ResourceManager.GetString("strRuleExceptCloudFront", resourceCulture);
            }
        }

        internal static string strRuleExcludeBucket
        {
            get
            {
                return ResourceManager.GetString("strRuleExcludeBucket", resourceCulture);
            }
        }

        internal static string strRuleExcludeContainer
        {
            get
            {
                return ResourceManager.GetString("strRuleExcludeContainer", resourceCulture);
            }
        }

        internal static string strRuleFilesExceptTypes
        {
            get
            {
                return ResourceManager.GetString("strRuleFilesExceptTypes", resourceCulture);
            }
        }

        internal static string strRuleFilesOfTypes
        {
            get
            {
                return ResourceManager.GetString("strRuleFilesOfTypes", resourceCulture);
            }
        }

        internal static string strRuleHttpHeaders
        {
            get
            {
                return ResourceManager.GetString("strRuleHttpHeaders", resourceCulture);
            }
        }

        internal static string strRuleIncludeBucket
        {
            get
            {
                return ResourceManager.GetString("strRuleIncludeBucket", resourceCulture);
            }
        }

        internal static string strRuleIncludeContainer
        {
            get
            {
                return ResourceManager.GetString("strRuleIncludeContainer", resourceCulture);
            }
        }

        internal static string strRunning
        {
            get
            {
                return ResourceManager.GetString("strRunning", resourceCulture);
            }
        }

        internal static string strSelectBuckets
        {
            get
            {
                return ResourceManager.GetString("strSelectBuckets", resourceCulture);
            }
        }

        internal static string strSelectBucketsDescription
        {
            get
            {
                return ResourceManager.GetString("strSelectBucketsDescription", resourceCulture);
            }
        }

        internal static string strSelectContainers
        {
            get
            {
                return ResourceManager.GetString("strSelectContainers", resourceCulture);
            }
        }

        internal static string strSelectContainersDescription
        {
            get
            {
                return ResourceManager.GetString("strSelectContainersDescription", resourceCulture);
            }
        }

        internal static string strSetHttpHeaders
        {
            get
            {
                return ResourceManager.GetString("strSetHttpHeaders", resourceCulture);
            }
        }

        internal static string strSpecificBucketText
        {
            get
            {
                return ResourceManager.GetString("strSpecificBucketText", resourceCulture);
            }
        }

        internal static string strSpecifyAtListOneHeader
        {
            get
            {
                return ResourceManager.GetString("strSpecifyAtListOneHeader", resourceCulture);
            }
        }

        internal static string strStartPending
        {
            get
            {
                return ResourceManager.GetString("strStartPending", resourceCulture);
            }
        }

        internal static string strStayOnTop
        {
            get
            {
                return ResourceManager.GetString("strStayOnTop", resourceCulture);
            }
        }

        internal static string strStopped
        {
            get
            {
                return ResourceManager.GetString("strStopped", resourceCulture);
            }
        }

        internal static string strStopPending
        {
            get
            {
                return ResourceManager.GetString("strStopPending", resourceCulture);
            }
        }

        internal static string strStorageAccountsRequiresUpdating
        {
            get
            {
                return ResourceManager.GetString("strStorageAccountsRequiresUpdating", resourceCulture);
            }
        }

        internal static string strUKbased
        {
            get
            {
                return ResourceManager.GetString("strUKbased", resourceCulture);
            }
        }

        internal static string strUninstallDiskDriver
        {
            get
            {
                return ResourceManager.GetString("strUninstallDiskDriver", resourceCulture);
            }
        }

        internal static string strUninstallDriverButton
        {
            get
            {
                return ResourceManager.GetString("strUninstallDriverButton", resourceCulture);
            }
        }

        internal static string strUninstallDriverWarning
        {
            get
            {
                return ResourceManager.GetString("strUninstallDriverWarning", resourceCulture);
            }
        }

        internal static string strUnknown
        {
            get
            {
                return ResourceManager.GetString("strUnknown", resourceCulture);
            }
        }

        internal static string strUnmountAndRemoveDrive
        {
            get
            {
                return ResourceManager.GetString("strUnmountAndRemoveDrive", resourceCulture);
            }
        }

        internal static string strUnmounting
        {
            get
            {
                return ResourceManager.GetString("strUnmounting", resourceCulture);
            }
        }

        internal static string strUploadToANYBucket
        {
            get
            {
                return ResourceManager.GetString("strUploadToANYBucket", resourceCulture);
            }
        }

        internal static string strUploadToANYContainer
        {
            get
            {
                return ResourceManager.GetString("strUploadToANYContainer", resourceCulture);
            }
        }

        internal static string strUploadToBucketEXCEPTThese
        {
            get
            {
                return ResourceManager.GetString("strUploadToBucketEXCEPTThese", resourceCulture);
            }
        }

        internal static string strUploadToContainersEXCEPTThese
        {
            get
            {
                return ResourceManager.GetString("strUploadToContainersEXCEPTThese", resourceCulture);
            }
        }

        internal static string strUploadToTheseContainers
        {
            get
            {
                return ResourceManager.GetString("strUploadToTheseContainers", resourceCulture);
            }
        }

        internal static string strUSbased
        {
            get
            {
                return ResourceManager.GetString("strUSbased", resourceCulture);
            }
        }

        internal static string strVault
        {
            get
            {
                return ResourceManager.GetString("strVault", resourceCulture);
            }
        }

        internal static string strWhenUptoadTo
        {
            get
            {
                return ResourceManager.GetString("strWhenUptoadTo", resourceCulture);
            }
        }

        internal static string strYouHaveToInstallDriver
        {
            get
            {
                return ResourceManager.GetString("strYouHaveToInstallDriver", resourceCulture);
            }
        }

        internal static string strYouHaveToRestartComputer
        {
            get
            {
                return ResourceManager.GetString("strYouHaveToRestartComputer", resourceCulture);
            }
        }

        internal static string strYouHaveToRestartComputerToUninstallDriver
        {
            get
            {
                return ResourceManager.GetString("strYouHaveToRestartComputerToUninstallDriver", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap think_on16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("think_on16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap think_on32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("think_on32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap tiscali16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("tiscali16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap tiscali32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("tiscali32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap tooltipQuestion
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("tooltipQuestion", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap user16x16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("user16x16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap user_group16x16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("user_group16x16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap verizon16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("verizon16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap verizon32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("verizon32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap vmWare16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("vmWare16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap walrus16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("walrus16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap walrus32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("walrus32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap warning32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("warning32", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap zettagrid16
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("zettagrid16", resourceCulture);
            }
        }

        internal static global::System.Drawing.Bitmap zettagrid32
        {
            get
            {
                return (global::System.Drawing.Bitmap)ResourceManager.GetObject("zettagrid32", resourceCulture);
            }
        }
    }
}
