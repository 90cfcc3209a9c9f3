using System;
using TorbeRo.AzureClient.Azure;
using TorbeRo.AzureClient.Options;
using TorbeRo.Base;
using TorbeRo.Base.Providers.Azure.Model;
using TorbeRo.Client;
using TorbeRo.Client.Options;
using TorbeRo.GoogleClient.Generic;
using TorbeRo.GoogleClient.Google;
using TorbeRo.OpenStackClient.OpenStack;
using TorbeRo.S3Client;
using TorbeRo.S3Client.S3;
using Messages;

public class ProviderFactory
{
    /// <summary>
    /// The second argument may be EncryptionOptions, KeyOptions or neither. The option it is not
    /// stays null. Returns null when the settings match no provider family.
    /// </summary>
    public static StorageProvider CreateProvider(Settings a, object l)
    {
        StorageProvider b = null;

        var k = l as EncryptionOptions;
        var c = l as KeyOptions;

        try
        {
            if (a is S3SettingsBase || a is WalrusSettings || a is DunkelSettings || a is ScalitySettings)
            {
                var cl = new S3Provider();
                var q = new ServerSideEncryptionOptions();
                // AES-256 server-side encryption is used only when encryption options are given
                // and B() is true.
                q.A(k != null && k.B() ? ServerSideEncryption.Aes256 : ServerSideEncryption.None);
                ((S3ClientBase) cl).A(q);
                // Missing key options pass an empty string, not null.
                cl.A(c == null ? string.Empty : c.A());

                b = cl;
            }

            if (a is AzureSettings)
            {
                // The Azure provider receives neither encryption nor key options.
                var cj = new AzureProvider();

                b = cj;
            }

            if (a is GoogleSettings)
            {
                var ci = new GoogleStorageProvider();
                ci.A(c == null ? string.Empty : c.A());

                b = ci;
            }
        }
        catch (Exception e)
        {
            // Logs with the settings name, then rethrows with the original stack trace.
            AppLog.Error6(MessageTable.LogPrefix() + a.Name, e);
            throw;
        }

        return b;
    }
}
