// Stand-in for Xamarin.Essentials WebAuthenticator and AppleSignInAuthenticator: the sign-in page is opened in the browser and its callback URL is awaited.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class WebAuthenticatorResult
    {
        public WebAuthenticatorResult(Uri callbackUrl)
        {
            foreach (var part in (callbackUrl.Query.TrimStart('?') + "&" + callbackUrl.Fragment.TrimStart('#')).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = part.Split('=', 2);
                Properties[Uri.UnescapeDataString(pair[0])] = pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : "";
            }
        }

        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public string AccessToken => Properties.TryGetValue("access_token", out var v) ? v : null;
        public string RefreshToken => Properties.TryGetValue("refresh_token", out var v) ? v : null;
        public string IdToken => Properties.TryGetValue("id_token", out var v) ? v : null;
    }

    public static class WebAuthenticator
    {
        static TaskCompletionSource<WebAuthenticatorResult> _pending;
        static Uri _callbackUrl;

        /// <summary>Opens the sign-in page; the task ends when the browser comes back to callbackUrl (OnResume), or is cancelled.</summary>
        public static Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl)
        {
            _pending?.TrySetCanceled();
            _pending = new TaskCompletionSource<WebAuthenticatorResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            _callbackUrl = callbackUrl;
            DeviceActions.Record("sign in at " + url.AbsoluteUri);
            return _pending.Task;
        }

        /// <summary>The browser reached a URL of the app: ends the pending sign-in if it is the callback.</summary>
        public static bool OnResume(Uri uri)
        {
            if (_pending == null || _callbackUrl == null || uri.Scheme != _callbackUrl.Scheme)
                return false;
            _pending.TrySetResult(new WebAuthenticatorResult(uri));
            return true;
        }

        /// <summary>The user closed the browser.</summary>
        public static void Cancel() => _pending?.TrySetCanceled();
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
