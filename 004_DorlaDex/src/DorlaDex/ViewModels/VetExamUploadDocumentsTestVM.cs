/*
 * Manages a list of photo documents for a vet exam upload, along with localized labels and a PCR
 * test date. Images come from the camera or the gallery through the native features service,
 * either directly or after an action sheet choice. Each image becomes a VetExamUploadDocumentVM
 * numbered from 1 in the Documents collection. Removing a document renumbers the ones after it so
 * ids stay 1 to Count, which lets the next add use Count + 1 as its id. HasDocuments and
 * HasNotDocuments track whether the list is empty.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class VetExamUploadDocumentsTestVM : BaseViewModel
    {
        public ObservableCollection<VetExamUploadDocumentVM> Documents { get; } = new ObservableCollection<VetExamUploadDocumentVM>();

        public string AddADocument => "add_document".t();
        public string Cancel => "cancel".t();
        public string TakeAPicture => "horse_document_choose_get_image_from_take_photo".t();
        public string SearchInYouFiles => "horse_document_choose_get_image_from_library".t();

        public string TestPCREnterDateTimeLabel => "pcr_test_enter_date_time".t();

        public string UploadNewLabel => "upload_new".t();

        private bool _hasDocuments;
        public bool HasDocuments
        {
            get
            {
                return _hasDocuments;
            }
            set
            {
                SetProperty(ref _hasDocuments, value);
                // HasNotDocuments is computed from HasDocuments, so it is renotified here.
                OnPropertyChanged("HasNotDocuments");
            }
        }

        public bool HasNotDocuments => !HasDocuments;

        private DateTime? _docDate;
        public DateTime? DocDate
        {
            get
            {
                return _docDate;
            }
            set
            {
                SetProperty(ref _docDate, value);
            }
        }

        private string _docDateStringFormat;
        public string DocDateStringFormat
        {
            get
            {
                return _docDateStringFormat;
            }
            set
            {
                SetProperty(ref _docDateStringFormat, value);
            }
        }

        /// <summary>
        /// Each read of these properties builds a new command; RemoveDocCommand takes the document
        /// id as its parameter.
        /// </summary>
        public Command AddDocCommand => new Command(async () => await AddDocAsync());
        public Command AddDocFromCameraCommand => new Command(async () => await AddDocFromCameraAsync());
        public Command AddDocFromGalleryCommand => new Command(async () => await AddDocFromGalleryAsync());
        public Command<int> RemoveDocCommand => new Command<int>(async (id) => await RemoveDocAsync(id));

        public async Task AddDocAsync()
        {
            // The action sheet returns the chosen button's text; any other result, such as Cancel,
            // adds nothing.
            var addDocState = await Application.Current.MainPage.DisplayActionSheet(AddADocument, Cancel, null, new[] { TakeAPicture, SearchInYouFiles });

            if (addDocState == TakeAPicture)
            {
                await AddDocFromCameraAsync();
            }
            else if (addDocState == SearchInYouFiles)
            {
                await AddDocFromGalleryAsync();
            }
        }
        #region MyRegion

        /// <summary>
        /// Copies the stream in 16 KB chunks until Read returns 0 and returns all bytes read; an
        /// already exhausted stream yields an empty array.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        #endregion

        public async Task AddDocFromCameraAsync()
        {            
            var image = await _nativeFeaturesService.GetImageFromCamera();

            // A null image leaves the list unchanged.
            if (image == null)
                return;

            // The collection is bound to the UI, so it is changed on the main thread.
            await Device.InvokeOnMainThreadAsync(() =>
            {
                var imageData = image.Data;
                // Ids stay contiguous from 1, so Count + 1 is the next free id: with three
                // documents the new one is 4, named Document_4.jpeg.
                int newId = Documents.Count() + 1;
                // The file name follows the id, and is renumbered with it.
                Documents.Add(new VetExamUploadDocumentVM { Id = newId, ImageData = imageData, Filename = $"Document_{newId}.jpeg" });
                this.HasDocuments = true;
            });
        }

        public async Task AddDocFromGalleryAsync()
        {
            
            var image = await _nativeFeaturesService.GetImageFromGallery();

            // Same null handling as the camera path.
            if (image == null)
                return;

            await Device.InvokeOnMainThreadAsync(() =>
            {
                var imageData = image.Data;
                int newId = Documents.Count() + 1;
                Documents.Add(new VetExamUploadDocumentVM { Id = newId, ImageData = imageData, Filename = $"Document_{newId}.jpeg" });
                this.HasDocuments = true;
            });
        }

        /// <summary>
        /// Shows the loader while the document with the given id is looked up; an unknown id
        /// changes nothing.
        /// </summary>
        public async Task RemoveDocAsync(int id)
        {

            ShowLoaderOnMainThread();
            await Task.Run(() =>
            {
                var docToRemove = Documents.Where(a => a.Id == id).FirstOrDefault();

                if (docToRemove != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Documents.Remove(docToRemove);

                        // Emptying the list sets HasDocuments back to false.
                        if (Documents.Count == 0)
                        {
                            this.HasDocuments = false;
                        }
                        else
                        {
                            // Every later document moves down one and is renamed to match:
                            // removing id 2 from ids 1 to 4 leaves ids 1, 2, 3, and the former 3
                            // and 4 become Document_2.jpeg and Document_3.jpeg.
                            Documents.Where(a => a.Id > id).ToList().ForEach(a => { a.Id = a.Id - 1; a.Filename = $"Document_{a.Id}.jpeg"; });
                        }
                    });
                }
            });
            HideLoaderOnMainThread();

        }
    }
}
