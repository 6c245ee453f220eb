/*
 * Popup view model that sends or saves a show's report as PDF or CSV. The constructor fills the
 * title, venue name and date range from the given ShowViewModel and keeps it for the show UID and
 * file name. RefreshPageAsync fills the email entry with the user's main address. Both actions
 * follow one pattern: show the loaded view, call a service, hide the view, then alert the user.
 * Emails go through ShowService. Downloads go through a platform ISaveFileService from
 * DependencyService, and CancelDownloadCommand asks that service to stop the current download.
 */
using ObdeTix;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using DalviZo;
using System.Net.Http;
using DalviZo.Services;
using DorlaDex.Interfaces;
using Xamarin.Essentials;
using System.Drawing;
using ObdeTix.Extensions;

namespace DorlaDex.ViewModels.OCCheckOut
{
    public class DownloadReportPopupVM : BaseViewModel
    {
        private string _titleLabelText;
        public string TitleLabelText
        {
            get { return _titleLabelText; }
            set { SetProperty(ref _titleLabelText, value); }
        }

        private string _venueNameLabelText;
        public string VenueNameLabelText
        {
            get { return _venueNameLabelText; }
            set { SetProperty(ref _venueNameLabelText, value); }
        }

        private string _venueDateLabelText;
        public string VenueDateLabelText
        {
            get { return _venueDateLabelText; }
            set { SetProperty(ref _venueDateLabelText, value); }
        }

        /// <summary>
        /// PDF is the default format; the two format flags are kept opposite by their setters.
        /// </summary>
        private bool _pdfCheckBoxIsChecked = true;
        public bool PDFCheckBoxIsChecked
        {
            get { return _pdfCheckBoxIsChecked; }
            // Setting this also writes the inverse into the CSV field and raises its change, so
            // PDFCheckBoxIsChecked = false leaves CSV checked and both boxes refresh.
            set { SetProperty(ref _pdfCheckBoxIsChecked, value); _csvCheckBoxIsChecked = !value; OnPropertyChanged(nameof(CSVCheckBoxIsChecked)); }
        }

        private bool _csvCheckBoxIsChecked;
        public bool CSVCheckBoxIsChecked
        {
            get { return _csvCheckBoxIsChecked; }
            // Mirrors the PDF setter: CSVCheckBoxIsChecked = true sets the PDF field to false and
            // raises its change.
            set { SetProperty(ref _csvCheckBoxIsChecked, value); _pdfCheckBoxIsChecked = !value; OnPropertyChanged(nameof(PDFCheckBoxIsChecked)); }
        }

        private bool _loadedViewStackLayoutIsVisible;
        public bool LoadedViewStackLayoutIsVisible
        {
            get { return _loadedViewStackLayoutIsVisible; }
            // DownloadLayoutScrollViewIsVisible is computed from this flag, so its change is
            // raised here too; otherwise the download layout would not hide or show with the
            // loaded view.
            set { SetProperty(ref _loadedViewStackLayoutIsVisible, value); OnPropertyChanged(nameof(DownloadLayoutScrollViewIsVisible)); }
        }

        public bool DownloadLayoutScrollViewIsVisible => !LoadedViewStackLayoutIsVisible;

        private bool _enterYourEmailEntryIsVisible;
        public bool EnterYourEmailEnryIsVisible
        {
            get { return _enterYourEmailEntryIsVisible; }
            set { SetProperty(ref _enterYourEmailEntryIsVisible, value); }
        }

        private string _enterYourEmailEntryText;
        public string EnterYourEmailEntryText
        {
            get { return _enterYourEmailEntryText; }
            set { SetProperty(ref _enterYourEmailEntryText, value); }
        }

        private bool _emailEntryIsValid;
        public bool EmailEntryIsValid
        {
            get { return _emailEntryIsValid; }
            set { SetProperty(ref _emailEntryIsValid, value); }
        }

        private string _emailEntryErrorMessageLabelText;
        public string EmailEntryErrorMessageLabelText
        {
            get { return _emailEntryErrorMessageLabelText; }
            set { SetProperty(ref _emailEntryErrorMessageLabelText, value); }
        }

        private bool _sendFilesToEmailButtonIsVisible;
        public bool SendFilesToEmailButtonIsVisible
        {
            get { return _sendFilesToEmailButtonIsVisible; }
            set { SetProperty(ref _sendFilesToEmailButtonIsVisible, value); }
        }

