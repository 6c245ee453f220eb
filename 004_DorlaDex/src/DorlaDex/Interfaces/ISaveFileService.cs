/*
 * Lets shared code start platform downloads: a show report by show uid, any URL with extra request
 * headers, and cancellation of the current one.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DalviZo.Services;

namespace DorlaDex.Interfaces
{
    /// <summary>
    /// Platform download of files to the device.
    /// </summary>
    public interface ISaveFileService
    {
        Task<DownloadFileTaskResult> DownloadShowReportFile(int showUid, string fileName, string contentType, string acceptType);

        void CancelCurrentDownload();

        void DownloadFile(string fileUrl, string fileName, Dictionary<string, string> requestHeaderKeyValues);
    }
}
