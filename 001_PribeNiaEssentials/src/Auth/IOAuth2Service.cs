/*
 * Starts an OAuth2 authorization flow whose outcome arrives later through the success, error or
 * cancel events.
 */
using System;
using System.Net.Http;
using Xamarin.Essentials;

namespace PribeNia.Essentials.Auth
{
    public interface IOAuth2Service
    {
        event EventHandler<string> OnSuccess;
        event EventHandler<string> OnError;
        event EventHandler OnCancel;
        void Authenticate(string clientId, string scope, Uri authorizeUrl, Uri redirectUrl);
    }
}
