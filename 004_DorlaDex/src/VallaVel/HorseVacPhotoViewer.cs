/*
 * Shows a single vaccination photo in a dialog, with its name and the decoded image, and offers a
 * delete section only when a delete callback was supplied. OnCreateView inflates the layout, finds
 * the views and fills them from the stored photo. OnResume attaches the click handlers and OnPause
 * detaches them, so the buttons respond only while the dialog is in the foreground. Cancel
 * dismisses the dialog, while delete hands the photo to the callback.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.Fragment.App;

using PribeNia.Android.Utils;

using DalviZo;

namespace VallaVel
{
    public class HorseVacPhotoViewer : DialogFragment
    {
        private TextView TvDocumentName;
        private ImageButton IbCancel;
        private ImageView IvPhoto;
        private LinearLayout LlDeletePart;
        private TextView TvDeleteSelectedFile;
        private LinearLayout LlDelete;
        private LinearLayout LlCancel;
        private Action<VaccinationPhoto> DeleteVaccinationPhotoAction;
        private VaccinationPhoto VaccinationPhoto;

        /// <summary>
        /// Built this way, the photo and callback stay null, so the name is blank, no image is
        /// shown and the delete section is hidden.
        /// </summary>
        public HorseVacPhotoViewer()
        { }
        public HorseVacPhotoViewer(VaccinationPhoto vaccinationPhoto, Action<VaccinationPhoto> deleteVaccinationPhotoAction = null)
        {
            VaccinationPhoto = vaccinationPhoto;
            DeleteVaccinationPhotoAction = deleteVaccinationPhotoAction;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.HorsePhotoViewer, container, false);
            TvDocumentName = view.FindViewById<TextView>(Resource.Id.TvDocumentName);
            IbCancel = view.FindViewById<ImageButton>(Resource.Id.IbCancel);
            IvPhoto = view.FindViewById<ImageView>(Resource.Id.IvPhoto);
            LlDeletePart = view.FindViewById<LinearLayout>(Resource.Id.LlDeletePart);
            TvDeleteSelectedFile = view.FindViewById<TextView>(Resource.Id.TvDeleteSelectedFile);
            LlDelete = view.FindViewById<LinearLayout>(Resource.Id.LlDelete);
            LlCancel = view.FindViewById<LinearLayout>(Resource.Id.LlCancel);
            TvDocumentName.Text = VaccinationPhoto?.Name;
            // A null photo or null Data clears the image. Otherwise the decoded bitmap is disposed
            // as soon as the using block ends, right after it is set on the view.
            if (VaccinationPhoto?.Data != null)
                using (var bitmap = BitmapUtils.DecodeBitmapLargestPossible(VaccinationPhoto.Data))
                    IvPhoto.SetImageBitmap(bitmap);
            else
                IvPhoto.SetImageBitmap(null);
            // The callback's presence alone decides whether delete can be offered.
            LlDeletePart.Visibility = DeleteVaccinationPhotoAction != null ? ViewStates.Visible : ViewStates.Gone;
            return view;
        }
        public override void OnResume()
        {
            base.OnResume();
            IbCancel.Click += Cancel_Click;
            LlCancel.Click += Cancel_Click;
            LlDelete.Click += Delete_Click;
        }
        public override void OnPause()
        {
            IbCancel.Click -= Cancel_Click;
            LlCancel.Click -= Cancel_Click;
            LlDelete.Click -= Delete_Click;
            base.OnPause();
        }
        private void Cancel_Click(object sender, EventArgs e)
        {
            Dismiss();
        }
        private void Delete_Click(object sender, EventArgs e)
        {
            // Nothing here dismisses the dialog, so it stays open after the callback runs.
            DeleteVaccinationPhotoAction?.Invoke(VaccinationPhoto);
        }
    }
}