        private bool _downloadToPhoneButtonIsVisible;
        public bool DownloadToPhoneButtonIsVisible
        {
            get { return _downloadToPhoneButtonIsVisible; }
            set { SetProperty(ref _downloadToPhoneButtonIsVisible, value); }
        }

        private bool _loadedViewCancelButtonIsVisible;
        public bool LoadedViewCancelButtonIsVisible
        {
            get { return _loadedViewCancelButtonIsVisible; }
            set { SetProperty(ref _loadedViewCancelButtonIsVisible, value); }
        }

        private string _downloadingLabelText;
        public string DownloadingLabelText
        {
            get { return _downloadingLabelText; }
            set { SetProperty(ref _downloadingLabelText, value); }
        }
        private readonly ShowViewModel _show;

        #region Commands

        /// <summary>
        /// Tapping a label only sets its flag to true; the setter then unchecks the other format.
        /// </summary>
        public Command PDFLabelTapCommand
        {
            get
            {
                return new Command(() =>
                {
                    PDFCheckBoxIsChecked = true;
                });
            }
        }
        public Command CSVLabelTapCommand
        {
            get
            {
                return new Command(() =>
                {
                    CSVCheckBoxIsChecked = true;
                });
            }
        }
        /// <summary>
        /// Each get builds a new command whose canExecute reads CanExecuteAsyncCommand.
        /// </summary>
        public AsyncCommand SendFilesToEmailButtonCommand
        {
            get
            {
                return new AsyncCommand(async () =>
                {
                    await SendFilesToEmailAsync();
                },
                canExecute: () =>
                {
                    return CanExecuteAsyncCommand;
                });
            }
        }

        /// <summary>
        /// Download the show report to the phone as a file
        /// </summary>
        public AsyncCommand DownloadToPhoneButtonCommand
        {
            get
            {
                return new AsyncCommand(async () =>
                {
                    await DownloadAsync();
                },
                canExecute: () =>
                {
                    return CanExecuteAsyncCommand;
                });
            }
        }

        /// <summary>
        /// Close the popup
        /// </summary>
        public AsyncCommand CancelCommand
        {
            get
            {
                return new AsyncCommand(async () =>
                {
                    await ClosePopupFunction();
                },
                canExecute: () =>
                {
                    return CanExecuteAsyncCommand;
                });
            }
        }
        
        /// <summary>
        /// Cancels the native download task
        /// </summary>
        public Command CancelDownloadCommand
        {
            get { return new Command(CancelDownload); }
        }

        #endregion

        #region Strings

        public string CancelLabel => "cancel".t();

        public string SendFileToEmailButtonText => "send_file_to_email".t();

        public string DownloadToPhoneButtonText => "download_file_to_phone".t();

        public string EnterYourEmailEntryPlaceholder => "download_report_popup_enter_email".t();

        public string FileFormatLabelText => "download_report_popup_file_format".t();

        public string PDFLabelText => "PDF";

        public string CSVLabelText => "CSV";

        #endregion

        public DownloadReportPopupVM(ShowViewModel show)
            : base()
        {
            // All three visibility flags start true; the loaded view starts hidden because its
            // flag defaults to false.
            TitleLabelText = "horse_movement_report_popup_title".t();
            EnterYourEmailEnryIsVisible = true;
            SendFilesToEmailButtonIsVisible = true;
            DownloadToPhoneButtonIsVisible = true;

            VenueNameLabelText = show.FullName;
            // Shown as "<start> - <end>" from the show's formatted dates.
            VenueDateLabelText = show.ShowDateStartFormatted + " - " + show.ShowDateEndFormatted;
            _show = show;
        }

        public override async Task RefreshPageAsync()
        {
            // The entry is filled only when the call succeeds. It takes the first email flagged
            // IsMain, or null if there is none.
            var userInformationsResult = await UserService.GetUserInformations();
            if (userInformationsResult.Success)
            {
                var userInformations = userInformationsResult.Result;
                string userEmail = userInformations?.Emails?.FirstOrDefault(email => email.IsMain == true)?.Email;

                EnterYourEmailEntryText = userEmail;
                // A blank or missing address leaves EmailEntryIsValid unchanged.
                if (!string.IsNullOrWhiteSpace(userEmail))
                {
                    EmailEntryIsValid = true;
                }
            }
        }

