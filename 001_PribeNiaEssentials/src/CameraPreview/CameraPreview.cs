/*
 * Cross-platform Xamarin.Forms view that describes a live camera preview through bindable
 * properties. The Android renderer reads CameraType to choose which camera to open. The renderer
 * fills in TakePicture and ChangeCamera, so the page invokes those commands and does not set them.
 * OnPictureTaken, OnError and OnHeightCalculated go the other way: the page sets them and the
 * renderer executes them.
 */
using Xamarin.Forms;
using System.Windows.Input;
using System.IO;

namespace PribeNia.Essentials.CameraPreview
{
    public class CameraPreview : View
    {
        /// <summary>
        /// Defaults to the rear camera; the renderer casts this value to int and uses it as the
        /// Android camera id.
        /// </summary>
        public static readonly BindableProperty CameraTypeProperty = BindableProperty.Create(nameof(CameraTypeProperty), typeof(CameraType), typeof(CameraPreview), CameraType.Rear);
        public CameraType CameraType { get => (CameraType)GetValue(CameraTypeProperty); set { SetValue(CameraTypeProperty, value); } }

        public static readonly BindableProperty TakePictureProperty = BindableProperty.Create(nameof(TakePicture), typeof(ICommand), typeof(CameraPreview));
        public ICommand TakePicture { get => (ICommand)GetValue(TakePictureProperty); set { SetValue(TakePictureProperty, value); } }

        public static readonly BindableProperty ChangeCameraProperty = BindableProperty.Create(nameof(ChangeCamera), typeof(ICommand), typeof(CameraPreview));
        public ICommand ChangeCamera { get => (ICommand)GetValue(ChangeCameraProperty); set { SetValue(ChangeCameraProperty, value); } }

        /// <summary>
        /// Executed with a MemoryStream of the rotated image, re-encoded as PNG bytes.
        /// </summary>
        public static readonly BindableProperty OnPictureTakenProperty = BindableProperty.Create(nameof(OnPictureTaken), typeof(ICommand), typeof(CameraPreview));
        public ICommand OnPictureTaken { get => (ICommand)GetValue(OnPictureTakenProperty); set { SetValue(OnPictureTakenProperty, value); } }

        /// <summary>
        /// Executed with a null parameter; no error details are passed.
        /// </summary>
        public static readonly BindableProperty OnErrorProperty = BindableProperty.Create(nameof(OnError), typeof(ICommand), typeof(CameraPreview));
        public ICommand OnError { get => (ICommand)GetValue(OnErrorProperty); set { SetValue(OnErrorProperty, value); } }

        /// <summary>
        /// Executed with the laid-out preview height, converted from pixels with PxToDp.
        /// </summary>
        public static readonly BindableProperty OnHeightCalculatedProperty = BindableProperty.Create(nameof(OnHeightCalculated), typeof(ICommand), typeof(CameraPreview));
        public ICommand OnHeightCalculated { get => (ICommand)GetValue(OnHeightCalculatedProperty); set { SetValue(OnHeightCalculatedProperty, value); } }
    }
}
