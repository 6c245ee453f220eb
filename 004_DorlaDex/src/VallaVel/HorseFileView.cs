/*
 * configHorseFile fills the row built by the base class from one document part. The label shows
 * the localized page kind, or the document name when the part has no HorseIdentityGender. The
 * badge shows the first state that matches, in the order uploading, refused, still to upload.
 */
using Android.Views;
using Android.Widget;
using DalviZo;
using ObdeTix.Extensions;

namespace VallaVel
{
    /// <summary>
    /// One page of a horse document in the documents list: its kind, file name and upload state.
    /// </summary>
    public class HorseFileView : HorseBaseFileView
    {
        public HorseFileView(HorseDocumentPart horseDocumentPart, HorseDetailsFilesForFragment parentFragment) : base(horseDocumentPart, parentFragment)
        {
        }

        /// <summary>
        /// Every branch sets the badge's visibility, so a refreshed row keeps no badge from an
        /// earlier state.
        /// </summary>
        public void configHorseFile(HorseDocumentPart horseDocumentPart)
        {
            var textViewDocType = (TextView)FindViewById(Resource.Id.textView_horse_document_DocType);
            var textViewFileName = (TextView)FindViewById(Resource.Id.textView_horse_document_filename);
            var status = (TextView)FindViewById(Resource.Id.textView_horse_document_status);

            textViewDocType.Text = horseDocumentPart.HorseIdentityGender?.LocalizedKeyLabel().t() ?? horseDocumentPart.DocName;
            textViewFileName.Text = horseDocumentPart.DocName;

            // A page being uploaded (with the share sent), refused or still to upload gets a badge; an uploaded page none.
            status.Visibility = ViewStates.Visible;
            if (horseDocumentPart.IsUploading)
            {
                // UploadProgress is a fraction and is truncated: 0.42 shows "42%", and 0.999 shows
                // 99%.
                status.Text = $"{"uploading".t()} {(int)(horseDocumentPart.UploadProgress * 100)}%";
                status.SetBackgroundResource(Resource.Drawable.blue_round_corner_button);
            }
            else if (horseDocumentPart.Status == DocumentPartStatus.Refused)
            {
                status.Text = "file_status_refused".t();
                status.SetBackgroundResource(Resource.Drawable.orangetextview);
            }
            else if (horseDocumentPart.IsUploadable && !horseDocumentPart.IsUploaded)
            {
                // This text comes from the Android string resources, not from the t() translations
                // used for the other badges.
                status.Text = parentFragment.Context.GetString(Resource.String.instructions_required);
                status.SetBackgroundResource(Resource.Drawable.orangetextview);
            }
            else
            {
                status.Visibility = ViewStates.Gone;
            }

            // Invisible rather than Gone keeps the arrow's space in the row when the user has no
            // access.
            DisclosureImage.Visibility = horseDocumentPart.HasAccess ? ViewStates.Visible : ViewStates.Invisible;
        }
    }
}
