/*
 * A display model for an expired vet-exam test. It holds the last test date, shown as formatted
 * UTC text or null when there is no date. It also holds a document, a flag for showing the
 * previous test, and a command that downloads a given document.
 */
using ObdeTix.Extensions;
using DorlaDex.Helpers;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class VetExamExpiredTestVM : BaseViewModel
    {
        public string LastTestDateLabel => ("last_test_date").t();
        public System.DateTime? TestDate { get; set; }
        public string TestDateStr => TestDate?.ToFormattedDateTimeUTC();

        public VetExamDocumentVM VetExamDocumentVM { get; set; }

        public bool DisplayPreviousTest { get; set; }

        public Command<VetExamDocumentVM> DownloadCommand => new Command<VetExamDocumentVM>(async (doc) => await DownloadDocumentHelper.DownloadDocument(doc));
    }
}
