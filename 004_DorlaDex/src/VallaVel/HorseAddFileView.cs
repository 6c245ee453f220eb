/*
 * Builds the entry for adding horse files by reusing the shared file-row layout from the base view
 * and replacing its document type, file name and status texts with fixed prompts.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace VallaVel
{
    public class HorseAddFileView : HorseBaseFileView
    {

        public HorseAddFileView(Context context) : base(context)
        {
        }
        public HorseAddFileView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
        public HorseAddFileView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }
        /// <summary>
        /// The base constructor has already inflated the row layout into this view, so each
        /// FindViewById below finds its child inside this row.
        /// </summary>
        public HorseAddFileView(DalviZo.HorseDocumentPart horseDocumentPart, HorseDetailsFilesForFragment parentFragment) : base(horseDocumentPart, parentFragment)
        {
            var textViewDocType = (TextView)FindViewById(Resource.Id.textView_horse_document_DocType);
            textViewDocType.Text = parentFragment.Context.GetString(Resource.String.add_horse_files);
            var textViewFileName = (TextView)FindViewById(Resource.Id.textView_horse_document_filename);
            textViewFileName.Text = parentFragment.Context.GetString(Resource.String.you_can_add_maximum_of_three_files);
            var status = (TextView)FindViewById(Resource.Id.textView_horse_document_status);
            status.Visibility = ViewStates.Visible;
            status.SetBackgroundResource(Resource.Drawable.orangetextview);
            // Reads the context through the field the base constructor stored, which holds the
            // same fragment as the parameter used above.
            status.Text = this.parentFragment.Context.GetString(Resource.String.instructions_required);

        }
    }
}
