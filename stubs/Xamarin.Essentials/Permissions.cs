// Stand-in for Xamarin.Essentials Permissions: this device grants every permission the app asks for, but those the host's user refuses.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Unlike Essentials, no system prompt is shown and no platform status is read: the Refused set
    /// alone decides. This enum also lacks Essentials' Disabled and Restricted values.
    /// </summary>
    public enum PermissionStatus { Unknown, Denied, Granted }

    public static class Permissions
    {
        /// <summary>The permissions the user refuses, by class name (e.g. LocationWhenInUse); set by the host.</summary>
        public static readonly System.Collections.Generic.HashSet<string> Refused = new System.Collections.Generic.HashSet<string>();

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

        public abstract class BasePermission
        {
            bool IsRefused { get { lock (Refused) return Refused.Contains(GetType().Name); } }

            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(IsRefused ? PermissionStatus.Denied : PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync()
            {
                var refused = IsRefused;
                DeviceActions.Record((refused ? "permission denied: " : "permission granted: ") + GetType().Name);
                return Task.FromResult(refused ? PermissionStatus.Denied : PermissionStatus.Granted);
            }
        }

        public class Camera : BasePermission { }

        public class LocationWhenInUse : BasePermission { }

        public class Photos : BasePermission { }

        public class StorageRead : BasePermission { }

        public class StorageWrite : BasePermission { }
    }
}
