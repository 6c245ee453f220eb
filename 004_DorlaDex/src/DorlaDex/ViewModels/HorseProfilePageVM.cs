/*
 * Backs the horse profile page. The constructor wires each action command to a navigation call
 * that uses the horse and the origin and selection values it was given. RefreshPageAsync reloads
 * the horse card, updates the association-dependent layouts and nav bar, and loads associated
 * persons when the horse is associated. It then pushes the horse into HorseDetailsVM and
 * recomputes which action sections show. _horse is replaced by refreshes, and the command lambdas
 * read it through this, so commands run after a refresh use the latest horse.
 */
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using DalviZo;
using static DalviZo.API;
using DalviZo.Enums;
using DorlaDex.Pages;
using DorlaDex.Pages.HorseDocuments;
using DorlaDex.Popups;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class HorseProfilePageVM : BaseViewModel
    {
        /// <summary>
        /// Recomputed from UserService and the current _horse on each read, so it reflects
        /// whichever horse was stored last.
        /// </summary>
        private List<HorseDetailsActionsHelper.HorseActionType> ActionTypes => HorseDetailsActionsHelper.GetHorseActionTypes(UserService, _horse);

        //----------------------------------------
        // HORSE DETAILS VM
        //----------------------------------------
        HorseDetailsVM _horseDetailsVM = new HorseDetailsVM(false);

        public HorseDetailsVM HorseDetailsVM
        {
            get { return _horseDetailsVM; }
            set { SetProperty(ref _horseDetailsVM, value); }
        }

        /// <summary>
        /// Set only in RefreshHorseDetails, from whether ActionTypes holds Vaccinations.
        /// </summary>
        private bool _vaccinationsLayoutIsVisible;
        public bool VaccinationsLayoutIsVisible
        {
            get { return _vaccinationsLayoutIsVisible; }
            set
            {
                SetProperty(ref _vaccinationsLayoutIsVisible, value);
            }
        }


        /// <summary>
        /// This flag and PersonAssociatedIsVisible start false and are set from IsAssociated only
        /// after the horse card loads successfully.
        /// </summary>
        private bool _youAreAssociatedLayoutIsVisible;
        public bool YouAreAssociatedLayoutIsVisible
        {
            get { return _youAreAssociatedLayoutIsVisible; }
            set
            {
                SetProperty(ref _youAreAssociatedLayoutIsVisible, value);
            }
        }

        private bool _personAssociatedIsVisible;
        public bool PersonAssociatedIsVisible
        {
            get { return _personAssociatedIsVisible; }
            set
            {
                SetProperty(ref _personAssociatedIsVisible, value);
            }
        }

        private bool _ponyMeasurementLayoutIsVisble;
        public bool PonyMeasurementLayoutIsVisble
        {
            get { return _ponyMeasurementLayoutIsVisble; }
            set
            {
                SetProperty(ref _ponyMeasurementLayoutIsVisble, value);
            }
        }

        /// <summary>
        /// The command properties are assigned once in the constructor; their setters still raise
        /// change notices.
        /// </summary>
        private ICommand _youAreAssociatedButtonCommand;
        public ICommand YouAreAssociatedButtonCommand
        {
            get { return _youAreAssociatedButtonCommand; }
            set
            {
                SetProperty(ref _youAreAssociatedButtonCommand, value);
            }
        }

        private ICommand _personsAssociatedCommand;
        public ICommand PersonsAssociatedCommand
        {
            get { return _personsAssociatedCommand; }
            set
            {
                SetProperty(ref _personsAssociatedCommand, value);
            }
        }

        private ICommand _viewLocationsCommand;
        public ICommand ViewLocationsCommand
        {
            get { return _viewLocationsCommand; }
            set
            {
                SetProperty(ref _viewLocationsCommand, value);
            }
        }

        private ICommand _horseCheckInCommand;
        public ICommand HorseCheckInCommand
        {
            get { return _horseCheckInCommand; }
            set
            {
                SetProperty(ref _horseCheckInCommand, value);
            }
        }

        private ICommand _horseCheckOutCommand;
        public ICommand HorseCheckOutCommand
        {
            get { return _horseCheckOutCommand; }
            set
            {
                SetProperty(ref _horseCheckOutCommand, value);
            }
        }

        private ICommand _horseDocumentsCommand;
        public ICommand HorseDocumentsCommand
        {
            get { return _horseDocumentsCommand; }
            set
            {
                SetProperty(ref _horseDocumentsCommand, value);
            }
        }

        private ICommand _vaccinationsCommand;
        public ICommand VaccinationsCommand
        {
            get { return _vaccinationsCommand; }
            set
            {
                SetProperty(ref _vaccinationsCommand, value);
            }
        }
        private ICommand _temperatureCommand;
        public ICommand TemperatureCommand
        {
            get { return _temperatureCommand; }
            set
            {
                SetProperty(ref _temperatureCommand, value);
            }
        }

        private ICommand _selfCertificationCommand;
        public ICommand SelfCertificationCommand
        {
            get { return _selfCertificationCommand; }
            set
            {
                SetProperty(ref _selfCertificationCommand, value);
            }
        }

        private ICommand _ponyMeasurementCommand;
        public ICommand PonyMeasurementCommand
        {
            get { return _ponyMeasurementCommand; }
            set
            {
                SetProperty(ref _ponyMeasurementCommand, value);
            }
        }

        private ICommand _pcrTestCommand;
        public ICommand PcrTestCommand
        {
            get { return _pcrTestCommand; }
            set
            {
                SetProperty(ref _pcrTestCommand, value);
            }
        }

        //----------------------------------------
        // CONSTRUCTOR
        //----------------------------------------
        private Horse _horse;
        public HorseProfilePageVM(Horse horse, HorseDocumentsOrigin horseDocumentsOrigin, HorseSelectionMethod horseSelectionMethod, LocationMethodEnum locationMethodEnum, System.Action<bool> overrideQuitHorseDetailsAction,
                                  bool showHorseRecordsOnStart, bool showVaccinationsOnStart)
        {
            _horse = horse;

            // Taken from the horse as it was passed in. RefreshPageAsync overwrites it once the
            // card loads.
            NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;

            YouAreAssociatedButtonCommand = new AsyncCommand(async () =>
            {
               // AssociationId.Value throws when the id is null, so this command needs an
               // associated horse. Only this command has a can-execute check, through
               // CanExecuteAsyncCommand.
               await PushPopupFunction.Invoke(new MyHorsesPersonsAssociatedRemovePopup(_horse, _horse.AssociationId.Value, false));
            }, () => CanExecuteAsyncCommand);

            // The remaining commands have no can-execute check, and their bodies run synchronously
            // inside async lambdas.
            PersonsAssociatedCommand = new AsyncCommand(async () =>
            {
                  var associatedPersonPage = new MyHorsesPersonsAssociatedPage(_horse);
                  _nativeNavigationService.PushPage(associatedPersonPage, _horse.Name);
            });

            ViewLocationsCommand = new AsyncCommand(async () =>
            {
                    _nativeNavigationService.GoToDetailsScreenForConsultHorseRecords(_horse, horseDocumentsOrigin);
            });

            HorseCheckInCommand = new AsyncCommand(async () =>
            {
                _nativeNavigationService.AreYouOnRendarioShow(_horse, horseDocumentsOrigin);
            });

            HorseCheckOutCommand = new AsyncCommand(async () =>
            {
                _nativeNavigationService.GoToCheckOutFromEventPage(_horse, horseDocumentsOrigin);
            });

            HorseDocumentsCommand = new AsyncCommand(async () =>
            {
                _nativeNavigationService.PushPage(new HorseDocumentsPage(_horse, horseDocumentsOrigin, horseSelectionMethod), _horse.Name);
            });

            VaccinationsCommand = new AsyncCommand(async () =>
            {
                _nativeNavigationService.GoToDetailsScreenForVaccinations(_horse, horseDocumentsOrigin, horseSelectionMethod);
            });

            TemperatureCommand = new AsyncCommand(async () =>
            {
                // The target page and its view model are built when the command runs, before the
                // association check, even if the page is never pushed.
                CheckAssociationBeforePushPage(new HorseHealthTemperaturePage(new HorseHealthTemperatureVM(_horse, false)));
            });

            SelfCertificationCommand = new AsyncCommand(async () =>
            {
                CheckAssociationBeforePushPage(new SelfCertificationListPage(_horse));
            });

            PonyMeasurementCommand = new AsyncCommand(async () =>
            {
                _nativeNavigationService.ShowPonyMeasurementPage(_horse, horseSelectionMethod, overrideQuitHorseDetailsAction);
            });

            PcrTestCommand = new AsyncCommand(async () =>
            {
                _nativeNavigationService.PushPage(new AutoPCRTestHorseDetailsPage(_horse), _horse.Name);
            });
        }

        /// <summary>
        /// Pushes the page at once when the horse is associated. Otherwise it asks the user and, if
        /// they accept, opens the add-association page first; cancelling does nothing. Being async
        /// void, the caller does not wait for it, and its exceptions do not reach the caller.
        /// </summary>
        private async void CheckAssociationBeforePushPage(ContentPage pageToPushIfAssociated)
        {
            if (_horse.IsAssociated)
            {
                PushPage(pageToPushIfAssociated);
            }
            else
            {
                var isAssociatedBoolean = await Application.Current.MainPage.DisplayAlert(null, "not_associated".t(), "want_to_associate".t(), "cancel".t());

                if (isAssociatedBoolean)
                {
                    // This null check only guards the add-association path; the associated path
                    // relies on the check inside PushPage.
                    if (pageToPushIfAssociated == null)
                    {
                       System.Console.WriteLine("RENDARIO HorseApp custom exception: The pageToPushIfAssociated is Null");
                       return;
                    }

                    _nativeNavigationService.PushPage(new Pages.MyHorsesPersonsAssociatedAddPage(_horse,() =>
                    {
                        // Runs when the add-association page calls back. It pushes the target with
                        // the refresh flag so the profile picks up the new association.
                        PushPage(pageToPushIfAssociated, true);                        
                    })
                    , _horse.Name);
                }
             }
        }

        /// <summary>
        /// With the refresh flag, Android runs a full RefreshPageAsync, iOS only waits one second,
        /// and other platforms do neither before pushing.
        /// </summary>
        private async void PushPage(ContentPage pageToPush, bool needRefreshHorseProfilePage = false)
        {
            if (needRefreshHorseProfilePage)
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        // Necessary call for refresh HorseProfilePage when device is Android
                        await RefreshPageAsync();
                        break;
                    case Device.iOS:
                        // Necessary delay for refresh HorseProfilePage when device is iOS
                        await Task.Delay(1000);
                        break;
                }
            }

            if (pageToPush == null)
            {
                System.Console.WriteLine("RENDARIO HorseApp custom exception: The pageToPush is Null");
                return;
            }

            _nativeNavigationService.PushPage(pageToPush, _horse.Name);
        }

        #region API Methods

        public override async Task RefreshPageAsync()
        {
            // Shows the loading state on the details view while the card is fetched.
            HorseDetailsVM.LoadingState = LayoutState.Loading;

            var horse = await _vetExaminationService.GetHorseCard(_horse.HorseUid);
            if (horse.Success)
            {
                // Update to get the flag 'IsAssociated':
                _horse = horse.Result;

                // Updating LAYOUTS informations
                YouAreAssociatedLayoutIsVisible = _horse.IsAssociated;
                PersonAssociatedIsVisible = _horse.IsAssociated;
                NavBarMyHorseIndicatorIsVisible = _horse.IsAssociated;
                UpdateNavBar();
            }
            else
            {
                // When the card load fails, _horse keeps its previous value, and the rest of the
                // refresh still runs with that older horse.
                await Device.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert(string.Empty, "error_occurred".t(), "ok".t()));
            }

            // Updating PersonAssociated informations from API
            if (_horse.IsAssociated)
            {
                // PersonsAssociated raises a change notice, so bindings see the new list once it
                // is set.
                await DalviZo.API.Instance.GetMyHorsesAssociations(_horse.HorseUid, (List<PersonAssociated> associations) =>
                {
                    // display person list
                    PersonsAssociated = associations?.Select(association => new MyHorsesAssociationVM()
                        {
                            HorseUid = _horse.HorseUid,
                            AssociationUid = association.AssociationUid,
                            Familyname = association.Familyname,
                            Firstname = association.Firstname,
                            HorseRendarioId = _horse.RendarioId,
                            HorseName = _horse.Name,
                            Relationship = association.Relationship,
                            RelationshipOther = association.Relationship,
                            Picture = association.Picture,
                            AssociationDate = association.AssociationDate
                        }).OrderBy(associationVM => associationVM.Fullname).ToList();
                }, (APIError apiError) =>
                {
                    // The error alert is posted to the main thread without waiting, so the refresh
                    // goes on to RefreshHorseDetails.
                    Device.BeginInvokeOnMainThread(() => Application.Current.MainPage.DisplayAlert(null, apiError.LocalizedMessage, "ok".t()));
                });
            }


            // Setting the properties of HorseDetailsVM:
              RefreshHorseDetails(_horse);
        }

        /// <summary>
        /// _horse is assigned first because ActionTypes reads it; reversing the order would compute
        /// the section visibility from the previous horse.
        /// </summary>
        public void RefreshHorseDetails(Horse horse)
        {
            _horse = horse;
            HorseDetailsVM.UpdateView(horse);
            VaccinationsLayoutIsVisible = ActionTypes.Contains(HorseDetailsActionsHelper.HorseActionType.Vaccinations);
            PonyMeasurementLayoutIsVisble = ActionTypes.Contains(HorseDetailsActionsHelper.HorseActionType.PonyMeasurement);
        }

        #endregion

        #region Person Associated List

        /// <summary>
        /// Each label is looked up for the current language on each read.
        /// </summary>
        public string HorseDetailsTitle => "horse_details".t();

        public string ActionsTitle => "actions".t();

        public string YouAreAssociatedLabelText => "you_are_associated_with_this_horse".t();

        public string PersonsAssociatedLabelText => "persons_associated".t();

        public string HorseMovementLabelText => "horse_movement".t();

        public string ViewLocationsLabelText => "view_locations".t();

        public string HorseCheckInLabelText => "horse_check_in".t();

        public string HorseCheckOutLabelText => "horse_checkout_menu_title".t();

        public string HorseDocumentsLabelText => "suggestion_on_a_horse_record".t();

        public string HorseHealthLabelText => "horse_health".t();

        public string VaccinationsLabelText => "vaccinations".t();

        public string TemperatureLabelText => "temperature".t();

        public string SelfCertificationLabelText => "self_certification_form".t();

        public string PonyMeasurementLabelText => "pony_measurement".t();

        public string PcrTestLabelText => "ehv1_pcr_test".t();

        /// <summary>
        /// Only reassigned when the refreshed horse is associated, so otherwise it keeps its
        /// earlier list. A null association list from the API sets it to null; otherwise it is
        /// sorted by Fullname.
        /// </summary>
        private List<MyHorsesAssociationVM> _personsAssociated;
        public List<MyHorsesAssociationVM> PersonsAssociated
        {
            get { return _personsAssociated; }
            private set { SetProperty(ref _personsAssociated, value); }
        }

        #endregion

    }
}
