// Stand-in for Xamarin.Essentials WebAuthenticator and AppleSignInAuthenticator: a plain sign-in stand-in that opens the page and signs nobody in.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class WebAuthenticatorResult
    {
        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public string AccessToken => Properties.TryGetValue("access_token", out var v) ? v : null;
        public string RefreshToken => Properties.TryGetValue("refresh_token", out var v) ? v : null;
        public string IdToken => Properties.TryGetValue("id_token", out var v) ? v : null;
    }

    /// <summary>Sign-in services are not rebuilt: the sign-in page is recorded as opened and no account ever signs in.</summary>
    public static class WebAuthenticator
    {
        public static Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            DeviceActions.Record("sign in at " + url.AbsoluteUri);
            return new TaskCompletionSource<WebAuthenticatorResult>().Task;
        }
    }

    public static class AppleSignInAuthenticator
    {
        public class Options
        {
            public bool IncludeEmailScope { get; set; }
            public bool IncludeFullNameScope { get; set; }
        }

        /// <summary>The native Apple dialog exists only on iOS.</summary>
        public static Task<WebAuthenticatorResult> AuthenticateAsync(Options options) =>
            throw new FeatureNotSupportedException("Apple sign-in is only available on iOS 13 and later.");
    }
}
