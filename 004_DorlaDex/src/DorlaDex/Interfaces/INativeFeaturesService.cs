/*
 * Declares the platform service contract for picking images, showing a loader and alerts, and
 * checking the iOS version, plus ImageFromNative, which pairs image bytes with a name.
 */
using DalviZo;
using DalviZo.Enums;
using System;
using System.Threading.Tasks;

namespace DorlaDex.Interfaces
{
    public class ImageFromNative
    {
        public byte[] Data;
        public string Name;

        public ImageFromNative(byte[] data, string name)
        {
            Data = data;
            Name = name;
        }
    }

    public interface INativeFeaturesService
    {
        Task<ImageFromNative> GetImageFromCamera();
        Task<ImageFromNative> GetImageFromGallery();
        /// <summary>
        /// Both parameters are optional, so the loader can be shown with or without a cancel
        /// option.
        /// </summary>
        void ShowLoaderOnMainThread(string cancelActionTitle = null, Action cancelAction = null);
        void HideLoaderOnMainThread();
        void ShowAlertView(string title, string message);

        void ShowAlertViewWithButtons(
            string title,
            string message,
            string leftButtonText,
            Action leftButtonAction,
            string rightButtonText,
            Action rightButtonAction,
            string middleButtonText = null,
            Action middleButtonAction = null);

        /// <summary>
        /// Uniquement pour iOS !
        /// </summary>
        bool CurrentiOSVersionIsEqualOrAbove(int major, int minor)
        {
            // An implementation that doesn't override this reports false for every version.
            return false;
        }
    }
}
