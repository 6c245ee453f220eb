/*
 * Drives the exam-on-arrival screen for one horse. RefreshPageAsync loads the horse card, the
 * temperature settings, the current PCR test and the self-certification status, and maps them into
 * child view models. The PCR status decides which of the valid, expired and upload sections are
 * shown. SubmitAsync validates the PCR and isolation inputs, writes them into the horse's first
 * scan, sends it, and then pops the page or reports irregularities. TemperatureVM is created in
 * RefreshPageAsync and is dereferenced by the ShowTempInCelsius setter and by SubmitAsync, so a
 * refresh must happen before either is used.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObdeTix.Enums;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Enums;
using DalviZo.Interfaces;
using DorlaDex.Pages;
using DorlaDex.Popups;
using DorlaDex.ViewModels;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class VetExamHorseDetailsVM : BaseViewModel
    {
        /// <summary>
        /// Resolved through DependencyService on every access rather than stored in a field.
        /// </summary>
        private ITemperatureService _temperatureService => DependencyService.Get<ITemperatureService>();

        private DocumentStatus _PCRTestStatus;
        private bool _show_PCR_Valid;
        private bool _show_PCR_Expired;
        private bool _show_PCR_Upload;
        /// <summary>
        /// Created up front so bindings have an object before RefreshPageAsync fills it through
        /// UpdateView.
        /// </summary>
        private HorseDetailsVM _horseDetailsVM = new HorseDetailsVM(true);
        private VetExamUploadDocumentsTestVM _vetExamUploadDocumentsTestVM;
        private VetExamValidTestVM _vetExamValidTestVM;
        private VetExamExpiredTestVM _vetExamExpiredTestVM = new VetExamExpiredTestVM();
        /// <summary>
        /// Null until RefreshPageAsync assigns it.
        /// </summary>
        private TemperatureVM _temperatureVM;
        private VetExamIsolationVM _vetExamIsolationVM = new VetExamIsolationVM();
        private VetExamAdditionalInformationVM _vetExamAdditionalInformationVM;
        private bool _testRequired;
        /// <summary>
        /// Returned when reading the stored preference fails; after a successful read it holds the
        /// last value read.
        /// </summary>
        private bool _showTempInCelsius = true;
        private bool _isolationQuestionIsVisible;
        private bool _placeHorseInIsolation;

        public string HorseDetailsTitle => "horse_details".t();
        public string PCRTestTitle => "pcr_test".t();

        public string SubmitLabel => "submit".t();
        public string CancelLabel => "cancel".t();
        public string AdditionalCommentsRequiredLabel => "additional_comments_required".t();

        public string HorseTemperatureLabel => "horse_temperature".t().ToUpper();
        public string SubmitPCRTestErrorLabel => "submit_pcr_test_error".t();
        public string SubmitPCRTestSuccessLabel => "submit_pcr_test_success".t();
        public string IsolationChoiceRequiredLabel => "isolation_reason_required".t();
        public string IsolationReasonRequiredLabel => "please_indicate_the_reason".t();
        public string TemperatureCelsiusLabel => "temperature_celsius".t();
        public string TemperatureFahrenheitLabel => "temperature_fahrenheit".t();
        public string TemperatureRequiredLabel => "temperature_required".t();
        public string IsolationQuestionLabel => "isolation_question".t();
        public string YesLabel => "yes".t();
        public string NoLabel => "no".t();

        /// <summary>
        /// The derived name and colour have no setters, so their change notifications are raised
        /// here to keep their bindings in step with the status.
        /// </summary>
        public DocumentStatus PCRTestStatus
        {
            get
            {
                return _PCRTestStatus;
            }

            set
            {
                SetProperty(ref _PCRTestStatus, value);
                OnPropertyChanged(nameof(PCRTestStatusName));
                OnPropertyChanged(nameof(PCRTestStatusColor));
            }
        }
        public string PCRTestStatusName => PCRTestStatus.GetName();

        public Color PCRTestStatusColor => PCRTestStatus.GetColor();

        public bool Show_PCR_Valid
        {
            get { return _show_PCR_Valid; }
            set { SetProperty(ref _show_PCR_Valid, value); }
        }
        public bool Show_PCR_Expired
        {
            get { return _show_PCR_Expired; }
            set { SetProperty(ref _show_PCR_Expired, value); }
        }
        public bool Show_PCR_Upload
        {
            get { return _show_PCR_Upload; }
            set { SetProperty(ref _show_PCR_Upload, value); }
        }

        public HorseDetailsVM HorseDetailsVM
        {
            get { return _horseDetailsVM; }
            set { SetProperty(ref _horseDetailsVM, value); }
        }
        public VetExamUploadDocumentsTestVM VetExamUploadDocumentsTestVM
        {
            get { return _vetExamUploadDocumentsTestVM; }
            set { SetProperty(ref _vetExamUploadDocumentsTestVM, value); }
        }
        public VetExamValidTestVM VetExamValidTestVM
        {
            get { return _vetExamValidTestVM; }
            set { SetProperty(ref _vetExamValidTestVM, value); }
        }
        public VetExamExpiredTestVM VetExamExpiredTestVM
        {
            get { return _vetExamExpiredTestVM; }
            set { SetProperty(ref _vetExamExpiredTestVM, value); }
        }
        public VetExamIsolationVM VetExamIsolationVM
        {
            get { return _vetExamIsolationVM; }
            set { SetProperty(ref _vetExamIsolationVM, value); }
        }
        public TemperatureVM TemperatureVM
        {
            get { return _temperatureVM; }
            set { SetProperty(ref _temperatureVM, value); }
        }
        public VetExamAdditionalInformationVM VetExamAdditionalInformationVM
        {
            get { return _vetExamAdditionalInformationVM; }
            set { SetProperty(ref _vetExamAdditionalInformationVM, value); }
        }
        public bool TestRequired
        {
            get { return _testRequired; }
            set
            {
                SetProperty(ref _testRequired, value);
                OnPropertyChanged(nameof(TestNotRequired));
            }
        }

        public bool TestNotRequired => !TestRequired;

        /// <summary>
        /// Every read waits synchronously on the temperature service and caches the result; an
        /// exception is only written to the console, and the last known value is returned.
        /// </summary>
        public bool ShowTempInCelsius
        {
            get
            {
                try
                {
                    _showTempInCelsius = _temperatureService.GetShowTempInCelsius().Result;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                return _showTempInCelsius;
            }
            // Persists the unit first, then switches TemperatureVM and has it recompute the shown
            // value. Any exception, including one from a null TemperatureVM before the first
            // refresh, is written to the console and swallowed. No change notification is raised.
            set
            {
                try
                {
                    _temperatureService.SetShowTempInCelsius(value);
                    TemperatureVM.ShowTempInCelsius = value;
                    TemperatureVM.RefreshTempAfterUnitChange();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
        }

        public bool IsolationQuestionIsVisible
        {
            get { return _isolationQuestionIsVisible; }
            set { SetProperty(ref _isolationQuestionIsVisible, value); }
        }

        public bool PlaceHorseInIsolation
        {
            get { return _placeHorseInIsolation; }
            set { SetProperty(ref _placeHorseInIsolation, value); }
        }

        /// <summary>
        /// Each read builds a new AsyncCommand, so the block on overlapping runs covers only that
        /// one instance; CanExecuteAsyncCommand is evaluated whenever the command checks whether it
        /// can run.
        /// </summary>
        public AsyncCommand SubmitCommand { get => new AsyncCommand(SubmitAsync, canExecute: () => CanExecuteAsyncCommand, allowsMultipleExecutions: false); }
        public Command CancelCommand { get => new Command(Cancel); }

        private Horse _horse;
        private Scan _currentScan;
        private readonly ShowViewModel _showVM;

        /// <summary>
        /// The horse's first scan, or null if it has none, becomes the record that SubmitAsync
        /// fills and sends. showVM is dereferenced here, so it must not be null.
        /// </summary>
        public VetExamHorseDetailsVM(Horse horse, ShowViewModel showVM)
        {
            _showLoaderWhenBusy = true;

            _horse = horse;
            _currentScan = _horse.Scans?.FirstOrDefault();

            _showVM = showVM;

            VetExamUploadDocumentsTestVM = new VetExamUploadDocumentsTestVM();
            VetExamAdditionalInformationVM = new VetExamAdditionalInformationVM(_horse, _showVM.Show);
        }

        /// <summary>
        /// Starts the horse card request, awaits the temperature parameters, starts the PCR test
        /// and show-info requests, then waits for all three. The horse card and PCR results arrive
        /// through callbacks that update state directly. The show-info result is read from its task
        /// after WhenAll.
        /// </summary>
        public override async Task RefreshPageAsync()
        {
            // This method clears the loading state only in the error callback.
            HorseDetailsVM.LoadingState = LayoutState.Loading;

            var getHorseDetailsTask = _vetExaminationService.GetHorseCard(_horse.HorseUid,
                    (horse) =>
                    {
                        // After this, ShowHorseSuspensionAlertIfNeeded reads the refreshed card,
                        // while _currentScan still refers to the scan from the horse given to the
                        // constructor.
                        _horse = horse;
                        HorseDetailsVM.UpdateView(_horse);
                        VetExamAdditionalInformationVM.UpdateHorse(_horse);
                    },
                    (apiError) =>
                    {
                        HorseDetailsVM.LoadingState = LayoutState.None;
                        Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, apiError.LocalizedMessage, "ok".t());

                    });

            var temperatureParams = await _temperatureService.GetTempetureParamsWithCache();
            // Passing ShowTempInCelsius here also reads the stored unit preference.
            TemperatureVM = new TemperatureVM(temperatureParams, temperatureParams.TempDefaultCelcius, ShowTempInCelsius);

            // A null current test becomes NA. The switch then picks the sections: ACCEPTED shows
            // only the valid test, and each other listed status shows the expired view and the
            // upload section. For example, EXPIRED sets both flags and builds the expired view
            // from the returned test.
            var getPCRTestTask = _vetExaminationService.GetCurrentPCRTest(_horse.HorseUid,
                        currentTest =>
                        {
                            if (currentTest != null)
                            {
                                PCRTestStatus = currentTest.HorseDocumentStatus.GetDocumentStatus();
                            }
                            else
                            {
                                PCRTestStatus = DocumentStatus.NA;
                            }

                            switch (PCRTestStatus)
                            {
                                case DocumentStatus.ACCEPTED:
                                    Show_PCR_Valid = true;
                                    ShowValidTest(currentTest);
                                    break;

                                case DocumentStatus.REFUSED:
                                    Show_PCR_Expired = true;
                                    Show_PCR_Upload = true;
                                    ShowExpiredTest(currentTest);
                                    break;

                                case DocumentStatus.EXPIRED:
                                    Show_PCR_Expired = true;
                                    Show_PCR_Upload = true;
                                    ShowExpiredTest(currentTest);
                                    break;

                                // Reached when no test came back; ShowExpiredTest returns at once
                                // for a null test and keeps the default VetExamExpiredTestVM.
                                case DocumentStatus.NA:
                                    Show_PCR_Expired = true;
                                    Show_PCR_Upload = true;
                                    ShowExpiredTest(currentTest);
                                    break;

                                 case DocumentStatus.UNKNOWN:
                                    Show_PCR_Expired = true;
                                    Show_PCR_Upload = true;
                                    ShowExpiredTest(currentTest);
                                    break;
                            }
                        },
                        (apiError) =>
                        {
                            // On an API error the horse is treated as having no test: the expired
                            // and upload sections are shown without previous test details.
                            Show_PCR_Expired = true;
                            Show_PCR_Upload = true;
                            PCRTestStatus = DocumentStatus.NA;
                        });

            Task<TaskResult<InfosForHorseInShow>> getHorseInfosTask = API.Instance.GetInfosForHorseInShow(_horse.HorseUid, _showVM.ShowUid);

            await Task.WhenAll(getHorseDetailsTask, getPCRTestTask, getHorseInfosTask);

            var getHorseInfosResult = getHorseInfosTask?.Result;
            // A failed call or a null response maps to Unknown instead of keeping an earlier
            // status.
            if (getHorseInfosResult?.Success == true)
            {
                VetExamAdditionalInformationVM.HorseSelfCertificationStatus = getHorseInfosResult.Result.StatusEnum;
            }
            else
            {
                VetExamAdditionalInformationVM.HorseSelfCertificationStatus = HorseSelfCertificationStatus.Unknown;
            }

            // The isolation question is shown only when the show does not require a PCR test.
            TestRequired = _showVM.TestPcrRequired;
            IsolationQuestionIsVisible = TestNotRequired;
        }


        /// <summary>
        /// Validation runs only when the show requires a PCR test and the current one is not
        /// ACCEPTED. Otherwise the scan is sent with just the isolation toggle, the temperature and
        /// the movement type. Each failed check shows an alert on the main thread and returns
        /// before anything is sent.
        /// </summary>
        public async Task SubmitAsync()
        {
            // Set from the toggle first; inside the PCR branch it is overwritten by the isolation
            // choice.
            _currentScan.Isolation = PlaceHorseInIsolation;
            if (_showVM.TestPcrRequired && PCRTestStatus != DocumentStatus.ACCEPTED)
            {

                // A document date is demanded only when documents were added; with no uploads
                // TestDate is left untouched.
                if (VetExamUploadDocumentsTestVM.Documents.Any())
                {
                    if (VetExamUploadDocumentsTestVM.DocDate == null)
                    {
                        await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(string.Empty, "document_date_required".t(), "ok".t()));
                        return;
                    }
                }

                if (VetExamIsolationVM.SelectedChoice == null)
                {
                    await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(string.Empty, IsolationChoiceRequiredLabel, "ok".t()));
                    return;
                }

                // Choices are matched by their shown text against localized labels. Declining
                // isolation requires a reason, and the reason other also requires a comment.
                if (VetExamIsolationVM.SelectedChoice.Value == "no".t())
                {
                    if (VetExamIsolationVM.SelectedReason == null)
                    {
                        await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(string.Empty, IsolationReasonRequiredLabel, "ok".t()));
                        return;
                    }

                    if (VetExamIsolationVM.SelectedReason.Value == "other".t() && string.IsNullOrEmpty(VetExamIsolationVM.AdditionalCommentsValue))
                    {
                        await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(string.Empty, AdditionalCommentsRequiredLabel, "ok".t()));
                        return;
                    }
                }

                // Replaces the scan's image list with the uploaded documents, passing the file
                // name for both name arguments.
                _currentScan.ImagesData = VetExamUploadDocumentsTestVM.Documents.Select(doc => new ImageDataToSend(doc.ImageData, doc.Filename, doc.Filename)).ToList();

                if (VetExamUploadDocumentsTestVM.Documents.Any())
                {
                    _currentScan.TestDate = VetExamUploadDocumentsTestVM.DocDate.Value.ToUniversalTime();
                }

                // True only when the chosen text equals the localized yes; any other choice gives
                // false.
                _currentScan.Isolation = VetExamIsolationVM.SelectedChoice?.Value == "yes".t();
                // Maps the localized reason text back to its key. An unmatched reason leaves
                // IsolationReason as it was, but the localized text is still copied.
                if (_currentScan.Isolation != true)
                {
                    if (VetExamIsolationVM.SelectedReason?.Value == "isolation_reason1".t())
                    {
                        _currentScan.IsolationReason = "isolation_reason1";
                    }
                    else if (VetExamIsolationVM.SelectedReason?.Value == "isolation_reason2".t())
                    {
                        _currentScan.IsolationReason = "isolation_reason2";
                    }
                    else if (VetExamIsolationVM.SelectedReason?.Value == "other".t())
                    {
                        _currentScan.IsolationReason = "other";
                    }

                    _currentScan.IsolationReasonLocalized = VetExamIsolationVM.SelectedReason?.Value;
                }

                // Copied whatever the isolation choice was.
                _currentScan.IsolationAdditionnalComment = VetExamIsolationVM.AdditionalCommentsValue;
            }

            ShowLoaderOnMainThread();

            // The scan takes TempInCelsius regardless of which unit ShowTempInCelsius displays.
            _currentScan.Temperature = TemperatureVM.TempInCelsius;
            _currentScan.MovementType = Scan.MovementTypeEnum.ExamOnArrival;

            TaskResult sendPCRTestDocumentResult = await _vetExaminationService.SendPCRTestDocument(_currentScan);

            // The loader is hidden before the result is checked, so neither branch runs with it
            // showing.
            HideLoaderOnMainThread();

            if (sendPCRTestDocumentResult.Success)
            {
                // On Android the details and unable-to-scan pages are notified through
                // MessagingCenter; any other platform instead sets a static flag on
                // VetExamUnableToScanPage.
                if (Device.RuntimePlatform == "Android")
                {
                    MessagingCenter.Send("ObdeTix", VetExamDetailsPage.RefreshTag);
                    MessagingCenter.Send("ObdeTix", VetExamUnableToScanPage.ClearSearchBarTag);
                }
                else
                {
                    VetExamUnableToScanPage.VetExamHappened = true;
                }


                // With irregularities, iOS lists them in one alert and then pops the page. Other
                // platforms push a popup, and this method does not pop the page itself.
                if (VetExamAdditionalInformationVM.Irregularities.Any())
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        // With two irregularities A and B, the text becomes title, blank line, A,
                        // blank line, B, blank line, confirmation.
                        var str = "horse_has_ehv1_irregularities_title".t() + "\n\n";

                        foreach (var item in VetExamAdditionalInformationVM.Irregularities)
                        {
                            str += item + "\n\n";
                        }
                        str += "horse_has_ehv1_irregularities_confirmation".t();


                        await Device.InvokeOnMainThreadAsync(async () =>
                        {
                            await Application.Current.MainPage.DisplayAlert(string.Empty, str, "ok".t());
                            _nativeNavigationService.PopPage(true);
                        });
                    }
                    else
                    {
                        var requirementsViolationsPopupVM = new RequirementsViolationsPopupVM(VetExamAdditionalInformationVM);

                        await PushPopupFunction(new RequirementsViolationsPopupPage(requirementsViolationsPopupVM));
                    }
                }
                else
                {
                    await Device.InvokeOnMainThreadAsync(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert(string.Empty, SubmitPCRTestSuccessLabel, "ok".t());
                        _nativeNavigationService.PopPage(true);
                    });
                }

            }
            else
            {
                // On failure the service's message is shown and the page stays open with its
                // entered data.
                await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(string.Empty, sendPCRTestDocumentResult.Message, "ok".t()));
            }
        }

        public void Cancel()
        {
            _nativeNavigationService.PopPage(true);
        }

        /// <summary>
        /// Alerts only for a suspended horse, filling the message with the formatted suspension
        /// date, which may be null, and the reason.
        /// </summary>
        public void ShowHorseSuspensionAlertIfNeeded()
        {
            if (_horse.IsSuspended)
            {
                _nativeFeaturesService.ShowAlertView("warning".t(), string.Format("horse_suspension_message".t(), _horse.SuspensionDate?.Formatted(), _horse.SuspensionReason));
            }
        }

        /// <summary>
        /// Builds the valid-test view from the accepted document and numbers its parts from 1 in
        /// list order, so three parts get 1, 2 and 3. A part with no uid gets 0. The horse uid is
        /// also written onto each part object itself, not only onto its view model.
        /// </summary>
        private void ShowValidTest(HorseDocument currentTest)
        {
            VetExamValidTestVM = new VetExamValidTestVM
            {
                TestDate = currentTest.HorseDocumentDate,
                VetExamDocumentVM = new VetExamDocumentVM()
                {
                    HorseUid = _horse.HorseUid,
                    DocumentUid = currentTest.HorseDocumentUid
                }
            };

            var count = 1;
            foreach (var part in currentTest.HorseDocumentParts)
            {
                var vetExamDocumentPartVM = new VetExamDocumentPartVM
                {
                    DocumentPart = part,
                    HorseUid = _horse.HorseUid,
                    DocumentName = part.DocName,
                    DocumentPartUid = part.HorseDocumentPartUid ?? default(int),
                    Number = count
                };
                vetExamDocumentPartVM.DocumentPart.HorseUid = _horse.HorseUid;

                VetExamValidTestVM.VetExamDocumentVM.DocumentParts.Add(vetExamDocumentPartVM);
                count++;
            }
        }

        /// <summary>
        /// Uses the same part mapping as ShowValidTest, but for the expired view with
        /// DisplayPreviousTest set. A null test keeps the existing view model.
        /// </summary>
        private void ShowExpiredTest(HorseDocument currentTest)
        {
            if (currentTest == null)
            {
                return;
            }

            VetExamExpiredTestVM = new VetExamExpiredTestVM
            {
                TestDate = currentTest.HorseDocumentDate,
                DisplayPreviousTest = true,
                VetExamDocumentVM = new VetExamDocumentVM()
                {
                    HorseUid = _horse.HorseUid,
                    DocumentUid = currentTest.HorseDocumentUid
                }
            };

            var count = 1;
            foreach (var part in currentTest.HorseDocumentParts)
            {
                var vetExamDocumentPartVM = new VetExamDocumentPartVM
                {
                    DocumentPart = part,
                    HorseUid = _horse.HorseUid,
                    DocumentName = part.DocName,
                    DocumentPartUid = part.HorseDocumentPartUid ?? default(int),
                    Number = count
                };
                vetExamDocumentPartVM.DocumentPart.HorseUid = _horse.HorseUid;

                VetExamExpiredTestVM.VetExamDocumentVM.DocumentParts.Add(vetExamDocumentPartVM);
                count++;
            }
        }
    }
}
