// Stand-in for Plugin.Permissions: the app's settings screen, where the user would turn permissions on.
using Xamarin.Essentials;

namespace Plugin.Permissions.Abstractions
{
    public interface IPermissions
    {
        bool OpenAppSettings();
    }
}

namespace Plugin.Permissions
{
    public partial class CrossPermissions : Abstractions.IPermissions
    {
        public static Abstractions.IPermissions Current { get; } = new CrossPermissions();

        public bool OpenAppSettings()
        {
            DeviceActions.Record("open app settings");
            return true;
        }
    }
}
