/*
 * Lists the self-certification forms of one horse, one entry per show, and lets the user open,
 * delete or start a form. RefreshPageAsync loads the horse details and the horse's certifications,
 * keeps them in _selfCertifications and wraps each show in a ShowViewModel. Each wrapper's action
 * depends on whether the show has started. Opening and deleting look the form up again by show UID
 * in that same list, so it must have been loaded first. Assigning ShowsVMs also switches between
 * the list with its intro text and the empty-list label.
 */
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.Pages;
using DorlaDex.Popups;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class SelfCertificationListPageVM : BaseViewModel
    {
        #region Properties
        ICommand _createNewCommand;
        public ICommand CreateNewCommand
        {
            get => _createNewCommand;
            set => SetProperty(ref _createNewCommand, value);
        }
        bool _introductiveTextLayoutIsVisible;
        public bool IntroductiveTextLayoutIsVisible
        {
            get => _introductiveTextLayoutIsVisible;
            set => SetProperty(ref _introductiveTextLayoutIsVisible, value);
        }
        string _introductiveTextTitleLabelText;
        public string IntroductiveTextTitleLabelText
        {
            get => _introductiveTextTitleLabelText;
            set => SetProperty(ref _introductiveTextTitleLabelText, value);
        }
        string _introductiveTextSubtitleLabelText;
        public string IntroductiveTextSubtitleLabelText
        {
            get => _introductiveTextSubtitleLabelText;
            set => SetProperty(ref _introductiveTextSubtitleLabelText, value);
        }
        bool _emptyListLabelIsVisible;
        public bool EmptyListLabelIsVisible
        {
            get => _emptyListLabelIsVisible;
            set => SetProperty(ref _emptyListLabelIsVisible, value);
        }
        bool _showsListIsVisible;
        public bool ShowsListIsVisible
        {
            get => _showsListIsVisible;
            set => SetProperty(ref _showsListIsVisible, value);
        }
        /// <summary>
        /// Starts as an empty collection, so ShowsVMs can be read before the first load; the setter
        /// logic below runs only on assignment.
        /// </summary>
        ObservableCollection<ShowViewModel> _showsVMs = new();
        public ObservableCollection<ShowViewModel> ShowsVMs
        {
            get => _showsVMs;
            // Visibility is recomputed on every assignment; adding to or removing from the
            // collection in place leaves the labels and the count unchanged.
            set
            {
                SetProperty(ref _showsVMs, value);
                if (ShowsVMs.Any())
                {
                    IntroductiveTextLayoutIsVisible = true;
                    EmptyListLabelIsVisible = false;
                    ShowsListIsVisible = true;
                    // The count fills the subtitle's first placeholder; three forms put 3 into it.
                    IntroductiveTextSubtitleLabelText = string.Format("self_certification_intro_text_subtitle".t(), ShowsVMs.Count);
                }
                else
                {
                    IntroductiveTextLayoutIsVisible = false;
                    EmptyListLabelIsVisible = true;
                    ShowsListIsVisible = false;
                }
            }
        }
        public string HorseDetailsTitle => _horse.Name;
        public string SelfCertificationFormsTitle => "self_certification_forms".t();
        public string CreateNewLabelText => "self_certification_create_new".t();
        public string EmptyListLabelText => "self_certification_empty_list".t();
        /// <summary>
        /// Filled from the API at the start of each refresh.
        /// </summary>
        HorseDetailsVM _horseDetailsVM = new HorseDetailsVM(false);
        public HorseDetailsVM HorseDetailsVM
        {
            get => _horseDetailsVM;
            set => SetProperty(ref _horseDetailsVM, value);
        }
        #endregion

        #region Members
        readonly Horse _horse;
        /// <summary>
        /// Null until the first successful refresh; the lookups by show UID and the deletion below
        /// work on it.
        /// </summary>
        List<SelfCertification> _selfCertifications;
        #endregion

        #region Constructor
        public SelfCertificationListPageVM(Horse horse)
        {
            _horse = horse;
            // The title is set once with the horse name; only the subtitle changes with the list.
            IntroductiveTextTitleLabelText = string.Format("self_certification_intro_text_title".t(), _horse.Name);
            // Starts a new form by pushing a show list built for a new self-certification.
            CreateNewCommand = new Command(() => _nativeNavigationService.PushPage(new ShowsPage(new ShowsPageForNewSelfCertificationVM(_horse)), "self_certification_form".t()));
            NavBarMyHorseIndicatorIsVisible = true;
        }
        #endregion


        #region Methods

        /// <inheritdoc/>
        public override async Task RefreshPageAsync()
        {
            // Horse details are refreshed before the certifications. If the certification call
            // fails, the list keeps its previous content and only the API message appears.
            await HorseDetailsVM.UpdateFromApi(_horse.HorseUid);
            var getSelfCertificationsResult = await _selfCertificationService.GetSelfCertificationsForHorse(_horse.HorseUid);
            if (getSelfCertificationsResult.Success)
            {
                _selfCertifications = getSelfCertificationsResult.Result;
                var newShowsList = _selfCertifications.Select(selfCertif =>
                    {
                        var showVM = new ShowViewModel(selfCertif.Show);
                        // A show whose start date is still ahead of UTC now gets a delete action;
                        // one that has started gets a view action.
                        if (selfCertif.Show.ShowDateStart > DateTime.UtcNow)
                        {
                            showVM.CustomActionPicture = "delete";
                            // The command acts on the ShowViewModel passed when it runs, since the
                            // lambda parameter hides the captured one.
                            showVM.CustomActionCommand = new Command<ShowViewModel>((showVM) => { OnDeleteSelfCertificationClicked(showVM); });
                        }
                        else
                        {
                            showVM.CustomActionPicture = "eye";
                            showVM.CustomActionCommand = new Command<ShowViewModel>((showVM) => { OpenSelfCertification(showVM); });
                        }
                        return showVM;
                    }
                ).ToList();
                ShowsVMs = new ObservableCollection<ShowViewModel>(newShowsList);
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(null, getSelfCertificationsResult.Message, "ok".t()));
            }
        }

        /// <summary>
        /// Tapping an entry always opens it for viewing, whether or not the show has started.
        /// </summary>
        public void OnShowListItemTapped(ShowViewModel showVM)
        {
            OpenSelfCertification(showVM);
        }

        void OpenSelfCertification(ShowViewModel showVM)
        {
            // Opens the form's contact page in Consultation mode with the certification found by
            // show UID, which is null if no form matches.
            var contactInfoVM = new SelfCertificationFormContactInfoPageVM(
                SelfCertificationFormContactInfoPageVM.DisplayType.Consultation,
                _horse,
                GetSelfCertificationForShow(showVM.ShowUid)
            );
            _nativeNavigationService.PushPage(new SelfCertificationFormContactInfoPage(contactInfoVM), _horse.Name);
        }

        void OnDeleteSelfCertificationClicked(ShowViewModel showVM)
        {
            // Two checks guard the deletion: no form for this show, or a form without a UID. Each
            // writes to the console, shows the generic error and stops.
            var selfCertifToDelete = GetSelfCertificationForShow(showVM.ShowUid);
            if (selfCertifToDelete == null)
            {
                Console.WriteLine("Deletion of a null Self-Certification!");
                MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(null, "error_occurred".t(), "ok".t()));
                return;
            }
            if (selfCertifToDelete.SelfCertificationUid == null)
            {
                Console.WriteLine("Deletion of Self-Certification failed because it has no UID!");
                MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(null, "error_occurred".t(), "ok".t()));
                return;
            }
            // The confirmation alert runs on the main thread, and only a yes answer leads to the
            // deletion.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                var deleteUserResponse = await Application.Current.MainPage.DisplayAlert(
                    "warning".t(),
                    "self_certification_deletion_confirmation".t(),
                    "yes".t(), "cancel".t());
                if (deleteUserResponse) { ProceedWithDeletion(showVM, selfCertifToDelete); };
            });
        }

        /// <summary>
        /// async void, so it is started without being awaited from the confirmation callback; the
        /// loader is hidden after both outcomes.
        /// </summary>
        async void ProceedWithDeletion(ShowViewModel showVM, SelfCertification selfCertification)
        {
            ShowLoaderOnMainThread();

            var deleteSelfCertificationResult = await _selfCertificationService.DeleteSelfCertification(selfCertification.SelfCertificationUid.Value);
            if (deleteSelfCertificationResult.Success)
            {
                // Both the backing list and the displayed collection are updated so later lookups
                // by show UID no longer find the deleted form; a new collection is assigned so the
                // count and the empty-list label follow.
                _selfCertifications.Remove(selfCertification);
                ShowsVMs = new ObservableCollection<ShowViewModel>(ShowsVMs.Where(shown => shown != showVM));
            }
            else
            {
                MainThread.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(null, deleteSelfCertificationResult.Message, "ok".t()));
            }

            HideLoaderOnMainThread();
        }

        SelfCertification GetSelfCertificationForShow(int showUid)
        {
            // List.Find returns the first form whose show has this UID, or null if none has.
            return _selfCertifications.Find(selfCertification => selfCertification.Show.ShowUid == showUid);
        }

        public async Task ShowSuccessPopup(Show show)
        {
            // Pushes a popup built with the given show and this page's horse.
            await PushPopupFunction(new SelfCertificationFormSuccessPopupPage(show, _horse));
        }
        #endregion
    }
}
