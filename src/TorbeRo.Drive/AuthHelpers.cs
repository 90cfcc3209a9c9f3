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
    /// Only a ListingClient yields names; any other client gets an empty array.
    /// </summary>
    public static string[] ApplyServiceUrl(IStorageClient a, string l)
    {
        if (a is ListingClient)
        {
            // A service URL that is already set is kept; the argument only fills an empty one, and
            // only when settings exist.
            if (a.A().SGSettings != null && string.IsNullOrEmpty(a.A().SGSettings.ServiceUrl))
            {
                a.A().SGSettings.ServiceUrl = l;
            }

            return ((ListingClient) a).E();
        }


        return new string[0];
    }

    public static string[] ListContainers(OpenStackSettings a, string l, ICancelable m = null)
    {
        // The cast throws InvalidCastException if these settings build a client other than
        // OpenStackClient.
        var lq = (OpenStackClient)StorageHelpers.CreateClient(a);

        return lq.A(l, m);
    }

    public static void SetSessionValues(string a, string l, bool m, bool n)
    {
        SessionManager.A(a, l, m, n);
    }

    public static bool RevokeGoogleToken(Settings a)
    {
        // With no refresh token nothing is revoked, the settings stay unchanged, and false is
        // returned.
        if (string.IsNullOrEmpty(((IGoogleSettings) a).RefreshToken)) return false;

        IGoogleAuthClient dg = new GoogleAuthClient();

        // The token and e-mail are cleared only after this call returns, so if it throws, the
        // settings keep them.
        dg.EH(((IGoogleSettings) a).RefreshToken, null);

        ((IGoogleSettings) a).RefreshToken = null;
        ((IGoogleSettings) a).ServiceAccountEMail = null;

        return true;
    }

    public static AuthResult RequestAccessToken(string a, string l, string m)
    {
        // An empty third argument is rejected before any auth client is created.
        if (string.IsNullOrEmpty(m)) throw new Status403Exception(MessageTable.AccessDeniedText());
        IGoogleAuthClient dg = new GoogleAuthClient();

        return dg.Ei(a, l, m, null);
    }

    public static void ExecuteOperation(IStorageClient a, ICancelable l = null)
    {
        ((TorbeRo.Client.IOperation) a).gI(l);
    }

    public static void CopyTokenFromEvent(Settings a, EventArgs l)
    {
        // Throws InvalidCastException if the event arguments are not TokenEventArgs.
        var m = (TokenEventArgs) l;
        ((IGoogleSettings) a).RefreshToken = m.A().RefreshToken;
        ((IGoogleSettings) a).ServiceAccountEMail = m.A().EMail;
    }
}
