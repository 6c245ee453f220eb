/*
 * A LinearLayout base for horse file rows that inflates one shared row layout into itself so
 * subclasses can find and fill its child views; the fragment constructor also stores the owning
 * fragment and keeps a reference to the disclosure indicator.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using DalviZo;

namespace VallaVel
{
    public class HorseBaseFileView : LinearLayout
    {
        protected HorseDetailsFilesForFragment parentFragment;
        protected ImageView DisclosureImage;

        /// <summary>
        /// Holds MIME type strings for the supported file kinds, with both JPG spellings kept as
        /// separate constants.
        /// </summary>
        public class DocTypeEnum
        {
            public const string pdf = @"application/pdf";
            public const string imagePNG = @"image/png";
            public const string imageJPG = @"image/jpg";
            public const string imageJPEG = @"image/jpeg";
        }

        public HorseBaseFileView(Context context) : base(context)
        {
            Initialize();
        }
        public HorseBaseFileView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }
        public HorseBaseFileView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        protected void Initialize()
        {
            var layoutInflator = (LayoutInflater)this.Context.GetSystemService(Context.LayoutInflaterService);
            // Passing this with attachToRoot true makes the inflated views children of this
            // layout, so FindViewById on this view can reach them.
            layoutInflator.Inflate(Resource.Layout.view_horse_file, this, true);

        }

        public HorseBaseFileView(HorseDocumentPart horseDocumentPart, HorseDetailsFilesForFragment parentFragment) : base(parentFragment.Context)
        {
            this.parentFragment = parentFragment;
            Initialize();
            // Must follow Initialize, because the indicator only exists after inflation.
            DisclosureImage = (ImageView)FindViewById(Resource.Id.DisclosureIndicator);
        }

    }
}
