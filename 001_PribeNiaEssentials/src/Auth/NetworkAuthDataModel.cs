/*
 * Holds the outcome of one sign-in: the Bridge result of the API call, an id or token, the
 * connection type, and the profile and display details used to show it.
 */
using System;
using PribeNia.Essentials.Bridge;
using Xamarin.Forms;

namespace PribeNia.Essentials.Auth
{
    public class NetworkAuthDataModel
    {
        public enum ConnectionType { API, Google, Apple, Microsoft};

        public Result APIHttpResult { get; set; }
        public string IdOrJWT { get; set; }
        public ConnectionType Type { get; set; }
        public ImageSource Logo { get; set; }
        public string Foreground { get; set; }
        public string Background { get; set; }
        public string Picture { get; set; }
        public string Name { get; set; }
    }
}
