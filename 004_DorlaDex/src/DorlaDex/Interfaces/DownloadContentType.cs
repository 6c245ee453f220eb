/*
 * Holds MIME type strings for PDF and CSV, with CSV given as text/plain.
 */
namespace DorlaDex.Interfaces
{
    public class DownloadContentType
    {
        public const string PDF = "application/pdf";
        public const string CSV = "text/plain";
    }
}
