namespace PribeNia.Essentials.Photo
{
    public interface ILoadingHudService
    {
        /// <summary>
        /// A negative progress, the default of -1, means no progress value is given.
        /// </summary>
        void ShowLoadingHud(string status = null, float progress = -1, MaskType maskType = MaskType.None);
        void DismissLoadingHud();
    }

    public enum MaskType
    {
        /// Allows user interaction while the HUD is visible.
        None = 1,

        /// Disables user interaction while the HUD is visible.
        Clear,

        /// Slightly blackens the background.
        Black,

        /// Shows the regular gradient.
        Gradient
    }
}
