/*
 * One document image in the vet-exam upload list, taken from in-memory bytes or from a URL.
 * Preview chooses the image source, and Number shows the Id as a list position such as "3.".
 */
using System.IO;
using DalviZo;
using DorlaDex.Controls;
using Plugin.Media.Abstractions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class VetExamUploadDocumentVM : BaseViewModel
    {
        public byte[] ImageData { get; set; }
        public string PictureUrl { get; set; }

        private string _filename;
        /// <summary>
        /// Notified, as it is renumbered with the id.
        /// </summary>
        public string Filename
        {
            get { return _filename; }
            set { SetProperty(ref _filename, value); }
        }

        private int _id = 0;
        public int Id 
        {
            get { return _id; }
            set 
            {
                // Number is derived from Id, so it is notified as well. For example, Id 3 makes
                // Number read "3.".
                SetProperty(ref _id, value);
                OnPropertyChanged(nameof(Number));
            }
        }

        public ImageSource Preview
        {
            get
            {
                // In-memory bytes take priority, and PictureUrl is used only when ImageData is
                // null. Each read builds a new ImageSource, and its factory opens a fresh
                // MemoryStream over the same bytes every time it is called.
                if (ImageData != null)
                {
                    return ImageSource.FromStream(() => new MemoryStream(ImageData));
                }
                else
                {
                    return ImageSource.FromUri(new System.Uri(PictureUrl));
                }
            }
        }

        public string Number => $"{Id}.";
    }
}
