/*
 * Turns one Scan into a list row. The constructor builds a localized title from the location name
 * and a detail text from the optional movement type, the UTC date and the optional person id.
 * IsChecked keeps the checkmark icon in step with the selection that HorseRecordsPageVM toggles.
 */
using DalviZo;
using DalviZo.Enums;
using static DalviZo.Scan;
using Xamarin.Forms;
using static ObdeTix.Extensions.StringExtensions;

namespace DorlaDex.ViewModels.HorseMovements
{
    public class ScanVM : BaseViewModel
    {
        private string _titleLabelText;

        public string TitleLabelText
        {
            get => _titleLabelText;
            set => SetProperty(ref _titleLabelText, value);
        }

        private string _detailLabelText;

        public string DetailLabelText
        {
            get => _detailLabelText;
            set => SetProperty(ref _detailLabelText, value);
        }

        private bool _detailLabelIsVisible;

        public bool DetailLabelIsVisible
        {
            get => _detailLabelIsVisible;
            set => SetProperty(ref _detailLabelIsVisible, value);
        }

        private bool _isCheckedImageIsVisible;

        public bool IsCheckedImageIsVisible
        {
            get => _isCheckedImageIsVisible;
            set => SetProperty(ref _isCheckedImageIsVisible, value);
        }

        private string _isCheckedImageSource;

        public string IsCheckedImageSource
        {
            get => _isCheckedImageSource;
            set => SetProperty(ref _isCheckedImageSource, value);
        }

        private bool _isChecked;

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                SetProperty(ref _isChecked, value);
                // The icon name is derived from the stored field after SetProperty, so it follows
                // every assignment, including the first one from the constructor.
                IsCheckedImageSource = _isChecked ? "ico_checkmark_active" : "ico_checkmark_unactive";
            }
        }

        public Scan Scan { get; }

        public ScanVM(Scan scan, bool isChecked)
        {
            Scan = scan;
            TitleLabelText = scan.GpsLocationName.t();
            var scanDateTimeUTCFormatted= scan.ScanDateTimeUTC.Formatted(DateTimeFormatStyleEnum.DateAndTimeUTC);
            // A blank or whitespace id adds nothing. Otherwise the suffix is a space, the
            // translated by, a space and the id.
            var personFEIID = string.IsNullOrWhiteSpace(scan.PersonFEIID)
                ? string.Empty
                : " " + "by".t() + " " + scan.PersonFEIID;

            // An Unknown movement type adds no line. Any other type puts its localized name in
            // brackets on a first line ending in a newline.
            if (scan.MovementType != MovementTypeEnum.Unknown)
                DetailLabelText = $"[{scan.MovementType.LocalizedName()}]\n";
            else
                DetailLabelText = "";

            DetailLabelIsVisible = true;

            // The date and optional person suffix follow the type line, giving a bracketed type
            // above a line with the date followed by by and the id.
            DetailLabelText += $"{scanDateTimeUTCFormatted}{personFEIID}";

            IsCheckedImageIsVisible = true;
            // Set last, so the checkmark icon is filled from the starting state.
            this.IsChecked = isChecked;
        }
    }
}
