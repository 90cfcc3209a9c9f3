/*
 * Chooses a storage provider class from the runtime type of the settings and sets it up from an
 * options object that may be encryption options, key options or neither. S3-style settings get a
 * server-side encryption mode and a key string, Google settings get a key string, and Azure
 * settings get a provider with no setup. Any failure is logged with the settings name and
 * rethrown.
 */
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
    public static StorageProvider CreateProvider(Settings settings, object options)
    {
        // Stays null when the settings match none of the checks, including when settings is null,
        // so callers must handle a null result.
        StorageProvider provider = null;

        // The as casts turn the wrong type into null, so at most one of these two variables is
        // non-null.
        var encryptionOptions = options as EncryptionOptions;
        var keyOptions = options as KeyOptions;

        try
        {
            // These checks are separate ifs, not else-ifs, so if a settings type passed more than
            // one, the provider from the later check would replace the earlier one.
            if (settings is S3SettingsBase || settings is WalrusSettings || settings is DunkelSettings || settings is ScalitySettings)
            {
                var s3Provider = new S3Provider();
                var sseOptions = new ServerSideEncryptionOptions();
                // Aes256 is chosen only when encryptionOptions is non-null and its B() returns
                // true; otherwise None.
                sseOptions.A(encryptionOptions != null && encryptionOptions.B() ? ServerSideEncryption.Aes256 : ServerSideEncryption.None);
                ((S3ClientBase) s3Provider).A(sseOptions);
                // Without key options an empty string is passed, not null.
                s3Provider.A(keyOptions == null ? string.Empty : keyOptions.A());

                provider = s3Provider;
            }

            if (settings is AzureSettings)
            {
                var azureProvider = new AzureProvider();

                provider = azureProvider;
            }

            if (settings is GoogleSettings)
            {
                var googleProvider = new GoogleStorageProvider();
                googleProvider.A(keyOptions == null ? string.Empty : keyOptions.A());

                provider = googleProvider;
            }
        }
        catch (Exception e)
        {
            // Reached only when settings is non-null, because a null settings object fails every
            // type check and leaves nothing in the try block that can throw.
            AppLog.Error6(MessageTable.LogPrefix() + settings.Name, e);
            // A bare throw keeps the original stack trace.
            throw;
        }

        return provider;
    }
}
