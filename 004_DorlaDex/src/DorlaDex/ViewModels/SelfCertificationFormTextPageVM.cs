/*
 * Shows one legal statement of the self-certification form and records the user's swipe as a
 * confirmation of that statement. All pages of the form share one SelfCertification object. Each
 * page adds its confirmation to it, then pushes the next page with a new view model for the next
 * confirmation type. When the type after the current one is Other, the gathered confirmations and
 * contacts are posted. On success the app returns to the list page and signals it through
 * MessagingCenter.
 */
using System.Windows.Input;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Enums;
using DalviZo.Payloads;
using DorlaDex.Pages;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class SelfCertificationFormTextPageVM : BaseViewModel
    {
        #region Properties
        int _progressIndicatorStep;
        public int ProgressIndicatorStep
        {
            get => _progressIndicatorStep;
            set => SetProperty(ref _progressIndicatorStep, value);
        }
        string _legalText;
        public string LegalText
        {
            get => _legalText;
            set => SetProperty(ref _legalText, value);
        }
        SwipeToConfirmButtonVM _swipeToConfirmButtonVM;
        public SwipeToConfirmButtonVM SwipeToConfirmButtonVM
        {
            get => _swipeToConfirmButtonVM;
            set => SetProperty(ref _swipeToConfirmButtonVM, value);
        }

        public string CancelButtonText { get { return "cancel".t(); } }
        public ICommand CancelButtonCommand { get; set; }
        #endregion

        #region Members
        public readonly Horse CurrentHorse;
        readonly SelfCertification _currentSelfCertification;
        readonly SelfCertificationConfirmationType _currentSelfCertificationConfirmationType;
        #endregion

        #region Constructor
        public SelfCertificationFormTextPageVM(Horse currentHorse, SelfCertification currentSelfCertification, SelfCertificationConfirmationType selfCertificationConfirmationType)
        {
            CurrentHorse = currentHorse;
            _currentSelfCertification = currentSelfCertification;
            _currentSelfCertificationConfirmationType = selfCertificationConfirmationType;

            NavBarMyHorseIndicatorIsVisible = currentHorse.IsAssociated;

            // Texts 1 to 3 are formatted with the horse name and its RendarioId as placeholders {0}
            // and {1}; text 4 takes no arguments. Any other type leaves the text empty.
            LegalText = selfCertificationConfirmationType switch
            {
                SelfCertificationConfirmationType.Confirmation_1 => string.Format("self_certification_legal_text_1".t(), CurrentHorse.Name, CurrentHorse.RendarioId),
                SelfCertificationConfirmationType.Confirmation_2 => string.Format("self_certification_legal_text_2".t(), CurrentHorse.Name, CurrentHorse.RendarioId),
                SelfCertificationConfirmationType.Confirmation_3 => string.Format("self_certification_legal_text_3".t(), CurrentHorse.Name, CurrentHorse.RendarioId),
                SelfCertificationConfirmationType.Confirmation_4 => "self_certification_legal_text_4".t(),
                _ => string.Empty,
            };
            // Steps 2 to 5 follow confirmation types 1 to 4; any other type gives 0.
            ProgressIndicatorStep = selfCertificationConfirmationType switch
            {
                SelfCertificationConfirmationType.Confirmation_1 => 2,
                SelfCertificationConfirmationType.Confirmation_2 => 3,
                SelfCertificationConfirmationType.Confirmation_3 => 4,
                SelfCertificationConfirmationType.Confirmation_4 => 5,
                _ => 0,
            };

            SwipeToConfirmButtonVM = new SwipeToConfirmButtonVM()
            {
                IsEnabled = true,
                ConfirmedCommand = new Command(OnSwipeToConfirmCommandInvoked)
            };

            // Pops only this page, so confirmations added on earlier pages stay in the shared
            // object.
            CancelButtonCommand = new Command(() => { _nativeNavigationService.PopPage(true); });
        }
        #endregion

        #region Methods
        void OnSwipeToConfirmCommandInvoked()
        {
            // Removing any earlier confirmation of this type first keeps one entry per type, so
            // confirming the same step twice leaves a single entry with the latest UTC date.
            _currentSelfCertification.Confirmations.RemoveAll(selfCertif => selfCertif.TypeEnum == _currentSelfCertificationConfirmationType);
            _currentSelfCertification.Confirmations.Add(new SelfCertificationConfirmation()
            {
                Date = System.DateTime.UtcNow,
                TypeEnum = _currentSelfCertificationConfirmationType,
            });

            var nextConfirmationType = _currentSelfCertificationConfirmationType.GetNext();
            // GetNext returning Other marks the last step; only then is the whole form sent, with
            // every confirmation gathered so far.
            if (nextConfirmationType == SelfCertificationConfirmationType.Other)
            {
                // Posted on a worker thread, so PostNewCertification moves its navigation and
                // alert onto the main thread itself.
                System.Threading.Tasks.Task.Run(PostNewCertification);
            }
            else
            {
                // The same SelfCertification instance is passed on, so the next page adds to the
                // confirmations recorded so far.
                _nativeNavigationService.PushPage(new SelfCertificationFormTextPage(new SelfCertificationFormTextPageVM(CurrentHorse, _currentSelfCertification, nextConfirmationType), (int)nextConfirmationType), CurrentHorse.Name);
            }
        }

        /// <summary>
        /// Sends the horse, the show, the confirmations and the contacts in one payload; the loader
        /// is hidden before the result is checked, in both outcomes.
        /// </summary>
        async System.Threading.Tasks.Task PostNewCertification()
        {
            ShowLoaderOnMainThread();
            var payload = new PostNewSelfCertificationPayload()
            {
                HorseUid = CurrentHorse.HorseUid,
                ShowUid = _currentSelfCertification.Show.ShowUid,
                CertificationConfirmations = _currentSelfCertification.Confirmations,
                Contacts = _currentSelfCertification.Contacts,
            };
            TaskResult postNewSelfCertificationResult = await _selfCertificationService.PostNewSelfCertification(payload);
            HideLoaderOnMainThread();
            if (postNewSelfCertificationResult.Success)
            {
                // The pop back to the list page is awaited on the main thread before the messages
                // below are sent.
                await MainThread.InvokeOnMainThreadAsync(() => 
                { 
                    _nativeNavigationService.PopToPage(typeof(SelfCertificationListPage));
                });
                if (Device.RuntimePlatform == "Android")
                {
                    // In the Android specific code of the Self Certification List Page, we will check if this field is intialized with the parameter set to true, in order to refresh the List. Of course this is needed only on Android.
                    MessagingCenter.Send("ObdeTix", SelfCertificationListPage.RefreshTag);
                }
                // Sent on every platform, carrying the certified Show under the list page's
                // ShowSuccessPopupTag.
                MessagingCenter.Send("ObdeTix", SelfCertificationListPage.ShowSuccessPopupTag, _currentSelfCertification.Show);
            }
            else
            {
                // BeginInvokeOnMainThread does not wait, so the method returns before the alert is
                // shown.
                Device.BeginInvokeOnMainThread(() => { Application.Current.MainPage.DisplayAlert(string.Empty, "error_occurred".t(), "OK"); });
            }
        }
        #endregion
    }
}
