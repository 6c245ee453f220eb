// Stand-in for Xamarin.Essentials Permissions: this device grants every permission the app asks for, but those the user refuses.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus { Unknown, Denied, Granted }

    public static class Permissions
    {
        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            new TPermission().RequestAsync();

        /// <summary>The permissions the user refuses, by class name (Camera, StorageWrite, …); a test sets them.</summary>
        public static readonly HashSet<string> Refused = new HashSet<string>();

        public abstract class BasePermission
        {
            public virtual Task<PermissionStatus> CheckStatusAsync() =>
                Task.FromResult(Refused.Contains(GetType().Name) ? PermissionStatus.Denied : PermissionStatus.Granted);

            public virtual Task<PermissionStatus> RequestAsync()
            {
                var refused = Refused.Contains(GetType().Name);
                DeviceActions.Record((refused ? "permission refused: " : "permission granted: ") + GetType().Name);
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
