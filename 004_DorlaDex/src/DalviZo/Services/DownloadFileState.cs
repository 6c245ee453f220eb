namespace DalviZo.Services
{
    /// <summary>
    /// Outcome of a file download.
    /// </summary>
    public enum DownloadFileState
    {
        Completed,
        Canceled,
        Failed
    }
}
