/*
 * Shows and hides a modal progress overlay on Android through AndHUD, attached to the current
 * activity. The assembly attribute registers it with the Xamarin.Forms dependency service, so
 * shared code reaches it through ILoadingHudService.
 */
using AndroidHUD;
using PribeNia.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(PribeNia.Essentials.Photo.LoadingHudService))]

namespace PribeNia.Essentials.Photo
{
    public class LoadingHudService : ILoadingHudService
    {
        public void ShowLoadingHud(string status = null, float progress = -1f, MaskType maskType = MaskType.None)
        {
            // -1 passes through unchanged; any other value is treated as a fraction, so 0.25
            // becomes 25.
            int pValue = progress == -1 ? -1 : (int)(progress * 100);
            AndHUD.Shared.Show(Platform.CurrentPlatform.CurrentActivity, status, pValue, ConvertToAndroidHudMaskType(maskType));
        }

        public void DismissLoadingHud()
        {
            AndHUD.Shared.Dismiss();
        }

        private AndroidHUD.MaskType ConvertToAndroidHudMaskType(MaskType maskType)
        {
            // Gradient has no counterpart here and shows no mask.
            return maskType switch
            {
                MaskType.None => AndroidHUD.MaskType.None,
                MaskType.Clear => AndroidHUD.MaskType.Clear,
                MaskType.Black => AndroidHUD.MaskType.Black,
                MaskType.Gradient => AndroidHUD.MaskType.None,
                _ => AndroidHUD.MaskType.None,
            };
        }
    }
}
