/*
 * Holds MIME type strings for PDF and CSV downloads.
 */
namespace DorlaDex.Interfaces
{
    public class DownloadAcceptType
    {
        public const string PDF = "application/pdf";
        public const string CSV = "text/csv";
    }
}
