using System.IO;
using DorlaDex;
using Xamarin.Forms;

namespace DalviZo
{
    /// <summary>
    /// One photo of a vaccination: either a document part already on the server (DocumentPart set,
    /// no Data) or a new picture (Data set). Also the row item of the photo list.
    /// </summary>
    public class VaccinationPhoto
    {
        /// <summary>
        /// Part name and file name of the upload, and the name the server deletes it by.
        /// </summary>
        public string Name { get; set; }
        public byte[] Data { get; set; }
        public HorseDocumentPart DocumentPart { get; set; }
        public int Index { get; set; }

        public bool PreviewImageIsVisible => Data != null;
        public bool OrderLabelIsVisible => !PreviewImageIsVisible;
        public string IndexLabelText => $"#{Index}";
        public ImageSource Preview => Data == null ? null : ImageSource.FromStream(() => new MemoryStream(Data));
        public Color HorseAppTextColor => CustomColors.HorseAppTextColor;

        public VaccinationPhoto(HorseDocumentPart documentPart, int index)
        {
            DocumentPart = documentPart;
            Name = documentPart?.DocName;
            Index = index;
        }

        /// <summary>
        /// A new picture is named after its position, e.g. "photo_3.jpg" for the third photo.
        /// </summary>
        public VaccinationPhoto(byte[] data, int index)
        {
            Data = data;
            Name = $"photo_{index}.jpg";
            Index = index;
        }
    }
}
