/*
 * Pairs a download's state with the path of its file.
 */
namespace DalviZo.Services
{
    public class DownloadFileTaskResult
    {
        public DownloadFileState State;
        public string FilePath;
    }
}
