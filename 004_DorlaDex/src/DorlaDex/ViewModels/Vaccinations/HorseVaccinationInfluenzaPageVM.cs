using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DalviZo;
using DalviZo.Enums;
using DalviZo.Services;
using DorlaDex.Helpers;
using DorlaDex.Interfaces;
using DorlaDex.Pages.Vaccinations;
using DorlaDex.Popups.Vaccinations;
using DorlaDex.ViewModels.Reusable.CustomFormsVM;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.Vaccinations
{
    /// <summary>
    /// Page VM for an influenza vaccination
    /// </summary>
    public class HorseVaccinationInfluenzaPageVM : BaseHorseVaccinationDetailsVM
    {
        #region Data-bound properties

        /// <summary>
        /// LayoutState of the top part of the form
        /// </summary>
        public LayoutState FormsState
        {
            get => _formsState;
            set
            {
                SetProperty(ref _formsState, value);
            }
        }

        /// <summary>
        /// LayoutState of the photos and documents
        /// </summary>
        public LayoutState DocumentsPhotosState
        {
            get => _documentsPhotosState;
            set
            {
                SetProperty(ref _documentsPhotosState, value);
            }
        }

        /// <summary>
        /// Current state of the photos and documents switch (either display button or list of documents)
        /// </summary>
        public string DocumentsPhotosCurrentState
        {
            get => _documentsPhotosCurrentState;
            set
            {
                SetProperty(ref _documentsPhotosCurrentState, value);
            }
        }

        /// <summary>
        /// Source of the status popup button
        /// </summary>
        public string VaccinationStatusImageButtonSource
        {
            get => _vaccinationStatusImageButtonSource;
            set
            {
                SetProperty(ref _vaccinationStatusImageButtonSource, value);
            }
        }

        /// <summary>
        /// Tint color status popup button
        /// </summary>
        public Color VaccinationStatusImageButtonTintColor
        {
            get => _vccinationStatusImageButtonTintColor;
            set
            {
                SetProperty(ref _vccinationStatusImageButtonTintColor, value);
            }
        }

        /// <summary>
        /// View model of the status entry
        /// </summary>
        public InlineEntryVM StatusEntryVM
        {
            get => _statusEntryVM;
            set
            {
                SetProperty(ref _statusEntryVM, value);
            }
        }

        /// <summary>
        /// View model of the type entry
        /// </summary>
        public InlineEntryVM TypeEntryVM
        {
            get => _typeEntryVM;
            set
            {
                SetProperty(ref _typeEntryVM, value);
            }
        }

        /// <summary>
        /// View model of the course pickerview
        /// </summary>
        public InlineAdvancedPickerVM CourseAdvancedPickerVM
        {
            get => _courseAdvancedPickerVM;
            set
            {
                SetProperty(ref _courseAdvancedPickerVM, value);
            }
        }

        /// <summary>
        /// View model of the brand pickerview
        /// </summary>
        public InlineAdvancedPickerVM BrandAdvancedPickerVM
        {
            get => _brandAdvancedPickerVM;
            set
            {
                SetProperty(ref _brandAdvancedPickerVM, value);
            }
        }

        /// <summary>
        /// View model of the other brand entry
        /// </summary>
        public InlineEntryVM OtherBrandEntryVM
        {
            get => _otherBrandEntryVM;
            set
            {
                SetProperty(ref _otherBrandEntryVM, value);
            }
        }


        /// <summary>
        /// View model of the batch number entry
        /// </summary>
        public InlineEntryVM BatchNumberEntryVM
        {
            get => _batchNumberEntryVM;
            set
            {
                SetProperty(ref _batchNumberEntryVM, value);
            }
        }

        /// <summary>
        /// View model of the creation type entry
        /// </summary>
        public InlineEntryVM CreationTypeEntryVM
        {
            get => _creationTypeEntryVM;
            set
            {
                SetProperty(ref _creationTypeEntryVM, value);
            }
        }

        /// <summary>
        /// Text of the vaccine name (i.e. "Influenza" at the top of the form)
        /// </summary>
        public string VaccineNameLabelText
        {
            get => _vaccineNameLabelText;
            set
            {
                SetProperty(ref _vaccineNameLabelText, value);
            }
        }

        /// <summary>
        /// Whether the vaccineNameLabel is visible or not
        /// </summary>
        public bool VaccineNameIsVisible
        {
            get => _vaccineNameIsVisible;
            set
            {
                SetProperty(ref _vaccineNameIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the course pickerview is visible or not
        /// </summary>
        public bool CoursePickerViewIsVisible
        {
            get => _coursePickerViewIsVisible;
            set
            {
                SetProperty(ref _coursePickerViewIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the brand pickerview is visible or not
        /// </summary>
        public bool BrandPickerViewIsVisible
        {
            get => _brandPickerViewIsVisible;
            set
            {
                SetProperty(ref _brandPickerViewIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the other brand entry is visible or not
        /// </summary>
        public bool OtherBrandEntryViewIsVisible
        {
            get => _otherBrandEntryViewIsVisible;
            set
            {
                SetProperty(ref _otherBrandEntryViewIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the batch number entry is visible or not
        /// </summary>
        public bool BatchNumberEntryViewIsVisible
        {
            get => _batchNumberEntryViewIsVisible;
            set
            {
                SetProperty(ref _batchNumberEntryViewIsVisible, value);
            }
        }

        /// <summary>
        /// Text of the administration date entry
        /// </summary>
        public string AdministrationDateEntryText
        {
            get => _administrationDateEntryText;
            set
            {
                SetProperty(ref _administrationDateEntryText, value);
            }
        }

        /// <summary>
        /// Placeholder of the administration date entry
        /// </summary>
        public string AdministrationDateEntryPlaceholder
        {
            get => _administrationDateEntryPlaceholder;
            set
            {
                SetProperty(ref _administrationDateEntryPlaceholder, value);
            }
        }

        /// <summary>
        /// Placeholder color of the administration date entry
        /// </summary>
        public Color AdministrationDateEntryPlaceholderColor
        {
            get => _administrationDateEntryPlaceholderColor;
            set
            {
                SetProperty(ref _administrationDateEntryPlaceholderColor, value);
            }
        }

        /// <summary>
        /// Date of the administration date entry picker
        /// </summary>
        public DateTime? AdministrationDatePickerDT
        {
            get => _administrationDatePickerDT;
            set
            {
                SetProperty(ref _administrationDatePickerDT, value);
            }
        }

        /// <summary>
        /// Maximum date of the administration date entry picker
        /// </summary>
        public DateTime? AdministrationDateMaximumDate
        {
            get => _administrationDateMaximumDate;
            set
            {
                SetProperty(ref _administrationDateMaximumDate, value);
            }
        }

        /// <summary>
        /// Whether the administration date entry is enabled or not
        /// </summary>
        public bool AdministrationDateEntryIsEnabled
        {
            get => _administrationDateEntryIsEnabled;
            set
            {
                SetProperty(ref _administrationDateEntryIsEnabled, value);
            }
        }

        /// <summary>
        /// Whether the administration date entry is visible or not
        /// </summary>
        public bool AdministrationDateEntryViewIsVisible
        {
            get => _administrationDateEntryViewIsVisible;
            set
            {
                SetProperty(ref _administrationDateEntryViewIsVisible, value);
            }
        }

        /// <summary>
        /// Alignment of the administration date entry
        /// </summary>
        public TextAlignment AdministrationDateEntryTextAlignment
        {
            get => _administrationDateEntryTextAlignment;
            set
            {
                SetProperty(ref _administrationDateEntryTextAlignment, value);
            }
        }

        /// <summary>
        /// Whether the previous arrow is visible or not
        /// </summary>
        public bool PreviousStackLayoutIsVisible
        {
            get => _previousStackLayoutIsVisible;
            set
            {
                SetProperty(ref _previousStackLayoutIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the next arrow is visible or not
        /// </summary>
        public bool NextStackLayoutIsVisible
        {
            get => _nextStackLayoutIsVisible;
            set
            {
                SetProperty(ref _nextStackLayoutIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the status entry is visible or not
        /// </summary>
        public bool StatusEntryViewIsVisible
        {
            get => _statusEntryViewIsVisible;
            set
            {
                SetProperty(ref _statusEntryViewIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the type entry is visible or not
        /// </summary>
        public bool TypeEntryViewIsVisible
        {
            get => _typeEntryViewIsVisible;
            set
            {
                SetProperty(ref _typeEntryViewIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the creation type entry is visible or not
        /// </summary>
        public bool CreationTypeEntryViewIsVisible
        {
            get => _creationTypeEntryViewIsVisible;
            set
            {
                SetProperty(ref _creationTypeEntryViewIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the entire "Navigation between vaccinations" absolute layout is visible or not
        /// </summary>
        public bool NavigateBetweenVaccinationsAbsoluteLayoutIsVisible
        {
            get => _navigateBetweenVaccinationsAbsoluteLayoutIsVisible;
            set
            {
                SetProperty(ref _navigateBetweenVaccinationsAbsoluteLayoutIsVisible, value);
            }
        }

        /// <summary>
        /// Background color of the cancel button
        /// </summary>
        public Color CancelButtonBackgroundColor
        {
            get => _cancelButtonBackgroundColor;
            set
            {
                SetProperty(ref _cancelButtonBackgroundColor, value);
            }
        }

        /// <summary>
        /// Background color of the delete button
        /// </summary>
        public Color DeleteButtonBackgroundColor
        {
            get => _deleteButtonBackgroundColor;
            set
            {
                SetProperty(ref _deleteButtonBackgroundColor, value);
            }
        }

        /// <summary>
        /// Background color of the save button
        /// </summary>
        public Color SaveButtonBackgroundColor
        {
            get => _saveButtonBackgroundColor;
            set
            {
                SetProperty(ref _saveButtonBackgroundColor, value);
            }
        }

        /// <summary>
        /// Background color of the submit button
        /// </summary>
        public Color SubmitButtonBackgroundColor
        {
            get => _submitButtonBackgroundColor;
            set
            {
                SetProperty(ref _submitButtonBackgroundColor, value);
            }
        }

        /// <summary>
        /// The photos of the vaccination
        /// </summary>
        public ObservableCollection<VaccinationPhoto> VaccinationPhotos => _vaccinationPhotos;

        /// <summary>
        /// Whether the remove button of a photo in the photo list is visible or not
        /// </summary>
        public bool RemovePictureImageIsVisible
        {
            get => _removePictureImageIsVisible;
            set
            {
                SetProperty(ref _removePictureImageIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the cancel button is visible or not
        /// </summary>
        public bool CancelButtonIsVisible => (CurrentFormMode == VaccinationFormMode.Create
            || (CurrentFormMode == VaccinationFormMode.EditOrConsult && HorseVaccinationService.CurrentVaccination.Status == VaccinationStatusEnum.Draft));

        /// <summary>
        /// Whether the cancel button is enabled or not
        /// </summary>
        public bool CancelButtonIsEnabled
        {
            get => _cancelButtonIsEnabled;
            set
            {
                SetProperty(ref _cancelButtonIsEnabled, value);
            }
        }

        /// <summary>
        /// Whether the delete button is visible or not
        /// </summary>
        public bool DeleteButtonIsVisible => (CurrentFormMode == VaccinationFormMode.EditOrConsult && HorseVaccinationService.CurrentVaccination.Status == VaccinationStatusEnum.Draft);

        /// <summary>
        /// Whether the "Add more" block is visible or not
        /// </summary>
        public bool AddMoreStackLayoutIsVisible
        {
            get => _addMoreStackLayoutIsVisible;
            set
            {
                SetProperty(ref _addMoreStackLayoutIsVisible, value);
            }
        }

        /// <summary>
        /// Whether the save (draft) button is visible or not
        /// </summary>
        public bool SaveDraftButtonIsVisible => (CurrentFormMode == VaccinationFormMode.Create && HorseVaccinationService.CurrentVaccination.IsHistory == false);

        /// <summary>
        /// Whether the save (draft) button is enabled or not
        /// </summary>
        public bool SaveDraftButtonIsEnabled => SaveDraftButtonIsVisible && !_formDataModel.HasNewDocuments;

        /// <summary>
        /// Whether the submit button is visible or not
        /// </summary>
        public bool SubmitButtonIsVisible => (CurrentFormMode == VaccinationFormMode.Create
            || (CurrentFormMode == VaccinationFormMode.EditOrConsult && HorseVaccinationService.CurrentVaccination.Status == VaccinationStatusEnum.Draft));

        /// <summary>
        /// Whether the submit button is enabled or not
        /// </summary>
        public bool SubmitButtonIsEnabled => (SubmitButtonIsVisible && (HorseVaccinationService.CurrentVaccination.IsHistory == true || _formDataModel.HasNewDocuments));

        /// <summary>
        /// Documents of the vaccination
        /// </summary>
        public ObservableCollection<VaccinationPhoto> Documents => _documents;

        /// <summary>
        /// Command executed when an image is clicked
        /// </summary>
        public Command<VaccinationPhoto> ImageClickedCommand => new Command<VaccinationPhoto>(ShowVaccinationPhoto);

        /// <summary>
        /// Command executed when a picture needs to removed
        /// </summary>
        public AsyncCommand<VaccinationPhoto> RemovePictureCommand => new AsyncCommand<VaccinationPhoto>(RemovePicture, _ => CanExecuteAsyncCommand);

        /// <summary>
        /// Command executed when the user wants to take a photo
        /// </summary>
        public Command TakeAPhotoButtonCommand => new Command(() => { TakeAPhoto(); });

        /// <summary>
        /// Command executed when the user wants to choose photos from the library
        /// </summary>
        public Command SearchFromLibraryButtonCommand => new Command(() => { SearchFromLibrary(); });

        /// <summary>
        /// Command executed when the user goes to back to the vaccination list
        /// </summary>
        public Command CancelButtonCommand => new Command(OnClickCancel);

        /// <summary>
        /// Command executed when the user deletes the draft
        /// </summary>
        public AsyncCommand DeleteButtonCommand => new AsyncCommand(OnClickDelete, _ => CanExecuteAsyncCommand);

        /// <summary>
        /// Command executed when the user saves the draft
        /// </summary>
        public AsyncCommand SaveDraftButtonCommand => new AsyncCommand(OnClickSaveDraftOrSubmit, _ => CanExecuteAsyncCommand);

        /// <summary>
        /// Command executed when the user submits the vaccination
        /// </summary>
        public AsyncCommand SubmitButtonCommand => new AsyncCommand(OnClickSaveDraftOrSubmit, _ => CanExecuteAsyncCommand);

        /// <summary>
        /// Command executed when the user wants to add more pictures
        /// </summary>
        public Command AddMoreButtonTappedCommand => new Command(() => { AddMorePicture(); });

        /// <summary>
        /// Command executed when the user taps the vaccination status button
        /// </summary>
        public Command VaccinationStatusImageButtonCommand => new Command(ShowVaccinationStatusPopupPage);

        /// <summary>
        /// Command executed when the user tapped the previous vaccination button
        /// </summary>
        public AsyncCommand PreviousButtonCommand => new AsyncCommand(GoToThePreviousVaccination, _ => CanExecuteAsyncCommand);

        /// <summary>
        /// Command executed when the user tapped the next vaccination button
        /// </summary>
        public AsyncCommand NextButtonCommand => new AsyncCommand(GoToTheNextVaccination, _ => CanExecuteAsyncCommand);

        #endregion

        #region Read-only properties

        /// <summary>
        /// String to use for the previous arrow label's text
        /// </summary>
        public string PreviousLabelText => "previous".t();

        /// <summary>
        /// String to use for the next arrow label's text
        /// </summary>
        public string NextLabelText => "next".t();

        /// <summary>
        /// String to use for the administration date label's text
        /// </summary>
        public string AdministrationDateLabelText => "administration_date".t();

        /// <summary>
        /// Label at the top of the add more block
        /// </summary>
        public string UploadPassportLabelText => "please_upload_all_the_passport".t();

        /// <summary>
        /// String to use for the cancel button's text
        /// </summary>
        public string CancelButtonText => "cancel".t();

        /// <summary>
        /// String to use for the delete button's text
        /// </summary>
        public string DeleteButtonText => "delete".t();

        /// <summary>
        /// String to use for the save (draft) button's text
        /// </summary>
        public string SaveDraftButtonText => "save".t();

        /// <summary>
        /// String to use for the submit button's text
        /// </summary>
        public string SubmitButtonText => "submit".t();

        /// <summary>
        /// String to use for the add more label's text
        /// </summary>
        public string AddMoreLabelText => "add_more".t();

        #endregion

        #region Business logic

        /// <summary>
        /// Private list of VaccinationPhotos
        /// </summary>
        private ObservableCollection<VaccinationPhoto> _vaccinationPhotos = new ObservableCollection<VaccinationPhoto>();

        private bool _removePictureImageIsVisible = true;
        private bool _cancelButtonIsEnabled = true;

        /// <summary>
        /// Private list of Documents
        /// </summary>
        private ObservableCollection<VaccinationPhoto> _documents = new ObservableCollection<VaccinationPhoto>();

        public int? CurrentVaccinationUid => HorseVaccinationService.CurrentVaccination.Uid;

        /// <summary>
        /// Constructor for creating a new influenza vaccination
        /// </summary>
        /// <param name="horse">Horse</param>
        /// <param name="isHistory">Whether the vaccination is history or not</param>
        public HorseVaccinationInfluenzaPageVM(Horse horse, bool isHistory) : base(horse)
        {
            // The async void initialiser is started without being awaited, so the constructor
            // returns before the initialiser has finished.
            AddNewOrUpdateConstructAsync(isHistory);
        }

        /// <summary>
        /// Initializes the form for creating a new influenza vaccination
        /// </summary>
        /// <param name="isHistory">Whether the vaccination is history or not</param>
        private async void AddNewOrUpdateConstructAsync(bool isHistory)
        {
            CurrentFormMode = VaccinationFormMode.Create;

            // A history vaccination is recorded as an Update operation, and a current one as
            // AddNew.
            OperationType = (isHistory == true) ? HorseVaccinationOperationType.Update : HorseVaccinationOperationType.AddNew;

            // A history vaccination starts without an administration date for the user to fill in,
            // while a current one is dated now. Both are tied to the last Bluetooth scan.
            HorseVaccinationService.CurrentVaccination = new Vaccination_Influenza()
            {
                IsHistory = isHistory,
                AdministrationDate = isHistory ? null : DateTime.Now,
                HorseScan = BluetoothHelper.LastScan
            };

            // The form model is built from the vaccination just assigned, so this must come after
            // the assignment.
            _formDataModel = GetFormDataModelForCurrentVaccination();

            VaccineNameLabelText = _formDataModel?.Vaccine?.Name?.ToUpper();

            VaccineNameIsVisible = true;
        }

        /// <summary>
        /// Constructor for updating or opening in read-only mode an existing influenza vaccination.
        /// Complete list of vaccinations and selected vaccination at opening time are given as parameters
        /// </summary>
        /// <param name="horse">Horse</param>
        /// <param name="vaccinations">List of vaccinations</param>
        /// <param name="selectedVaccination">Selected (currently opened) vaccination</param>
        public HorseVaccinationInfluenzaPageVM(Horse horse, List<Vaccination> vaccinations, Vaccination selectedVaccination) : base(horse)
        {
            EditOrConsultConstructAsync(vaccinations, selectedVaccination);
        }

        /// <summary>
        /// Initializes the form for updating or opening in read-only mode an existing influenza vaccination.
        /// Complete list of vaccinations and selected vaccination at opening time are given as parameters
        /// </summary>
        /// <param name="vaccinations">List of vaccinations</param>
        /// <param name="selectedVaccination">Selected (currently opened) vaccination</param>
        private async void EditOrConsultConstructAsync(List<Vaccination> vaccinations, Vaccination selectedVaccination)
        {
            CurrentFormMode = VaccinationFormMode.EditOrConsult;

            VaccineNameIsVisible = false;

            
            // The previous/next navigation is shown only when there is more than one vaccination
            // to move between.
            NavigateBetweenVaccinationsAbsoluteLayoutIsVisible = (vaccinations.Count > 1); 

            HorseVaccinationService.Vaccinations = vaccinations;
            // The list is stored before the selected vaccination is set, so that SetVaccination
            // and the arrow logic can see the current list.
            HorseVaccinationService.SetVaccination(selectedVaccination);
    
            _formDataModel = GetFormDataModelForCurrentVaccination();

            // Existing photos are hydrated from the freshly built model, so the model must be
            // created first.
            HydrateFormFieldsFromModel_Photo(_formDataModel);
        }

        /// <summary>
        /// Action executed when the previous vaccination button is tapped
        /// </summary>
        private async Task GoToThePreviousVaccination()
        {
            HorseVaccinationService.PreviousVaccination();
            await RefreshUIAfterVaccinationChanged();
        }

        /// <summary>
        /// Action executed when the next vaccination button is tapped
        /// </summary>
        private async Task GoToTheNextVaccination()
        {
            HorseVaccinationService.NextVaccination();
            await RefreshUIAfterVaccinationChanged();
        }

        /// <summary>
        /// Refreshes the UI after changing the current vaccination
        /// </summary>
        private async Task RefreshUIAfterVaccinationChanged()
        {
            FormsState = LayoutState.Loading;

            // The model is rebuilt from the vaccination that was just selected, before the forms
            // are rebuilt from it.
            _formDataModel = GetFormDataModelForCurrentVaccination();

            DocumentsPhotosState = LayoutState.Loading;
            // The custom state is cleared while loading so that the last vaccination's documents
            // are not shown for the new one.
            DocumentsPhotosCurrentState = null;

            TaskResult refreshTaskResult = await RefreshDataAndConstructFormsViewModels();

            if (!refreshTaskResult.Success)
            {
                Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(string.Empty, refreshTaskResult.Message, "ok".t()));
            }

            DocumentsPhotosState = LayoutState.Custom;

            HydrateFormFieldsFromModel_Photo(_formDataModel);
        }

        /// <summary>
        /// Switches the form's operation type with the given one.
        /// </summary>
        /// <param name="operationType">The desired operation type</param>
        private async Task SwitchCurrentOperationType(HorseVaccinationOperationType operationType)
        {
            switch (operationType)
            {
                case HorseVaccinationOperationType.AddNew:

                    OperationType = HorseVaccinationOperationType.AddNew;

                    // Switching to AddNew replaces the current vaccination with a fresh one, which
                    // discards any unsaved entries.
                    HorseVaccinationService.CurrentVaccination = new Vaccination_Influenza()
                    {
                        IsHistory = false,
                        AdministrationDate = DateTime.Now,
                        HorseScan = BluetoothHelper.LastScan
                    };

                    break;

                case HorseVaccinationOperationType.Update:

                    OperationType = HorseVaccinationOperationType.Update;

                    // Switching to a history update also starts from a fresh vaccination with no
                    // administration date, so the user must enter that date.
                    HorseVaccinationService.CurrentVaccination = new Vaccination_Influenza()
                    {
                        IsHistory = true,
                        AdministrationDate = null,
                        HorseScan = BluetoothHelper.LastScan
                    };

                    break;
            }

            _formDataModel = GetFormDataModelForCurrentVaccination();

            // The form model is rebuilt before the page refresh so that the pickers and entries
            // show the replaced vaccination.
            await RefreshPageAsync();
        }

        #region Action management

        /// <summary>
        /// Take a photo
        /// </summary>
        public async Task TakeAPhoto()
        {
            var imageFromCamera = await _nativeFeaturesService.GetImageFromCamera();
            if (imageFromCamera != null)
            {
                // Adding a photo changes collections that are bound to the UI, so the insertion is
                // marshalled onto the main thread.
                await Device.InvokeOnMainThreadAsync(() => { SetPicture(imageFromCamera.Data); });
            }
        }

        /// <summary>
        /// Chose photos from the device library
        /// </summary>
        public async Task SearchFromLibrary()
        {
            var imageFromCamera = await _nativeFeaturesService.GetImageFromGallery();
            if (imageFromCamera != null)
            {
                await Device.InvokeOnMainThreadAsync(() => { SetPicture(imageFromCamera.Data); });
            }
        }

        /// <summary>
        /// Add the taken/chosen photo to the form model and construct its UI
        /// </summary>
        private void SetPicture(byte[] bytes)
        {
            // NewDocuments is created on the first photo only, so photos added later in the same
            // form keep accumulating in one list.
            _formDataModel.NewDocuments ??= new List<VaccinationPhoto>();
            // Each new photo is numbered one past the count of all documents so far; with two
            // documents already attached the new photo gets 3. If AllDocumentsBytes is null the
            // count is taken as 0, so the first photo gets 1.
            _formDataModel.NewDocuments.Add(new VaccinationPhoto(bytes, (_formDataModel.AllDocumentsBytes?.Count ?? 0) + 1));
            HydrateFormFieldsFromModel_Photo(_formDataModel);

            // Adding a photo changes HasNewDocuments, which decides whether save is enabled and
            // whether submit is enabled, so the buttons are refreshed after every addition.
            UpdateButtons();
        }

        /// <summary>
        /// Shows popup to allow user the add a picture
        /// </summary>
        private async Task AddMorePicture()
        {
            var takeAPhoto = "takeAPhoto".t();
            var searchFromAlbum = "searchFromAlbum".t();

            var action = await Application.Current.MainPage.DisplayActionSheet("add_more".t(), "cancel".t(), null, takeAPhoto, searchFromAlbum);

            if (action == takeAPhoto)
            {
                await TakeAPhoto();
            }
            else if (action == searchFromAlbum)
            {
                await SearchFromLibrary();
            }
        }

        /// <summary>
        /// Displays popup or permits to download the clicked image
        /// </summary>
        private void ShowVaccinationPhoto(VaccinationPhoto vaccinationPhoto)
        {
            // Server documents are opened through a download URL built from the vaccination's Uid.
            // A missing vaccination Uid becomes 0, while the document part Uid is read with Value,
            // which throws on null.
            if (vaccinationPhoto?.DocumentPart is HorseDocumentPart documentPart)
            {
                ShowLoaderOnMainThread(null,null);

                documentPart.Url = API.Instance.GetVaccinationDocumentPartDownloadUrl(HorseVaccinationService.CurrentVaccination.Uid.GetValueOrDefault(), documentPart.HorseDocumentPartUid.Value);

                // The extension and MIME type are copied into the viewer fields only when they are
                // present, so blank values do not overwrite existing ones.
                if (!string.IsNullOrWhiteSpace(documentPart.DocExtension))
                {
                    documentPart.DocumentExtension = documentPart.DocExtension;
                }

                if (!string.IsNullOrWhiteSpace(documentPart.DocMimeType))
                {
                    documentPart.DocumentMimeType = documentPart.DocMimeType;
                }

                HideLoaderOnMainThread();

                HorseDocumentViewerHelper.ShowHorseDocument(documentPart);
            }
            else if (vaccinationPhoto.Data != null)
            {
                HorseDocumentViewerHelper.ShowVaccinationPhoto(vaccinationPhoto);
            }
        }

        /// <summary>
        /// Asks for deleting the selected picture
        /// </summary>
        private async Task RemovePicture(VaccinationPhoto photoToRemove)
        {
            // Documents are matched by trimmed name. A photo whose name matches an existing
            // document is deleted on the server; any other photo is treated as new and is only
            // removed locally.
            var existedDocument = _formDataModel.ExistingDocuments?.FirstOrDefault(existedDoc => existedDoc.Name.Trim() == photoToRemove.Name.Trim());

            if (existedDocument != null)
            {
                ShowLoaderOnMainThread(null,null);
                
                TaskResult currentTaskResult = await HorseVaccinationService.DeleteVaccinationPhotoAsync(photoToRemove);

                if (currentTaskResult.Success)
                {
                    // The local list is changed only after the server confirms the delete, so a
                    // failed call leaves the existing document both on screen and in the model.
                    _formDataModel.ExistingDocuments.Remove(photoToRemove);
                }
                else
                {
                    // On failure the method returns early, hiding the loader itself because it
                    // skips the common hide at the end.
                    HideLoaderOnMainThread();
                    Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(string.Empty, currentTaskResult.Message, "ok".t()));
                    return;
                }
            }
            else
            {
                _formDataModel.NewDocuments.Remove(photoToRemove);
            }

            HideLoaderOnMainThread();

            // The photo is taken out of the bound collection only after the model lists have been
            // updated, so that the document list or photo buttons that are shown next match the
            // model.
            VaccinationPhotos.Remove(photoToRemove);

            ShowDocumentListOrTakePhotosButtons();
            // Removing the last new photo sets HasNewDocuments to false, which enables save again
            // and can disable submit, so the buttons are recomputed.
            UpdateButtons();
        }

        /// <summary>
        /// Updates the buttons according to the current form mode and state 
        /// </summary>
        private void UpdateButtons()
        {
            OnPropertyChanged("CancelButtonIsVisible");
            OnPropertyChanged("DeleteButtonIsVisible");
            OnPropertyChanged("SaveDraftButtonIsVisible");
            OnPropertyChanged("SubmitButtonIsVisible");

            OnPropertyChanged("CancelButtonIsEnabled");
            OnPropertyChanged("SaveDraftButtonIsEnabled");
            OnPropertyChanged("SubmitButtonIsEnabled");

            // Background colours are derived from the enabled flags just raised above, so this
            // block must run after those notifications and after any change to the form model.
            CancelButtonBackgroundColor = CancelButtonIsEnabled ? Color.Red : CustomColors.HorseAppLightGrey;
            DeleteButtonBackgroundColor = CustomColors.HorseAppSkyBlue;
            SaveButtonBackgroundColor = SaveDraftButtonIsEnabled ? CustomColors.HorseAppSkyBlue : CustomColors.HorseAppLightGrey;
            SubmitButtonBackgroundColor = SubmitButtonIsEnabled ? CustomColors.HorseAppValidatedGreen : CustomColors.HorseAppLightGrey;
        }

        /// <summary>
        /// Fills the photo list from the form model's documents, existing ones first, and shows
        /// the remove icons and the "add more" block only while the pictures can be edited
        /// </summary>
        private void HydrateFormFieldsFromModel_Photo(FormDataModel formDataModel)
        {
            VaccinationPhotos.Clear();
            Documents.Clear();

            foreach (var photo in formDataModel?.AllDocumentsBytes ?? new List<VaccinationPhoto>())
            {
                VaccinationPhotos.Add(photo);
                Documents.Add(photo);
            }

            RemovePictureImageIsVisible = _canEditPicture;
            AddMoreStackLayoutIsVisible = _canEditPicture;

            ShowDocumentListOrTakePhotosButtons();
        }

        /// <summary>
        /// Switches between the document list and the take photos buttons
        /// </summary>
        private void ShowDocumentListOrTakePhotosButtons()
        {
            // When the model or its document bytes are null this counts as having no documents,
            // and the take-photo buttons are shown.
            var hasDocuments = _formDataModel?.AllDocumentsBytes?.Any() ?? false;

            DocumentsPhotosState = LayoutState.Custom;

            // These strings are the custom state keys of the documents area; a key that does not
            // match one defined on the page leaves that area without a matching state.
            DocumentsPhotosCurrentState = hasDocuments ? "HasDocumentsStateKey" : "HasNoDocumentsStateKey";
        }

        /// <summary>
        /// Refreshes the page
        /// </summary>
        public override async Task RefreshPageAsync()
        {
            FormsState = LayoutState.Loading;

            DocumentsPhotosState = LayoutState.Loading;
            DocumentsPhotosCurrentState = null;

            await base.RefreshPageAsync();

            TaskResult returnedTaskResult = null;

            switch (CurrentFormMode)
            {
                case VaccinationFormMode.Create:

                    // In create mode the history flag, date and scan are reapplied on every
                    // refresh. This resets a user-edited administration date to now for a
                    // non-history vaccination.
                    HorseVaccinationService.CurrentVaccination.IsHistory = _isHistory;
                    HorseVaccinationService.CurrentVaccination.AdministrationDate = _isHistory ? null : DateTime.Now;
                    HorseVaccinationService.CurrentVaccination.HorseScan = BluetoothHelper.LastScan;
                    returnedTaskResult = await RefreshDataAndConstructFormsViewModels();

                    break;
                case VaccinationFormMode.EditOrConsult:

                    // Setting the vaccination again refreshes the service state for the same item
                    // before the form is rebuilt.
                    HorseVaccinationService.SetVaccination(HorseVaccinationService.CurrentVaccination);

                    returnedTaskResult = await RefreshDataAndConstructFormsViewModels();

                    break;
            }

            // returnedTaskResult is only assigned for the two known form modes.
            if (!returnedTaskResult.Success)
            {
                Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(string.Empty, returnedTaskResult.Message, "ok".t()));
            }
        }

        /// <summary>
        /// Constructs a fresh FormDataModel instance, hydrated with the properties of the current vaccination
        /// </summary>
        private FormDataModel GetFormDataModelForCurrentVaccination()
        {
            return new FormDataModel()
            {
                Vaccine = HorseVaccinationService.CurrentVaccination.Vaccine,
                Course = HorseVaccinationService.CurrentVaccination.Course,
                Brand = HorseVaccinationService.CurrentVaccination.Brand,
                OtherBrand = HorseVaccinationService.CurrentVaccination.OtherBrand,
                BatchNumber = HorseVaccinationService.CurrentVaccination.BatchNumber,
                AdministrationDate = HorseVaccinationService.CurrentVaccination.AdministrationDate,
                Status = HorseVaccinationService.CurrentVaccination.Status,
                ExistingDocuments = HorseVaccinationService.CurrentVaccinationDocument?.ExistingDocuments,
            };
        }

        /// <summary>
        /// Request data from the API and construct the form UI model
        /// </summary>
        private async Task<TaskResult> RefreshDataAndConstructFormsViewModels()
        {
            // Whether the user is in edit/consultation mode

            if (CurrentFormMode == VaccinationFormMode.EditOrConsult)
            {
                // Set the previous/next arrows display state

                PreviousStackLayoutIsVisible = _vaccinations.IndexOf(HorseVaccinationService.CurrentVaccination) > 0;
                // When the current vaccination is not in the list, IndexOf returns -1. The
                // previous arrow is then hidden and the next arrow is shown while the list is not
                // empty.
                NextStackLayoutIsVisible = (_vaccinations.IndexOf(HorseVaccinationService.CurrentVaccination) < (_vaccinations.Count - 1));

                // Set the status image button values

                VaccinationStatusImageButtonSource = HorseVaccinationService.CurrentVaccination.Status?.PictoName();
                // A vaccination with no status gets a null picto, and its tint falls back to
                // black.
                VaccinationStatusImageButtonTintColor = HorseVaccinationService.CurrentVaccination.Status?.StatusNameXamFormsColor() ?? Color.Black;
            }

            // Get the list of course types (primary or booster) for the current vaccin type

            var vaccineCourseResult = await HorseVaccinationService.GetVaccineCoursesAsync(HorseVaccinationService.CurrentVaccine);

            if (!vaccineCourseResult.Success)
            {
                // A failed lookup returns a result whose Success is false together with the
                // localized API message, and the rest of the form is left unbuilt.
                return new TaskResult() { Message = vaccineCourseResult.Result.Item2.LocalizedMessage };
            }

            var vaccineCourses = vaccineCourseResult.Result.Item1;
            VaccineCourses = vaccineCourses;

            _coursesPickerItems = VaccineCourses.Select(vaccineCourse => new PickerItem(vaccineCourse.Name, vaccineCourse.GetTranslatedName())).ToList();

            // Get the latest course of the horse for the current vaccine

            var getLatestVaccineCourseForVaccineTask = HorseVaccinationService.GetLatestVaccineCourseForVaccineAsync(_horse, HorseVaccinationService.CurrentVaccine);

            // Get the list of brands for the current vaccine

            var getVaccineBrandsTask = HorseVaccinationService.GetVaccineBrandsAsync(HorseVaccinationService.CurrentVaccine);

            // In parallel, request the horse's latest course and the list of available brands
            // Since we need both pieces of information to display the course/brand pickers and display the 
            // correct values, we perform the 2 calls in parallel and wait for both to be returned.

            await Task.WhenAll(getLatestVaccineCourseForVaccineTask, getVaccineBrandsTask);

            // Latest course and the list of available brands calls returned

            var latestVaccineCourseResult = getLatestVaccineCourseForVaccineTask.Result;

            if (!latestVaccineCourseResult.Success)
            {
                // Unlike the other two failures, this message is taken from Item2 directly rather
                // than from a LocalizedMessage property.
                return new TaskResult() { Message = latestVaccineCourseResult.Result.Item2 };
            }

            // For new vaccinations of horses without any vaccination, default to the first course type
            if (CurrentFormMode == VaccinationFormMode.Create && !_isHistory && !(_horse?.VaccinationAggregates?.Any() ?? false))
            {
                // For a new vaccination on a horse with no vaccination aggregates, the course
                // defaults to the first course in the list. If the list is empty the course
                // becomes null.
                HorseVaccinationService.CurrentVaccination.Course = vaccineCourses?.FirstOrDefault();
            }

            // Otherwise, determine the next primary/booster course based on the existing vaccinations
            else if (CurrentFormMode == VaccinationFormMode.Create && !_isHistory)
            {
                // Only a new, non-history vaccination in create mode gets its course from the
                // horse's latest course. History and existing vaccinations keep whatever course is
                // already stored.
                HorseVaccinationService.CurrentVaccination.Course = VaccineCourse.GetNextVaccineCourse(latestVaccineCourseResult.Result.Item1, VaccineCourses);
            }

            // Set the selected item of the course picker

            var defaultCourse = VaccineCourses.FirstOrDefault(course => course.Name == HorseVaccinationService.CurrentVaccination.Course?.Name);

            // The course is matched by name, both against the course list and against the picker
            // keys, so the picker shows no selection when the stored course name is not in the
            // list.
            _coursePickerItem = _coursesPickerItems.FirstOrDefault(courseItem => courseItem.Key == defaultCourse?.Name);

            // Set the list of items and selected item of the brand picker

            var getVaccineBrandsResult = getVaccineBrandsTask.Result;
            if (!getVaccineBrandsResult.Success)
            {
                return new TaskResult() { Message = getVaccineBrandsResult.Result.Item2.LocalizedMessage };
            }

            this.VaccineBrands = getVaccineBrandsResult.Result.Item1;

            _brandsPickerItems = VaccineBrands.Select(
                vaccineBrand => new PickerItem(vaccineBrand.Uid.ToString(), vaccineBrand.Name)).ToList();

            // Brand picker keys are the brand Uid as a string, so the stored brand is matched
            // through its Uid text.
            _brandPickerItem = _brandsPickerItems.FirstOrDefault(brandItem => (brandItem.Key == HorseVaccinationService.CurrentVaccination.Brand?.Uid.ToString()));

            // Construct the UI elements of the InlineEntry and InlineAdvancedPicker which will be bound to the UI

            bool isVisible = (CurrentFormMode == VaccinationFormMode.EditOrConsult);

            StatusEntryViewIsVisible = isVisible;
            TypeEntryViewIsVisible = isVisible;
            CreationTypeEntryViewIsVisible = isVisible;

            if (CurrentFormMode == VaccinationFormMode.EditOrConsult)
            {
                StatusEntryVM = new InlineEntryVM(
                    "status".t(),
                    null,
                    false,
                    _formDataModel.Status?.StatusNameStringKey()?.t(),
                    _formDataModel.Status?.StatusNameXamFormsColor(),
                    null,
                    null,
                    int.MaxValue,
                    new Command(ShowVaccinationStatusPopupPage),
                    false,
                    TextAlignment.End)
                {
                    LabelColumnDefinitionWidth = GridLength.Auto
                };

                TypeEntryVM = new InlineEntryVM(
                    "type".t(),
                    null,
                    false,
                    HorseVaccinationService.CurrentVaccination?.Vaccine?.Name,
                    null,
                    null,
                    null,
                    int.MaxValue,
                    null,
                    false,
                    TextAlignment.End)
                {
                    LabelColumnDefinitionWidth = GridLength.Auto
                };

                CreationTypeEntryVM = new InlineEntryVM(
                    "creation_type".t(),
                    null,
                    false,
                    (HorseVaccinationService.CurrentVaccination?.IsHistory == true) ? "history_update".t() : "new_vaccination".t(),
                    null,
                    null,
                    null,
                    int.MaxValue,
                    null,
                    false,
                    TextAlignment.End)
                {
                    LabelColumnDefinitionWidth = GridLength.Auto
                };
            }

            CoursePickerViewIsVisible = true;
            CourseAdvancedPickerVM = new InlineAdvancedPickerVM(
                "course".t(),
                "select_course_placeholder".t(),
                CustomColors.HorseAppTextColor,
                "select_course_placeholder".t(),
                CustomColors.HorseAppTextColorGrey,
                _coursesPickerItems,
                this._coursePickerItem,
                null,
                () =>
                {
                    // Returning false here stops the picker from opening. In edit or consult mode
                    // the course is never editable.
                    if (!_canEditCourse)
                    {
                        return false;
                    }

                    // A new primary course is needed: offer to register a history vaccination instead
                    if (_isNewPrimaryCourseVaccinationNeeded)
                    {
                        // The alert is shown after the callback has returned, so the picker is
                        // refused at once and the switch to a history update happens only if the
                        // user confirms.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (await Application.Current.MainPage.DisplayAlert(string.Empty, "other_course_restriction_description".t(), "update_history".t(), "cancel".t()))
                            {
                                await SwitchCurrentOperationType(HorseVaccinationOperationType.Update);
                            }
                        });

                        return false;
                    }

                    return true;
                },
                TextAlignment.End,
                _canEditCourse,
                null)
            {
                LabelColumnDefinitionWidth = GridLength.Auto
            };

            BrandPickerViewIsVisible = true;
            BrandAdvancedPickerVM = new InlineAdvancedPickerVM(
                "brand".t(),
                "select_brand_placeholder".t(),
                CustomColors.HorseAppTextColor,
                "select_brand_placeholder".t(),
                CustomColors.HorseAppTextColorGrey,
                this.VaccineBrands.Select(vaccineBrand => new PickerItem(vaccineBrand.Uid.ToString(), vaccineBrand.Name)).ToList(),
                this._brandPickerItem,
                null,
                () => true,
                TextAlignment.End,
                _canEditBrand,
                selectedBrandPickerItem =>
                {
                    if (selectedBrandPickerItem != null)
                    {
                        var selectedBrand = VaccineBrands.FirstOrDefault(vaccineBrand => vaccineBrand.Uid.ToString() == selectedBrandPickerItem.Key);
                        // This uses the brand from the freshly loaded list that matches the chosen
                        // key. A key with no match would leave selectedBrand null here.
                        OtherBrandEntryViewIsVisible = selectedBrand.IsOtherBrand;
                    }
                })
            {
                LabelColumnDefinitionWidth = GridLength.Auto
            };

            var selectedBrand = VaccineBrands?.FirstOrDefault(vaccineBrand => vaccineBrand.Uid.ToString() == BrandAdvancedPickerVM.PickerSelectedItem?.Key);
            // This sets the initial visibility of the other-brand field from the preselected
            // brand, because the selection callback only runs when the user picks a brand.
            OtherBrandEntryViewIsVisible = selectedBrand?.IsOtherBrand ?? false;

            OtherBrandEntryVM = new InlineEntryVM(
                   "other_brand".t(),
                   "select_other_brand_placeholder".t(),
                   _canEditCourse,
                   _formDataModel.OtherBrand,
                   null,
                   null,
                   null,
                   int.MaxValue,
                   null,
                   false,
                   TextAlignment.End)
            {
                LabelColumnDefinitionWidth = GridLength.Auto
            };

            BatchNumberEntryVM = new InlineEntryVM(
                "batch_number".t(),
                "select_batch_number_placeholder".t(),
                _canEditBatchNumber,
                _formDataModel.BatchNumber,
                null,
                null,
                null,
                50,
                null,
                false,
                TextAlignment.End)
            {
                LabelColumnDefinitionWidth = GridLength.Auto
            };

            BatchNumberEntryViewIsVisible = true;

            AdministrationDateEntryPlaceholder = null;
            AdministrationDatePickerDT = HorseVaccinationService.CurrentVaccination.AdministrationDate;

            AdministrationDateEntryText = (HorseVaccinationService.CurrentVaccination.AdministrationDate.HasValue ? HorseVaccinationService.CurrentVaccination.AdministrationDate.Value.Formatted(DalviZo.DateTimeFormatStyleEnum.DefaultDateOnly) : null);
            AdministrationDateEntryIsEnabled = _canEditAdministrationDate;
            AdministrationDateEntryViewIsVisible = true;
            AdministrationDateEntryTextAlignment = TextAlignment.End;
            // The latest date that can be picked is yesterday relative to now, so a date entered
            // through the picker cannot be today or later; a date that cannot be picked is not
            // capped, as the picker would move it to yesterday.
            AdministrationDateMaximumDate = _canEditAdministrationDate ? DateTime.Now.AddDays(-1) : (DateTime?)null;

            UpdateButtons();

            // The form is shown only after every entry and picker view model has been rebuilt, so
            // the bindings never see partly built view models.
            FormsState = LayoutState.None;

            ShowDocumentListOrTakePhotosButtons();

            // This is the only path that reports success. Every early return above leaves the form
            // in its loading state.
            return new TaskResult() { Success = true };
        }

        /// <summary>
        /// Shows the vaccination status management popup page
        /// </summary>
        private void ShowVaccinationStatusPopupPage()
        {
            PushPopupFunction?.Invoke(new VaccinationStatusPopupPage());
        }

        /// <summary>
        /// Go to the previous screen without doing any change
        /// </summary>
        private void OnClickCancel()
        {
            _nativeNavigationService.PopPage(false);
        }

        /// <summary>
        /// Delete the draft
        /// </summary>
        private Task OnClickDelete()
        {
            return Device.InvokeOnMainThreadAsync(async () =>
            {
                if (await Application.Current.MainPage.DisplayAlert("delete_draft".t(), "delete_draft_message".t(), "yes".t(), "no".t()))
                {
                    ShowLoaderOnMainThread(null,null);

                    await HorseVaccinationService.DeleteVaccinationAsync(HorseVaccinationService.CurrentVaccination);

                    HideLoaderOnMainThread();
                    _nativeNavigationService.PopPage(true);
                    MessagingCenter.Send("ObdeTix", HorseVaccinationsPage.RefreshTag);
                }
            });
        }

        /// <summary>
        /// Checks whether all fields required are filled or not
        /// </summary>
        protected bool MandatoryFieldsAllHaveAValue()
        {

            // Course and brand are required, an "other" brand also needs non-blank text, and the
            // batch number must not be empty.
            if (HorseVaccinationService.CurrentVaccination.Course != null
                && HorseVaccinationService.CurrentVaccination.Brand != null)
            {

                // If an 'other' brand is selected, check a value has been entered in the corresponding field

                if (HorseVaccinationService.CurrentVaccination.Brand.IsOtherBrand == false || (HorseVaccinationService.CurrentVaccination.Brand.IsOtherBrand && !string.IsNullOrWhiteSpace(HorseVaccinationService.CurrentVaccination.OtherBrand)))
                {

                    // Check a value has been entered in the 'batch number' field

                    if (!string.IsNullOrEmpty(HorseVaccinationService.CurrentVaccination.BatchNumber))
                    {

                        // If the vaccination is historical, check at least one document has been uploaded

                        if (HorseVaccinationService.CurrentVaccination.IsHistory.GetValueOrDefault() &&
                            (HorseVaccinationService.CurrentVaccinationDocument == null ||
                             _formDataModel.NewDocuments == null ||
                             !_formDataModel.NewDocuments.Any()))
                        {
                            return false;
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Writes view model properties' values into the form data model
        /// </summary>
        private void PopulateFormDataModelFromFields(FormDataModel formDataModel)
        {
            formDataModel.Status = HorseVaccinationService.CurrentVaccination.Status;

            formDataModel.Vaccine = HorseVaccinationService.CurrentVaccination?.Vaccine;
            // The course and brand are read from the picker selections by key: the course name and
            // the brand Uid text. A key that is not found gives null.
            formDataModel.Course = VaccineCourses.FirstOrDefault(course => course.Name == this._courseAdvancedPickerVM.PickerSelectedItem?.Key);
            formDataModel.Brand = VaccineBrands.FirstOrDefault(brand => brand.Uid.ToString() == this._brandAdvancedPickerVM.PickerSelectedItem?.Key);
            formDataModel.OtherBrand = OtherBrandEntryVM.EntryText;
            formDataModel.BatchNumber = BatchNumberEntryVM.EntryText;
            formDataModel.AdministrationDate = this.AdministrationDatePickerDT;
        }

        /// <summary>
        /// Update the form data model and write it in the appropriated local storages
        /// Then try submitting the draft to the API
        /// </summary>
        private async Task OnClickSaveDraftOrSubmit()
        {
            // We first populate the form data model with the fields
            PopulateFormDataModelFromFields(_formDataModel);

            // Update/save the state with the elements the user has added
            HorseVaccinationService.UpdateStateFromFormDataModel(_formDataModel);

            var(IsSuccess,Api)= await SubmitFormAsync();

            // Call the API and check whether the submit was successful or not
            if (IsSuccess)
            {
                await Device.InvokeOnMainThreadAsync(() =>
                {
                    // A new vaccination pops two pages and an existing one pops one, and the
                    // vaccination list is then told to refresh.
                    if (CurrentFormMode == VaccinationFormMode.Create)
                    {
                        // If this is a new vaccination, go to the previous screen
                        _nativeNavigationService.PopPage(true);
                    }

                    _nativeNavigationService.PopPage(true);
                    
                    MessagingCenter.Send("ObdeTix", HorseVaccinationsPage.RefreshTag);
                });
            }
            else if (Api != null)
            {
                string alertViewMessage = Api.LocalizedMessage;
                Action alertViewCallback = null;
                
                // This error is shown to the user and then handled like a success: pages are
                // popped and the list refreshes. The callback is assigned on the main thread, and
                // it runs only if that assignment has happened before the alert returns.
                if (Api.Type == API.APIError.ErrorType
                          .VaccinationNotRelatedToPreviousCourse)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        alertViewCallback = () =>
                        {
                            if (CurrentFormMode == VaccinationFormMode.Create)
                            {
                                // If this is a new vaccination, go to the previous screen
                                _nativeNavigationService.PopPage(true);
                            }

                            _nativeNavigationService.PopPage(true);
                            MessagingCenter.Send("ObdeTix", HorseVaccinationsPage.RefreshTag);
                        };
                    });
                }

                // Post the error message in a popup and execute the optional callback

                await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(string.Empty, alertViewMessage, "ok".t()));
                alertViewCallback?.Invoke();
            }
        }

        /// <summary>
        /// Check last entries, call the API and check whether the submit was successful or not
        /// </summary>
        /// <returns></returns>
        private async Task<(bool IsSuccess, API.APIError Api )> SubmitFormAsync()
        {
            // An expired scan stops the submit. The user may rescan, and after that must press
            // save or submit again, because this call always returns failure without a server
            // error.
            var userNeedsScanHorse = HorseVaccinationService.UserNeedsScanHorse();

            if (userNeedsScanHorse)
            {
                if (await Device.InvokeOnMainThreadAsync(() =>
                    Application.Current.MainPage.DisplayAlert("session_expired".t(), "session_expired_text".t(), "scan".t(), "cancel".t())))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DependencyService.Get<IScanHorseService>().ScanHorse(scanResult =>
                        {
                            if (scanResult.Status == ScanHorseStatus.Success)
                            {
                                HorseVaccinationService.CurrentVaccination.HorseScan = BluetoothHelper.LastScan;
                                // Returning false after a successful scan appears to end the scan
                                // flow, and the new scan is stored on the vaccination; any other
                                // result returns true.
                                return false;
                            }

                            return true;
                        }, null, null, null, () => { HorseVaccinationService.CurrentVaccination.HorseScan = BluetoothHelper.LastScan; });
                    });
                }

                return (false, default(API.APIError));
            }

            // Check all mandatory fields have a value (including a non-empty 'other' brand if necessary), if not show an alert and prevent the submit

            else if (!MandatoryFieldsAllHaveAValue())
            {
                await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert("inluenza_fill_mandatory_fields".t(), null, "ok".t()));

                // Validation failures return no API error, so the caller shows no second alert.
                return (false, default(API.APIError));
            }

            ShowLoaderOnMainThread(null, null);

            // Populate the vaccination element with all form values then send a POST request to the API

            var result = await PostVaccinationAsync();

            HideLoaderOnMainThread();

            if (!result.Success)
            {
                return (false, result.Result.Item2);
            }

            return (true, default(API.APIError));
        }

        /// <summary>
        /// Posts the vaccination to the API and returns the result
        /// </summary>
        /// <returns></returns>
        private async Task<TaskResult<(Vaccination, API.APIError)>> PostVaccinationAsync()
        {
            var result = await HorseVaccinationHelper.Instance.PostVaccination(_horse, HorseVaccinationService.CurrentVaccination, HorseVaccinationService.CurrentVaccinationDocument);

            if (result.Success)
            {
                // On success the vaccination returned by the server replaces the local one, so
                // later reads see the values the server stored.
                HorseVaccinationService.CurrentVaccination = result.Result.Item1;
            }

            return result;
        }

        #region Private fields

        private LayoutState _formsState;
        private LayoutState _documentsPhotosState;
        private string _documentsPhotosCurrentState;
        private string _vaccinationStatusImageButtonSource;
        private Color _vccinationStatusImageButtonTintColor;
        private InlineEntryVM _statusEntryVM;
        private InlineEntryVM _typeEntryVM;
        private InlineAdvancedPickerVM _courseAdvancedPickerVM;
        private InlineAdvancedPickerVM _brandAdvancedPickerVM;
        private InlineEntryVM _otherBrandEntryVM;
        private InlineEntryVM _batchNumberEntryVM;
        private InlineEntryVM _creationTypeEntryVM;
        private string _vaccineNameLabelText;
        private bool _vaccineNameIsVisible;
        private bool _coursePickerViewIsVisible;
        private bool _brandPickerViewIsVisible;
        private bool _otherBrandEntryViewIsVisible;
        private bool _batchNumberEntryViewIsVisible;
        private string _administrationDateEntryText;
        private string _administrationDateEntryPlaceholder;
        private Color _administrationDateEntryPlaceholderColor;
        private DateTime? _administrationDatePickerDT;
        private DateTime? _administrationDateMaximumDate;
        private bool _administrationDateEntryIsEnabled;
        private bool _administrationDateEntryViewIsVisible;
        private TextAlignment _administrationDateEntryTextAlignment;
        private bool _previousStackLayoutIsVisible;
        private bool _nextStackLayoutIsVisible;
        private bool _statusEntryViewIsVisible;
        private bool _typeEntryViewIsVisible;
        private bool _creationTypeEntryViewIsVisible;
        private bool _navigateBetweenVaccinationsAbsoluteLayoutIsVisible;
        private Color _cancelButtonBackgroundColor;
        private Color _deleteButtonBackgroundColor;
        private Color _saveButtonBackgroundColor;
        private Color _submitButtonBackgroundColor;
        private bool _addMoreStackLayoutIsVisible;

        private List<PickerItem> _coursesPickerItems;
        private PickerItem _coursePickerItem;

        private List<PickerItem> _brandsPickerItems;
        private PickerItem _brandPickerItem;

        private FormDataModel _formDataModel;

        bool _isNewPrimaryCourseVaccinationNeeded
        {
            get
            {
                // At creation time, if the user registers the vaccination as new (not history), then check if a primary course is needed

                if (_isHistory)
                {
                    return false;
                }

                // The horse's aggregate for this vaccine is searched for a vaccination whose
                // course equals the first course in the list, and the first such vaccination is
                // taken.
                var aggregate = _horse?.VaccinationAggregates?.FirstOrDefault(aggregate => aggregate.Vaccine.Equals(HorseVaccinationService.CurrentVaccine));

                var latestVaccination = aggregate?.Vaccinations?.FirstOrDefault(vaccination => vaccination.Course.Equals(VaccineCourses?.FirstOrDefault()));

                // With no such vaccination, a new primary course is needed.
                if (latestVaccination == null)
                {
                    return true;
                }

                // A pending or accepted primary vaccination means no new primary course is needed.
                // Refused, draft or any other status means one is.
                switch (latestVaccination.Status)
                {
                    case VaccinationStatusEnum.Pending:
                    case VaccinationStatusEnum.Accepted:
                        return false;

                    case VaccinationStatusEnum.Refused:
                    case VaccinationStatusEnum.Draft:
                        return true;

                    default:
                        return true;
                }

            }
        }

        bool _isHistory => HorseVaccinationService.CurrentVaccination.IsHistory.GetValueOrDefault();

        bool _canEditCourse => (CurrentFormMode == VaccinationFormMode.Create);

        bool _canEditBrand => (CurrentFormMode == VaccinationFormMode.Create);

        bool _canEditBatchNumber => (CurrentFormMode == VaccinationFormMode.Create);

        /// <summary>
        /// The administration date can be edited only when creating a history vaccination, because
        /// a current one is dated now.
        /// </summary>
        bool _canEditAdministrationDate => (CurrentFormMode == VaccinationFormMode.Create && HorseVaccinationService.CurrentVaccination.IsHistory == true);

        bool _canEditPicture => (CurrentFormMode == VaccinationFormMode.Create || HorseVaccinationService.CurrentVaccination.Status == VaccinationStatusEnum.Draft);

        private Horse _horse => HorseVaccinationService.CurrentHorse;
        private List<Vaccination> _vaccinations => HorseVaccinationService.Vaccinations;

        #endregion

        #endregion

        #endregion
    }
}
