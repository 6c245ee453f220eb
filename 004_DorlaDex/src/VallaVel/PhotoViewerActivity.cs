using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace VallaVel
{
    /// <summary>
    /// Shows one document page picture full screen. The title and the picture bytes are handed over
    /// through the shared preferences under the two keys below.
    /// </summary>
    [Activity(Label = "PhotoViewerActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PhotoViewerActivity : BaseActivity
    {
        public const string SharedPreferencesKey_Title = "PhotoViewerActivity_Title";
        public const string SharedPreferencesKey_Data = "PhotoViewerActivity_Data";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PhotoViewer);

            SetToolbarTitle(Config_And.SharedPreferences_GetString(SharedPreferencesKey_Title));

            var data = Config_And.SharedPreferences_GetBytes(SharedPreferencesKey_Data);
            // The picture is read once; it is not kept in the preferences after that.
            Config_And.SharedPreferences_DeleteKey(SharedPreferencesKey_Data);
            if (data != null)
            {
                FindViewById<ImageView>(Resource.Id.photoImageView).SetImageBitmap(BitmapFactory.DecodeByteArray(data, 0, data.Length));
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
