/*
 * Shows the people associated with one horse and lets the user open a report page for one of those
 * associations. RefreshPageAsync first updates the embedded horse-details view model, then loads
 * the associations and replaces PersonsAssociated with view models sorted by full name. The list
 * setter also signals both derived flags, so the list and the empty message switch together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DalviZo;
using ObdeTix.Extensions;
using DorlaDex.Pages;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class MyHorsesPersonsAssociatedVM : BaseViewModel
    {
        private Horse _horse;

        public string HorseDetailsTitle => "horse_details".t();
        public string PersonsAssociatedLabel => "persons_associated".t();
        public string NoPersonAssociatedLabel => "no_person_associated".t();

        /// <summary>
        /// These flags are computed from PersonsAssociated and are re-read only because the list
        /// setter raises their notifications, so the list must be replaced rather than changed in
        /// place.
        /// </summary>
        public bool HasPersonsAssociated => PersonsAssociated.Count > 0;
        public bool NotHasPersonsAssociated => !HasPersonsAssociated;


        private List<MyHorsesAssociationVM> _personsAssociated = new List<MyHorsesAssociationVM>();
        private HorseDetailsVM _horseDetailsVM = new HorseDetailsVM(false);

        public List<MyHorsesAssociationVM> PersonsAssociated
        {
            get => _personsAssociated;
            set
            {
                SetProperty(ref _personsAssociated, value);
                OnPropertyChanged(nameof(HasPersonsAssociated));
                OnPropertyChanged(nameof(NotHasPersonsAssociated));
            }
        }

        public HorseDetailsVM HorseDetailsVM
        {
            get => _horseDetailsVM;
            set => SetProperty(ref _horseDetailsVM, value);
        }

        public MyHorsesPersonsAssociatedVM(Horse horse)
        {
            _horse= horse;
            // The nav-bar indicator is shown only for a horse the user is associated with.
            NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;
        }

        public override async Task RefreshPageAsync()
        {
            // The details request is awaited first, so the two API calls run one after the other.
            await HorseDetailsVM.UpdateFromApi(_horse.HorseUid);
            await API.Instance.GetMyHorsesAssociations(_horse.HorseUid, associations =>
            {
                // A null result becomes an empty list, which turns on NotHasPersonsAssociated. A
                // missing picture falls back to the default profile image. The report button is
                // hidden on the current user's own association, compared as strings:
                // PersonRendarioId "42" against user id 42 hides it.
                PersonsAssociated = associations?.Select(association => new MyHorsesAssociationVM()
                {
                    HorseUid = _horse.HorseUid,
                    AssociationUid = association.AssociationUid,
                    Familyname = association.Familyname,
                    Firstname = association.Firstname,
                    PersonRendarioId = association.PersonRendarioId,
                    HorseRendarioId = _horse.RendarioId,
                    HorseName = _horse.Name,
                    Relationship = association.Relationship,
                    RelationshipOther = association.Relationship,
                    Picture = association.Picture ?? "profile_default_male",
                    AssociationDate = association.AssociationDate,
                    ShowReportButton = association.PersonRendarioId != User.Instance.RendarioId?.ToString()
                }).OrderBy(associationVM => associationVM.Fullname)
                    .ToList() ?? new List<MyHorsesAssociationVM>();
            }, apiError =>
            {
                // On error only an alert is shown on the main thread, and PersonsAssociated keeps
                // its previous value.
                Device.BeginInvokeOnMainThread(() =>
                    Application.Current.MainPage.DisplayAlert(null, apiError.LocalizedMessage, "ok".t()));
            });
        }

        public ICommand ReportCommand => new Xamarin.Forms.Command<int>(associationUid => Report(associationUid), associationUid => IsNotRefreshing);

        public void Report(int associationUid)
        {
            // If no association has this uid, the report page receives null.
            var associationToReport = PersonsAssociated.Where(x => x.AssociationUid == associationUid).FirstOrDefault();
            _nativeNavigationService.PushPage(new MyHorsesPersonsAssociatedReportPage(_horse, associationToReport), _horse.Name);
        }

        public void ShowMyHorseIndicatorInTheNavBar()
        {
            _nativeNavigationService.ShowMyHorseIndicatorInTheNavBar(_horse?.IsAssociated ?? false);
        }
    }
}
