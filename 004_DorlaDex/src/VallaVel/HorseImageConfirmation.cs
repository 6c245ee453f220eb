using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using DalviZo;

namespace VallaVel
{
    /// <summary>
    /// Shows the cropped picture of a document page. Using it uploads it as the page chosen in the
    /// documents list and closes the crop screen; retaking goes back to the corner selection.
    /// </summary>
    public class HorseImageConfirmation : AndroidX.Fragment.App.Fragment
    {
        readonly Bitmap _image;
        readonly HorseDocument _horseDocument;
        readonly HorseIdentityGender _horseIdentityGender;

        public HorseImageConfirmation(Bitmap image, HorseDocument horseDocument, HorseIdentityGender horseIdentityGender)
        {
            _image = image;
            _horseDocument = horseDocument;
            _horseIdentityGender = horseIdentityGender;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.HorseImageConfirmation, container, false);

            view.FindViewById<ImageView>(Resource.Id.confirmationImageView).SetImageBitmap(_image);

            view.FindViewById<Button>(Resource.Id.confirmationRetakeButton).Click += (sender, e) =>
            {
                Activity.SupportFragmentManager.BeginTransaction().Remove(this).Commit();
            };

            view.FindViewById<Button>(Resource.Id.confirmationUseButton).Click += (sender, e) =>
            {
                var application = ObdeTix_Application.Instance;
                var horseDocumentPart = application.currentDocumentPart;
                // The file is named after the document and the kind of page (its gender code).
                string imageName = $"{_horseDocument?.Code}_{_horseIdentityGender?.GenderCode}.png";
                application.horseDetailsFilesForFragment.UploadFile(horseDocumentPart, _image, imageName);
                Activity.Finish();
            };

            return view;
        }
    }
}
