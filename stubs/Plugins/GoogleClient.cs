// Stand-in for Plugin.GoogleClient: Google sign-in with the device's Google account, which the host names.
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

        /// <summary>The Google account on the device (host setting); without one the user can only cancel the chooser.</summary>
        public static GoogleUser DeviceAccount { get; set; }

        public event EventHandler<GoogleClientResultEventArgs<GoogleUser>> OnLogin;

        public string AccessToken { get; private set; }

        public Task LoginAsync()
        {
            var account = DeviceAccount;
            AccessToken = account == null ? null : Guid.NewGuid().ToString("N");
            Xamarin.Essentials.DeviceActions.Record("google sign-in " + (account?.Name ?? "cancelled"));
            OnLogin?.Invoke(this, new GoogleClientResultEventArgs<GoogleUser>(account,
                account == null ? GoogleActionStatus.Canceled : GoogleActionStatus.Completed));
            return Task.CompletedTask;
        }

        public void Logout() => AccessToken = null;
    }
}
