/*
 * Builds one row of the bulk check-out list from a scanned horse. The constructor copies the
 * horse's identity and checkout date, then picks a bracketed status label and its colour. The
 * checkbox shows only for horses with no checkout date, and BulkCheckOutPageVM ignores taps on
 * rows without it.
 */
using System;
using ObdeTix.Extensions;
using DalviZo.RENDARIO;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class BulkCheckOutPageListItemVM : BaseViewModel
    {
        #region variables
        string _horseName;
        string _horseRendarioId;
        DateTime? _checkoutDate;
        bool _isChecked;
        bool _checkedOutLabelIsVisible;
        bool _checkBoxIsVisible;
        string _checkedOutLabel;
        Color _checkedOutLabelColor = Color.Gray;
        #endregion

        #region properties
        /// <summary>
        /// Nullable to match the source record; BulkCheckOutPageVM keeps only rows where it is set.
        /// </summary>
        public int? HorseUid { get; set; }
        public string HorseName
        {
            get => _horseName;
            set => SetProperty(ref _horseName, value);
        }
        public string HorseRendarioId
        {
            get => _horseRendarioId;
            set => SetProperty(ref _horseRendarioId, value);
        }
        public DateTime? CheckoutDate
        {
            get => _checkoutDate;
            set => SetProperty(ref _checkoutDate, value);
        }
        public bool IsChecked
        {
            get => _isChecked;
            set => SetProperty(ref _isChecked, value);
        }
        public bool CheckedOutLabelIsVisible
        {
            get => _checkedOutLabelIsVisible;
            set => SetProperty(ref _checkedOutLabelIsVisible, value);
        }
        public bool CheckBoxIsVisible
        {
            get => _checkBoxIsVisible;
            set => SetProperty(ref _checkBoxIsVisible, value);
        }
        public string CheckedOutLabel
        {
            get => _checkedOutLabel;
            set => SetProperty(ref _checkedOutLabel, value);
        }
        public Color CheckedOutLabelColor
        {
            get => _checkedOutLabelColor;
            set => SetProperty(ref _checkedOutLabelColor, value);
        }
        #endregion

        #region constructor
        public BulkCheckOutPageListItemVM(TemperatureCheckScannedHorse horse)
        {
            HorseUid = horse.HorseUid;
            HorseName = horse.HorseName;
            HorseRendarioId = horse.HorseRendarioId;
            CheckoutDate = horse.CheckoutDate;
            CheckBoxIsVisible = CheckoutDate == null;

            // With both bio-bubble dates present, the horse counts as checked out only if it has a
            // checkout date and its latest bubble checkout falls on or after its latest bubble
            // arrival. It counts as in the bubble when the latest arrival differs from the
            // examination date. Without both bubble dates, any checkout date means checked out.
            bool horseIsCheckedOut = false;
            bool horseIsInBioBubble = false;
            if (horse.MaxCheckoutDateInBioBubble != null &&
                horse.MaxArrivalDateInBioBubble != null)
            {
                // Compares calendar days only: an arrival and a checkout on the same day count as
                // checked out, and so does arrival on day 3 with checkout on day 5.
                if (CheckoutDate != null &&
                horse.MaxCheckoutDateInBioBubble.Value.Date >= horse.MaxArrivalDateInBioBubble.Value.Date)
                {
                    horseIsCheckedOut = true;
                }

                if (horse.MaxArrivalDateInBioBubble != horse.ExaminationDate)
                {
                    horseIsInBioBubble = true;
                }
            }
            else if (CheckoutDate != null)
            {
                horseIsCheckedOut = true;
            }

            // Priority is checked out, then in bubble, then plain arrival. The checked-out label
            // shows the row's CheckoutDate rather than the bubble checkout date.
            if (horseIsCheckedOut)
            {
                CheckedOutLabel = string.Format("checked_out".t(), CheckoutDate.Value.ToFormattedDate());
                CheckedOutLabelColor = Color.Green;
            }
            else if (horseIsInBioBubble)
            {
                CheckedOutLabel = string.Format("last_arrival_date".t(), horse.MaxArrivalDateInBioBubble.Value.ToFormattedDate());
                CheckedOutLabelColor = Color.Gray;
            }
            else
            {
                // If ExaminationDate is null, string.Format puts nothing in its place, so the
                // label holds only the translated text.
                CheckedOutLabel = string.Format("arrival_date".t(), horse.ExaminationDate?.ToFormattedDate());
                CheckedOutLabelColor = Color.Gray;
            }

            // Visibility is decided before the brackets are added, because "(" and ")" alone would
            // make the text non-empty. An empty label becomes "()".
            CheckedOutLabelIsVisible = !string.IsNullOrEmpty(CheckedOutLabel);
            CheckedOutLabel = $"({CheckedOutLabel})";
        }
        #endregion
    }
}
