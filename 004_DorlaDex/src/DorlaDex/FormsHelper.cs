/*
 * Converts a plugin media file into an in-memory byte array; a null input yields null.
 */
using Plugin.Media.Abstractions;
using System.IO;

namespace DorlaDex;

internal class FormsHelper
{
    #region Methods

    public static byte[] MediaFileToByteArray(MediaFile mediaFile)
    {
        if (mediaFile is null)
        {
            return null;
        }

        using var memoryStream = new MemoryStream();
        mediaFile.GetStream().CopyTo(memoryStream);
        // The media file is disposed here, so callers must not use it afterwards.
        mediaFile.Dispose();

        return memoryStream.ToArray();
    }

    #endregion
}