        public async Task SendFilesToEmailAsync()
        {
            DownloadingLabelText = "download_report_popup_sending".t();
            // The cancel button stays hidden while emailing because CancelDownload only reaches
            // the download service.
            LoadedViewCancelButtonIsVisible = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadedViewStackLayoutIsVisible = true;
            });

            string recipient = EnterYourEmailEntryText;
            string mimeType = "application/pdf";
            // The CSV choice sends text/csv here, while DownloadAsync uses text/plain as its MIME
            // type for CSV.
            if (CSVCheckBoxIsChecked)
            {
                mimeType = "text/csv";
            }

            var showService = new ShowService();
            var taskResult = await showService.SendShowReportEmail(_show.ShowUid, recipient, mimeType);

            // The loaded view is hidden before any alert, whether or not the send succeeded.
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadedViewStackLayoutIsVisible = false;
            });
            if (taskResult.Success)
            {
                // The success title is a format string that receives the recipient address.
                await Application.Current.MainPage.DisplayAlert(string.Format("download_report_popup_email_success_title".t(), recipient), "download_report_popup_email_success_body".t(), "ok".t());
                // The popup closes only after the success alert is dismissed; on failure it stays
                // open for a retry.
                await Device.InvokeOnMainThreadAsync(ClosePopupFunction);
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(string.Empty, "error_occurred".t(), "ok".t());
            }
        }

        public async Task DownloadAsync()
        {
            DownloadingLabelText = "download_report_popup_downloading".t();
            // Unlike emailing, a download shows the cancel button, which is bound to
            // CancelDownloadCommand.
            LoadedViewCancelButtonIsVisible = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                LoadedViewStackLayoutIsVisible = true;
            });

            string mimeType = "application/pdf";
            string uti = "application/pdf";
            string fileExtension = "pdf";
            // For CSV the MIME type is text/plain and the type identifier is text/csv; both go to
            // the save service.
            if (CSVCheckBoxIsChecked)
            {
                mimeType = "text/plain";
                uti = "text/csv";
                fileExtension = "csv";
            }
            // Name shape: "<venue slug>-<country NOC>-<start>-<end>-<UTC ticks>.<ext>". The ticks
            // keep repeated downloads from sharing a name, and a null venue name leaves that
            // segment empty, so the name begins with a dash.
            string fileName = $"{_show.VenueName?.GenerateSlug()}-{_show.Show.CountryNoc}-{_show.ShowDateStartFormattedAndCollapsed}-{_show.ShowDateEndFormattedAndCollapsed}-{DateTime.UtcNow.Ticks}.{fileExtension}";

            var fileDownloadTaskResult = await DependencyService.Get<ISaveFileService>().DownloadShowReportFile(_show.ShowUid, fileName, mimeType, uti);

            Device.BeginInvokeOnMainThread(() =>
            {
                LoadedViewStackLayoutIsVisible = false;
            });

            // The outcome comes from the service's State: Completed leads to sharing, Canceled
            // only hides the view, and Failed shows an error.
            switch (fileDownloadTaskResult.State)
            {
                case DownloadFileState.Completed:
                    // The popup closes before the completion alert. The alert's single button is
                    // labelled "open", and dismissing it opens the share sheet.
                    ClosePopupFunction();
                    await Application.Current.MainPage.DisplayAlert(string.Empty, "download_report_popup_download_complete".t(), "open".t());
                    // The 1x1 rectangle at the origin gives the share sheet a source area on
                    // platforms that present it as a popover.
                    var shareFileRequest = new ShareFileRequest()
                    {
                        Title = fileName,
                        File = new ShareFile(fileDownloadTaskResult.FilePath),
                        PresentationSourceBounds = new System.Drawing.Rectangle(0, 0, 1, 1)
                    };
                    await Share.RequestAsync(shareFileRequest);
                    break;

                case DownloadFileState.Canceled:
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        LoadedViewStackLayoutIsVisible = false;
                    });
                    break;

                case DownloadFileState.Failed:
                    await Application.Current.MainPage.DisplayAlert(string.Empty, "error_occurred".t(), "ok".t());
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The download task ends with the Canceled state, which DownloadAsync handles.
        /// </summary>
        private void CancelDownload()
        {
            var saveFileService = DependencyService.Get<ISaveFileService>();
            saveFileService.CancelCurrentDownload();
        }
    }
}
