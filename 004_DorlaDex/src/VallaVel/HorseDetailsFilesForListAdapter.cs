/*
 * Feeds the files list: a fixed block of STATIC_CELLS_NUMBER header rows, one row per document
 * part, and an add row while the document is not fully uploaded and not refused. The fragment
 * replaces the document through MyHorseDocument, which swaps it and redraws on the UI thread, also
 * refreshing the upload counter in row 2. List positions map to part indexes by subtracting
 * STATIC_CELLS_NUMBER, the same mapping the fragment uses for taps.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.Content;
using DalviZo;

namespace VallaVel
{
    public class HorseDetailsFilesForListAdapter : BaseAdapter<HorseDocumentPart>
    {
        HorseDocument horseDocument;
        HorseDetailsFilesForFragment parentFragment;
        readonly LayoutInflater LayoutInflater;

        /// <summary>
        /// Counter view from row 2, kept so MyHorseDocument can update it without rebuilding the
        /// row; null until row 2 is built.
        /// </summary>
        TextView headerCountDocumentsFinished;

        public HorseDetailsFilesForListAdapter(HorseDetailsFilesForFragment parentFragment, HorseDocument horseDocument)
        {
            this.horseDocument = horseDocument;
            this.parentFragment = parentFragment;

            LayoutInflater = LayoutInflater.From(parentFragment.Activity);
        }

        public HorseDocument MyHorseDocument
        {
            get => horseDocument;
            set
            {
                // The document is swapped inside the UI-thread action, so a caller on a pool
                // thread sees the new value only once that action has run.
                parentFragment.Activity.RunOnUiThread(() =>
                {
                    horseDocument = value;
                    NotifyDataSetChanged();
                    if (headerCountDocumentsFinished != null)
                    {
                        setHeaderData();
                    }
                });
            }
        }

        /// <summary>
        /// For example, with two parts and a document not yet complete, Count is
        /// STATIC_CELLS_NUMBER + 3, the last row being the add row.
        /// </summary>
        public override int Count => ObdeTix_Application.STATIC_CELLS_NUMBER + horseDocument.Parts.Count + (horseDocument.IsFullDocumentUploadedAndNotRefused ? 0 : 1);

        public override bool IsEnabled(int position)
        {
            // Header rows are disabled, so the ListView does not deliver taps on them as item
            // clicks.
            return position > ObdeTix_Application.STATIC_CELLS_NUMBER - 1;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Position STATIC_CELLS_NUMBER + k returns Parts[k]; a negative position is read as index
        /// 0.
        /// </summary>
        public override HorseDocumentPart this[int index] => horseDocument.Parts[index >= 0 ? index - ObdeTix_Application.STATIC_CELLS_NUMBER : 0];

        public void setHeaderData()
        {
            // headerCountDocumentsFinished is set only when row 2 is built, so this must not run
            // before row 2 has been drawn.
            headerCountDocumentsFinished.Text = $"{this.horseDocument.NumberPartsRequiredUploaded:D} / {this.horseDocument.NumberPartsRequired:D}";
            headerCountDocumentsFinished.TextAlignment = TextAlignment.Center;

            // Green marks a validated document, blue any other.
            if (horseDocument.IsValidated)
            {
                headerCountDocumentsFinished.SetBackgroundResource(Resource.Drawable.green_round_corner_button);
            }
            else
            {
                headerCountDocumentsFinished.SetBackgroundResource(Resource.Drawable.blue_round_corner_button);
            }
        }

        /// <summary>
        /// Types 0 to 2 are the three header rows, 3 covers every later row when there are no
        /// parts, and 4 covers part rows and the add row otherwise; ViewTypeCount must stay at 5 to
        /// match.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            if (position == 0)
            {
                return 0;
            }
            else if (position == 1)
            {
                return 1;
            }
            else if (position == 2)
            {
                return 2;
            }
            else if (position > 2 && this.horseDocument.Parts.Count == 0)
            {
                return 3;
            }
            return 4;
        }

        public override int ViewTypeCount => 5;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            // Header rows are inflated anew on each call instead of reusing convertView; the tags
            // set on them mark them as headers.
            if (position == 0)
            {
                View v = LayoutInflater.Inflate(Resource.Layout.row_detail_header_files, parent, false);
                if (horseDocument.Horse.IsHorseDocumentForEntries)
                {
                    v.FindViewById<TextView>(Resource.Id.tvHorseOwnerTitle).Text = parentFragment.Context.GetString(Resource.String.SearchInEntryLists);
                    v.FindViewById<TextView>(Resource.Id.tvHorseOwnerTitle).SetBackgroundResource(Resource.Drawable.green_round_corner_button_corner_up);
                }
                else
                {
                    v.FindViewById<TextView>(Resource.Id.tvHorseOwnerTitle).Text = parentFragment.Context.GetString(Resource.String.search_result_list_position_title_horse);
                    v.FindViewById<TextView>(Resource.Id.tvHorseOwnerTitle).SetBackgroundResource(Resource.Drawable.blue_round_corner_button_corner_up);
                }
                v.Tag = "horseDetailsHeader";
                return v;
            }
            else if (position == 1)
            {
                view = LayoutInflater.Inflate(Resource.Layout.fragment_horse_document_header, parent, false);
                // Building row 1 also asks the horse details fragment to fill the header and the
                // profile page to refresh, when either exists.
                ObdeTix_Application.Instance.HorseDetailsFragment?.FillView(parentFragment.Context, position, view, horseDocument.Horse);
                ObdeTix_Application.Instance.HorseProfilePage?.RefreshHorseDetails(horseDocument.Horse);
                return view;
            }
            else if (position == 2)
            {
                View v = LayoutInflater.Inflate(Resource.Layout.row_detail_header, parent, false);
                var title = v.FindViewById<TextView>(Resource.Id.title);
                title.Text = string.Format(title.Text, AndroidUtils.T(this.horseDocument.LocalizedKeyHorseDocumentType()).ToUpper());
                // Stores the counter view so that later MyHorseDocument updates can refresh it;
                // from here on setHeaderData has a view to write to.
                headerCountDocumentsFinished = v.FindViewById<TextView>(Resource.Id.tvHorseOwnerTitle);
                setHeaderData();
                v.Tag = "headerView";
                return v;
            }
            else if (position == (ObdeTix_Application.STATIC_CELLS_NUMBER + horseDocument.Parts.Count) && !this.horseDocument.IsFullDocumentUploadedAndNotRefused)
            {
                // The add row has no part behind it, so it is built with a null part.
                return new HorseAddFileView((HorseDocumentPart)null, parentFragment);
            } else if(this.horseDocument.Parts.Count == 0)
            {
                // With no parts, any row that is not a header or the add row shows the no-document
                // message.
                return new TextView(this.parentFragment.Context)
                {
                    Text = this.parentFragment.Context.GetString(Resource.String.document_details_required_no_document),
                    Gravity = GravityFlags.Center
                };
            }
            else
            {
                // convertView is reused only if it is already a HorseFileView; anything else,
                // including a header or message view, is replaced, and the view is then filled
                // with this position's part.
                if ((view == null || (view.Tag != null && (view.Tag.Equals("headerView") || view.Tag.Equals("horseDetailsHeader") || view.Tag.Equals("noDocumentView")))) || !view.GetType().Equals(typeof(HorseFileView)))
                {
                    view = new HorseFileView(this[position], parentFragment);
                }
                (view as HorseFileView).configHorseFile(this[position]);
            }
            return view;
        }
    }
}
