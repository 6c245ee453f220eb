// Stand-in for Plugin.GoogleClient: a plain sign-in stand-in; the chooser is always cancelled, nobody signs in.
using System;
using System.Threading.Tasks;
using Plugin.GoogleClient.Shared;

namespace Plugin.GoogleClient.Shared
{
    public enum GoogleActionStatus { Canceled, Unauthorized, Completed, Error }

    public class GoogleUser
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public Uri Picture { get; set; }
    }

    public class GoogleClientResultEventArgs<T> : EventArgs
    {
        public GoogleClientResultEventArgs(T data, GoogleActionStatus status)
        {
            Data = data;
            Status = status;
        }

        public T Data { get; }
        public GoogleActionStatus Status { get; }
    }

    public interface IGoogleClientManager
    {
        event EventHandler<GoogleClientResultEventArgs<GoogleUser>> OnLogin;
        string AccessToken { get; }
        Task LoginAsync();
        void Logout();
    }
}

namespace Plugin.GoogleClient
{
    public class CrossGoogleClient : IGoogleClientManager
    {
        public static IGoogleClientManager Current { get; } = new CrossGoogleClient();

        public event EventHandler<GoogleClientResultEventArgs<GoogleUser>> OnLogin;

        public string AccessToken { get; private set; }

        /// <summary>
        /// Unlike the real plug-in, which opens Google's sign-in screen and reports the user's
        /// choice, this stub shows nothing, raises OnLogin with no user and Canceled, and never
        /// sets AccessToken.
        /// </summary>
        public Task LoginAsync()
        {
            Xamarin.Essentials.DeviceActions.Record("google sign-in cancelled");
            OnLogin?.Invoke(this, new GoogleClientResultEventArgs<GoogleUser>(null, GoogleActionStatus.Canceled));
            return Task.CompletedTask;
        }

        public void Logout() => AccessToken = null;
    }
}
