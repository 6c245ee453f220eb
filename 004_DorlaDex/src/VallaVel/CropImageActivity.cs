/*
 * Lets the user pick a gallery image or take a camera photo, shows it scaled to its container,
 * lets them rotate it and place crop corners with a magnifier popup, then hands the cropped result
 * to a confirmation fragment. OnCreate wires the views and buttons, then defers loading to a
 * posted task. That task checks permissions, decodes a downsampled bitmap into originalBitmap and
 * calls ImgTreatment, which applies the EXIF turn and scaling before SetImageBitmap displays the
 * image. SetImageBitmap is the only place that sets isImageAvailable and reveals the use button,
 * so cropping waits until an image has been shown.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using DalviZo;
using OpenCV.Android;
using Plugin.CurrentActivity;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Plugin.Media;
using Android.Views.InputMethods;
using Android.OS.Storage;
using System.Runtime;
using Exception = System.Exception;
using Android.Transitions;
using static Java.Util.Jar.Attributes;
using Build = Android.OS.Build;
using static Android.Provider.MediaStore;

namespace VallaVel

{
	[Activity (Label = "CropImageActivity", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class CropImageActivity : FragmentActivity
	{
		protected HorseAppImageView imageViewToCrop;
		private Bitmap originalBitmap;
		protected HorseDocument horseDocument;
		protected HorseIdentityGender horseIdentityGender;
		/// <summary>
		/// Scaled bitmaps keyed by rotation angle (0, 90, 180 or 270), filled lazily by RotateImage
		/// so that later taps at the same angle reuse a bitmap instead of rotating and scaling
		/// again.
		/// </summary>
		Dictionary<int, Bitmap> bitmapRotation = new Dictionary<int, Bitmap>();
		Configuration currentConfig;
		bool isImageAvailable = false;
		private Button useButton;
		/// <summary>
		/// Count of rotate taps; only its value modulo 4 matters, because that gives the current
		/// angle.
		/// </summary>
		int nbRotate = 0;
		Android.Net.Uri pictureLoadedUri;
		Plugin.Media.Abstractions.MediaFile file;

		private LinearLayout imageViewContainerLinearLayout;
		private PopupWindow zoomPopupWindow;
		private ZoomView zoomView;
		/// <summary>
		/// Four reference points for the magnifier popup, built on the first zoom callback; the
		/// popup is placed at one of them.
		/// </summary>
		private List<Android.Graphics.PointF> zoomPositionsPointFList;

		private void RotateImage()
		{
			// Each tap adds a quarter turn: taps 1, 2, 3 and 4 give 90, 180, 270 and 0, so the
			// fourth tap shows the unturned image again. The angle is applied to originalBitmap as
			// decoded, not to the bitmap currently on screen.
			nbRotate += 1;
			int angle = 90 * (nbRotate % 4);

			if (!bitmapRotation.ContainsKey(angle))
			{
				Matrix mtx = new Matrix();
				mtx.PostRotate(angle);

				Bitmap scaled;
				// we first rotate and scale bitmap

				scaled = ScaleImageTreatment(originalBitmap, mtx, imageViewContainerLinearLayout.Width, imageViewContainerLinearLayout.Height);

				bitmapRotation.Add(angle, scaled);
			}

			imageViewToCrop.SetImageBitmap(null);

			SetImageBitmap(bitmapRotation[angle]);
		}

		private void SetImageBitmap(Bitmap bitmap)
		{

			// The view is sized to the bitmap's exact pixel size, so the crop view and the
			// displayed image share one coordinate space.
			imageViewToCrop.LayoutParameters = new LinearLayout.LayoutParams(bitmap.Width, bitmap.Height);
			imageViewToCrop.RequestLayout();

			imageViewToCrop.SetImageBitmap(bitmap);

			imageViewToCrop.configImage(bitmap);

			// This is the only place the flag is set, so the use button ignores taps until some
			// bitmap has been displayed.
			isImageAvailable = true;

			useButton.Visibility = ViewStates.Visible;

		}

		/// <summary>
		/// Rotates the whole source with mtx, then scales it so the longer side fills the matching
		/// container dimension and the aspect ratio is kept. Example: a 3000x4000 result in a
		/// 1080x1200 container has ratio 1.333 and becomes 900x1200; a 4000x3000 result becomes
		/// 1080x810. On an exception the error is written to the console and the last bitmap
		/// created is returned, which is null if the rotation itself failed.
		/// </summary>
		static Bitmap ScaleImageTreatment(Bitmap originalBitmap, Matrix mtx, int width, int height)
		{
			Bitmap scaled = null;
			try
			{
				scaled = Bitmap.CreateBitmap(originalBitmap, 0, 0, originalBitmap.Width, originalBitmap.Height, mtx, true);

				float ratio;

				if (scaled.Width > scaled.Height)
				{
					ratio = (float)scaled.Width / scaled.Height;
					scaled = Bitmap.CreateScaledBitmap(scaled, width, (int)(width / ratio), true);
				}
				else
				{
					ratio = (float)scaled.Height / scaled.Width;
					scaled = Bitmap.CreateScaledBitmap(scaled, (int)(height / ratio), height, true);
				}
			}
			catch (System.Exception ex)
			{
				System.Console.WriteLine("Error Exception: {0}", (object)ex.ToString());
			}

			return scaled;
		}

		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// Portrait is locked here and in the attribute; the attribute also lists orientation
			// and screen size changes, so the activity is not recreated on them.
			RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
			// Create your application here
			SetContentView (Resource.Layout.CropImage);
			currentConfig = this.Resources.Configuration;

			MyGAITracker.Instance.TrackScreenName("Image corners selection", null, null, HorseDocumentsOrigin.Unknown);

			zoomView = new ZoomView(this);

			// The document and gender are read from the application object and are later passed on
			// to the confirmation fragment.
			horseDocument = ObdeTix_Application.Instance.currentDocument;
			horseIdentityGender = ObdeTix_Application.Instance.currentIdentityGender;

			imageViewContainerLinearLayout = FindViewById<LinearLayout>(Resource.Id.image_view_container);
			imageViewToCrop = FindViewById<HorseAppImageView>(Resource.Id.image_area);

			imageViewToCrop.ZoomAction = (image, userPosition) => {
				// Only on the first call: builds four points inset 20dp from the sides and top and
				// 50dp from the bottom of the container. It also creates a 150dp popup that takes
				// neither focus nor touches, so drags keep reaching the crop view.
				if (zoomPositionsPointFList == null) {
					//Set default position

					var topLeft= new PointF(imageViewContainerLinearLayout.Width - 20.DpToPx(), 20.DpToPx());
					var topRight= new PointF(20.DpToPx(), 20.DpToPx());
					var bottomLeft= new PointF(20.DpToPx(), imageViewContainerLinearLayout.Height - 50.DpToPx());
					var bottomRight= new PointF(imageViewContainerLinearLayout.Width - 20.DpToPx(), imageViewContainerLinearLayout.Height - 50.DpToPx());

					zoomPositionsPointFList = new List<PointF> {
						topLeft,
						topRight,
						bottomLeft,
						bottomRight
					};

					if (zoomPopupWindow == null) {
						zoomPopupWindow = new PopupWindow(zoomView, 150.DpToPx(), 150.DpToPx(), false);
						zoomPopupWindow.Focusable = false;
						zoomPopupWindow.Touchable = false;
					}
				}

				if (userPosition != null) {

					// Scans the four points by Manhattan distance (|dx| + |dy|) from the touch.
					// Because minimalLength starts at zero and is replaced whenever a larger
					// length appears, the point kept is the one farthest from the touch. Example:
					// for a touch at (100,100), points (1000,50) and (50,50) have lengths 950 and
					// 100, so (1000,50) is kept.
					var closerDistance = zoomPositionsPointFList[0];
					float minimalLength = 0;
					int item = 0;

					for (int i = 0; i < zoomPositionsPointFList.Count; i++) {

						float length = 0;

						if (userPosition.X > zoomPositionsPointFList[i].X)
						{
							length = userPosition.X - zoomPositionsPointFList[i].X;
						}
						else {
							length = zoomPositionsPointFList[i].X - userPosition.X;
						}

						if (userPosition.Y > zoomPositionsPointFList[i].Y)
						{
							length += userPosition.Y - zoomPositionsPointFList[i].Y;
						}
						else
						{
							length += zoomPositionsPointFList[i].Y - userPosition.Y;
						}

						if (minimalLength < length)
						{
							minimalLength = length;

							closerDistance = zoomPositionsPointFList[i];
							item = i;
						}
					}

					Console.WriteLine("Length = {0} reference = {1}; item = {2}", minimalLength, closerDistance, item);

					// An open popup is moved to the chosen point rather than shown a second time.
					if (zoomPopupWindow.IsShowing) {
						zoomPopupWindow.Update((int)closerDistance.X, (int)closerDistance.Y, 150.DpToPx(), 150.DpToPx());
					}
					else {
						zoomPopupWindow.ShowAtLocation(imageViewContainerLinearLayout, GravityFlags.NoGravity, (int)closerDistance.X, (int)closerDistance.Y);
					}
				}

				if (image == null || userPosition == null) {
					zoomView.ZoomItem = null;
				}
				else {
					zoomView.ZoomItem = new ZoomItem(image, userPosition);
				}
			};


			// Posted so that loading runs after the view is attached and laid out; until then the
			// container and image view sizes read during decoding and scaling are still zero.
			imageViewToCrop.Post(async () => {
				// The "library" extra selects the gallery path; without it the camera path runs.
				if (Intent.GetBooleanExtra ("library", false)) {

					MyGAITracker.Instance.TrackEventAddFileFromLibrary();

					// Each permission is checked first and requested only if missing. A refusal
					// shows an alert whose action opens the app settings and closes this screen,
					// and the posted task stops there.
					if (await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageWrite>() != PermissionStatus.Granted)
					{
						if (await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>() != PermissionStatus.Granted)
						{
							Config_And.ShowAlertView (null, AndroidUtils.T ("storage_no_permission"), this, () => 
							{
								CrossPermissions.Current.OpenAppSettings ();
								Finish ();
							}, true, null);
							return;
						}
					}

					file = await CrossMedia.Current.PickPhotoAsync();
					// A null file means the picker was dismissed, so the screen closes with
					// nothing to crop.
					if (file == null) {
						Finish ();
						return;
					}

					pictureLoadedUri = Android.Net.Uri.FromFile (new Java.IO.File (file.Path));

					originalBitmap = decodeSampledBitmap (this, pictureLoadedUri);

					ImgTreatment(file.Path);

				} else {
					MyGAITracker.Instance.TrackEventAddFileFromCamera();

					// Without a usable camera, the screen reports the error and closes before
					// asking for any permission.
					if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported) {
						Toast.MakeText (this, AndroidUtils.T ("camera_error"), ToastLength.Short).Show ();
						Finish ();
						return;
					}

					if (await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Camera>() != PermissionStatus.Granted)
					{
						if (await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>() != PermissionStatus.Granted)
						{
							Config_And.ShowAlertView (null, AndroidUtils.T ("camera_no_permission"), this, () => 
							{
								CrossPermissions.Current.OpenAppSettings ();
								Finish ();
							}, true, null);
							return;
						}
					}

					if (await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.Photos>() != PermissionStatus.Granted)
					{
						if (await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Photos>() != PermissionStatus.Granted)
						{
							Config_And.ShowAlertView (null, AndroidUtils.T ("camera_no_permission"), this, () => 
							{
								CrossPermissions.Current.OpenAppSettings ();
								Finish ();
							}, true, null);
							return;
						}
					}

					if (await Xamarin.Essentials.Permissions.CheckStatusAsync<Xamarin.Essentials.Permissions.StorageWrite>() != PermissionStatus.Granted)
					{
						if (await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.StorageWrite>() != PermissionStatus.Granted)
						{
							Config_And.ShowAlertView (null, AndroidUtils.T ("storage_no_permission"), this, () => 
							{
								CrossPermissions.Current.OpenAppSettings ();
								Finish ();
							}, true, null);
							return;
						}
					}

					file = await CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
					{
						Directory = "tempHorseApp",
						Name = "imageCaptured.jpg",
					});

					if (file == null) {
						Finish ();
						return;
					}

					pictureLoadedUri = global::Android.Net.Uri.FromFile (new Java.IO.File (file.Path));

					originalBitmap = decodeSampledBitmap (this, pictureLoadedUri);

					imageViewToCrop.Invalidate();

					// Waits one second and then runs ImgTreatment through RunOnUiThread, because
					// the continuation is not guaranteed to run on the UI thread that view updates
					// need.
					await Task.Delay(1000).ContinueWith((task) => 
					{
						RunOnUiThread(() => {
							imageViewToCrop.Invalidate();

							if (file != null)
							{
								ImgTreatment(file.Path);
							}
						});
					});
				}
			});

			useButton = FindViewById<Button> (Resource.Id.button_crop);
			useButton.Visibility = ViewStates.Invisible;

			useButton.Click += (object sender, EventArgs args) => 
			{
				// Cropping needs both a displayed image and a decoded original.
				if (!isImageAvailable || imageViewToCrop == null || originalBitmap == null)
					return;

				ShowImageInFragment ();
			};

			var leftRotateButton = FindViewById<ImageButton>(Resource.Id.rotate_image_button);

			leftRotateButton.Click += (object sender, EventArgs e) => 
			{
				if (imageViewToCrop == null || originalBitmap == null)
					return;
				
				RotateImage();
			};

			var cancelButton = FindViewById<Button>(Resource.Id.button_cancel);

			cancelButton.Click += OnCancelButtonClick;

		}

		/// <summary>
		/// Forwards the results to both permission libraries, so that the requests awaited in
		/// OnCreate can complete.
		/// </summary>
		public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
		{
			Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
			base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
		}

		public void ImgTreatment(String path)
		{
			// Decodes again from pictureLoadedUri instead of reusing originalBitmap, so the
			// displayed bitmap and the one RotateImage turns are separate objects.
			Bitmap selectedImage = decodeSampledBitmap(this, pictureLoadedUri);
			Matrix mtx = new Matrix();
			var exif = new ExifInterface(path);

			var rotation = exif.GetAttribute(ExifInterface.TagOrientation);

			// EXIF orientation values 6, 3 and 8 are the 90, 180 and 270 degree turns; any other
			// value, including a missing tag, leaves the identity matrix.
			switch (rotation)
			{
				case "6":
					mtx.SetRotate(90);
					break;
				case "3":
					mtx.SetRotate(180);
					break;
				case "8":
					mtx.SetRotate(270);
					break;
			}

			// we first rotate and scale bitmap
			SetImageBitmap(ScaleImageTreatment (selectedImage,  mtx, imageViewContainerLinearLayout.Width, imageViewContainerLinearLayout.Height));
		}

		public override void OnConfigurationChanged(Configuration newConfig)
		{
			base.OnConfigurationChanged (currentConfig);
		}

		protected override void OnResume()
		{
			base.OnResume();
		}

		public override View OnCreateView(string name, Context context, IAttributeSet attrs)
		{
			return base.OnCreateView(name, context, attrs);
		}


		protected virtual void ShowImageInFragment()
		{
			if (imageViewToCrop != null)
			{
				// Takes the cropped bitmap from the crop view and passes it through the resize
				// helper with 1500 and the compression helper with 75. It then replaces the crop
				// layout container with a confirmation fragment that holds the result, the
				// document and the gender.
				Bitmap img = imageViewToCrop.getCropImage();
				Bitmap resizedBitmap = AndroidUtils.GetResizedBitmap(img, 1500);

				Bitmap resizedImg = AndroidUtils.GetCompressedBitmap(resizedBitmap, 75);

				AndroidX.Fragment.App.FragmentTransaction newfragment = SupportFragmentManager.BeginTransaction();

				newfragment.Replace(Resource.Id.crop_layout_container, new HorseImageConfirmation(resizedImg, horseDocument, horseIdentityGender));

				newfragment.Commit();
				System.Console.WriteLine("OK");
			}
		}

		public Bitmap decodeSampledBitmap(Context context, Android.Net.Uri selectedImage)
		{
			try
			{
				// Makes two passes over the same URI. The first reads only the dimensions, which
				// size InSampleSize against the image view's current size; the second decodes the
				// pixels at that reduced size. Any exception, such as an unreadable URI, returns
				// null.
				BitmapFactory.Options o = new BitmapFactory.Options();

				//decode image with inJustDecodedBounds=true to check dimension
				o.InJustDecodeBounds = true;

				Stream stream = this.ContentResolver.OpenInputStream(selectedImage);

				BitmapFactory.DecodeStream(stream, null, o);

				stream.Close();

				//calculate Inimplesize
				o.InSampleSize = calculateInSampleSize(o, imageViewToCrop.Width, imageViewToCrop.Height);

				//Decode bitmap with inSampleSize Set
				o.InJustDecodeBounds = false;

				return BitmapFactory.DecodeStream(context.ContentResolver.OpenInputStream(selectedImage), null, o);


			}
			catch (Exception e)
			{
				return null;
			}

		}
		/// <summary>
		/// Starts from the rounded height and width ratios, takes the smaller one, then raises it
		/// until the downsampled pixel count is at most twice the requested area. Example:
		/// 4000x3000 against 1000x800 gives ratios round(3.75)=4 and 4, so 4; 12,000,000/16 =
		/// 750,000 is under 1,600,000, so 4 is returned. An image no larger than the request
		/// returns 1.
		/// </summary>
		public int calculateInSampleSize(BitmapFactory.Options options, int reqWidth, int reqHeight)
		{
			int height = options.OutHeight;

			int width = options.OutWidth;

			int inSampleSize = 1;

			if (height > reqHeight || width > reqWidth)
			{
				int widthRatio = (int)System.Math.Round((float)height / (float)reqHeight);

				int heightRatio = (int)System.Math.Round((float)width / (float)reqWidth);

				inSampleSize = widthRatio < heightRatio ? widthRatio : heightRatio;

				float totalPixels = width * height;

				float totalReqPixelsCab = reqWidth * reqHeight * 2;

				while (totalPixels / (inSampleSize * inSampleSize) > totalReqPixelsCab)
				{
					inSampleSize++;
				}
			}

			return inSampleSize;
		}

		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			// Recycles the bitmap currently shown, if any, before closing; the null-conditional
			// steps allow for a missing view or drawable.
			BitmapDrawable myblt = (BitmapDrawable)imageViewToCrop?.Drawable;
			Bitmap bitmap = myblt?.Bitmap;
			if (bitmap != null)
			{
				bitmap.Recycle();
				bitmap = null;
			}

			Finish();
		}
	}
}
