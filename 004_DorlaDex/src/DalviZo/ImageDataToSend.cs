/*
 * Immutable holder for image bytes plus an optional key and file name, each null when omitted.
 */
namespace DalviZo
{
    public class ImageDataToSend
    {
        public readonly byte[] imageData;
        public readonly string imageDataKey;
        public readonly string imageName;

        public ImageDataToSend(byte[] imageData, string imageDataKey = null, string imageName = null)
        {
            this.imageData = imageData;
            this.imageDataKey = imageDataKey;
            this.imageName = imageName;
        }
    }
}
