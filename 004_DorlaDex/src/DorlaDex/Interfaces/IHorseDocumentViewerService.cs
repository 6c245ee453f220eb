namespace DorlaDex.Interfaces
{
    /// <summary>
    /// Platform viewer for downloaded document parts and photos.
    /// </summary>
    public interface IHorseDocumentViewerService
    {
        void ShowPicture(string title, byte[] data);

        void ShowPDF(string title, byte[] documentBytes, string documentMimeType);
    }
}
