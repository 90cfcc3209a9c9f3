/*
 * Static helpers that connect stored settings to storage and auth clients: they fill in a missing
 * service URL on a listing client, list OpenStack containers for a region, pass session
 * credentials on, and request, revoke or copy Google tokens held in settings. Each method casts
 * its arguments directly, so an argument of the wrong type raises InvalidCastException.
 */
using System;
using TorbeRo.Base;
using TorbeRo.Base.Exceptions;
using TorbeRo.Base.StreamImpl;
using TorbeRo.Base.Tools;
using TorbeRo.Client;
using TorbeRo.Client.Options;
using TorbeRo.OpenStackClient.OpenStack;
using Messages;

public class AuthHelpers
{
    /// <summary>
    /// Any other client kind yields an empty array. For a ListingClient, ServiceUrl is written only
    /// when the settings object exists and its URL is null or empty, so a URL that is already set
    /// is kept.
    /// </summary>
    public static string[] ApplyServiceUrl(IStorageClient client, string serviceUrl)
    {
        if (client is ListingClient)
        {
            if (client.A().SGSettings != null && string.IsNullOrEmpty(client.A().SGSettings.ServiceUrl))
            {
                client.A().SGSettings.ServiceUrl = serviceUrl;
            }

            return ((ListingClient) client).E();
        }


        return new string[0];
    }

    public static string[] ListContainers(OpenStackSettings settings, string region, ICancelable cancel = null)
    {
        // The direct cast throws unless these settings produce an OpenStackClient.
        var client = (OpenStackClient)StorageHelpers.CreateClient(settings);

        return client.A(region, cancel);
    }

    public static void SetSessionValues(string userName, string password, bool remember, bool useWindowsAuthentication)
    {
        SessionManager.A(userName, password, remember, useWindowsAuthentication);
    }

    /// <summary>
    /// Returns false without contacting the auth client when there is no refresh token. If EH
    /// throws, the token and e-mail stay in settings, because they are cleared only after it
    /// returns.
    /// </summary>
    public static bool RevokeGoogleToken(Settings settings)
    {
        if (string.IsNullOrEmpty(((IGoogleSettings) settings).RefreshToken)) return false;

        IGoogleAuthClient authClient = new GoogleAuthClient();

        authClient.EH(((IGoogleSettings) settings).RefreshToken, null);

        ((IGoogleSettings) settings).RefreshToken = null;
        ((IGoogleSettings) settings).ServiceAccountEMail = null;

        return true;
    }

    public static AuthResult RequestAccessToken(string clientId, string clientSecret, string code)
    {
        // A null or empty code fails with Status403Exception before any client is created.
        if (string.IsNullOrEmpty(code)) throw new Status403Exception(MessageTable.AccessDeniedText());
        IGoogleAuthClient authClient = new GoogleAuthClient();

        return authClient.Ei(clientId, clientSecret, code, null);
    }

    public static void ExecuteOperation(IStorageClient client, ICancelable cancel = null)
    {
        ((TorbeRo.Client.IOperation) client).gI(cancel);
    }

    public static void CopyTokenFromEvent(Settings settings, EventArgs args)
    {
        // The refresh token and the e-mail are both overwritten, even with null values.
        var tokenArgs = (TokenEventArgs) args;
        ((IGoogleSettings) settings).RefreshToken = tokenArgs.A().RefreshToken;
        ((IGoogleSettings) settings).ServiceAccountEMail = tokenArgs.A().EMail;
    }
}
