/*
 * Drives the form that records a relationship with a horse. The user picks a relationship, types a
 * description when the choice is Other, adds an optional comment and swipes to confirm. Setting
 * SelectedRelationship or RelationshipOther recomputes FormIsValid and copies it onto the swipe
 * button's IsEnabled. The constructor starts loading horse details in the background.
 * PostAssociationAsync sends the payload and, on success, pops the page and either runs the
 * caller's override action or opens the horse profile.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ObdeTix.Extensions;
using ObdeTix.Helpers;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class MyHorsesPersonsAssociatedAddVM : BaseViewModel
    {
        #region Labels
        public string HorseDetailsTitle => "horse_details".t();
        public string AddHorseToMyHorsesLabel => "add_horse_to_my_horses".t();
        public string SpecifyRelationshipWithHorseLabel => "specify_relationship_with_horse".t();
        public string EnterAnyAdditionalCommentsLabel => "enter_any_additional_comments".t();
        public string EnterTextHereLabel => "enter_text_here".t();
        public string PersonsAssociatedAddConfirmationLabel => "persons_associated_add_confirmation".t();
        public string PersonsAssociatedAddConfirmLabel => "persons_associated_add_confirm".t();
        public string CancelLabel => "cancel".t();
        public string SelectOneOptionLabel => "select_one_option".t();
        public string PleaseSpecifyLabel => "please_specify".t();
        #endregion
        public bool FormIsValid { get; set; }
        public SwipeToConfirmButtonVM SwipeToConfirmButtonVM { get; set; }

        DalviZo.Horse _horse;
        DalviZo.Enums.MyHorsesEnumVM _selectedRelationship;
        HorseDetailsVM _horseDetailsVM = new HorseDetailsVM();



        public System.Collections.Generic.List<DalviZo.Enums.MyHorsesEnumVM> Relationships
            => DalviZo.Enums.MyHorsesExtensions.GetMyHorsesRelationshipPicker();

        public bool ShowRelationshipOther { get; set; }


        public bool ShowPersonsAssociatedAddMessage => !string.IsNullOrEmpty(PersonsAssociatedAddMessageLabel);
        public DalviZo.Enums.MyHorsesEnumVM SelectedRelationship
        {
            get { return _selectedRelationship; }
            set
            {
                SetProperty(ref _selectedRelationship, value);

                ShowRelationshipOther = _selectedRelationship.Value == DalviZo.Enums.MyHorsesRelationship.Other;

                // Any choice other than Other is valid at once. Other needs RelationshipOther to
                // have at least 3 characters, and a null RelationshipOther makes the comparison
                // false. For example, 'Vet' passes while 'Ab' does not.
                FormIsValid = _selectedRelationship.Value == DalviZo.Enums.MyHorsesRelationship.Other
                    ? _selectedRelationship.Value == DalviZo.Enums.MyHorsesRelationship.Other ? (RelationshipOther?.Length >= 3) : false
                    : true;

                SwipeToConfirmButtonVM.IsEnabled = FormIsValid;

                // FormIsValid and ShowRelationshipOther are plain auto-properties, so their
                // changes are announced by hand.
                OnPropertyChanged(nameof(ShowRelationshipOther));
                OnPropertyChanged(nameof(FormIsValid));
            }
        }
        public HorseDetailsVM HorseDetailsVM
        {
            get { return _horseDetailsVM; }
            set { SetProperty(ref _horseDetailsVM, value); }
        }
        public string PersonsAssociatedAddMessageLabel { get; set; }
        string _comment;
        public string Comment
        {
            get { return _comment; }
            set { SetProperty(ref _comment, value); }
        }
        string _relationshipOther;
        public string RelationshipOther
        {
            get { return _relationshipOther; }
            set
            {
                SetProperty(ref _relationshipOther, value);

                // Validity here depends only on the length: 3 or more characters enables the swipe
                // button, fewer disables it.
                FormIsValid = _relationshipOther.Length >= 3;
                SwipeToConfirmButtonVM.IsEnabled = FormIsValid;

                OnPropertyChanged(nameof(FormIsValid));
            }
        }

        /// <summary>
        /// When set, this replaces the default navigation to the horse profile after a successful
        /// post.
        /// </summary>
        Action _postAssociationOverrideAction;

        public MyHorsesPersonsAssociatedAddVM(DalviZo.Horse horse, Action postAssociationOverrideAction)
        {
            _horse = horse;
            _postAssociationOverrideAction = postAssociationOverrideAction;

            // The confirm text takes the horse name and RendarioId as format arguments 0 and 1.
            PersonsAssociatedAddMessageLabel = string.Format(PersonsAssociatedAddConfirmLabel, _horse.Name, _horse.RendarioId);

            // FormIsValid is still false here, so the swipe button starts disabled until a
            // relationship is chosen.
            SwipeToConfirmButtonVM = new SwipeToConfirmButtonVM
            {
                IsEnabled = FormIsValid,
                ConfirmedCommand = PostAssociationCommand
            };

            // Horse details load on a background task that is not awaited, so the page can appear
            // before they arrive.
            Task.Run(async () => await HorseDetailsVM.UpdateFromApi(_horse.HorseUid));
        }

        public ICommand PostAssociationCommand => new Command(async () => await PostAssociationAsync());
        public ICommand CancelCommand => new Command(Cancel);

        public async Task PostAssociationAsync()
        {
            ShowLoaderOnMainThread();

            // Comment and RelationshipOther are trimmed, and they stay null when never entered.
            var payload = new DalviZo.Payloads.PostMyHorsesAssociationPayload
            {
                HorseUid = _horse.HorseUid,
                Comment = Comment?.Trim(),
                RelationshipEnum = SelectedRelationship.Value,
                RelationshipOther = RelationshipOther?.Trim()
            };

            await DalviZo.API.Instance.PostMyHorsesAssociation(
                payload,
                () => Device.BeginInvokeOnMainThread(() =>
                {
                    _nativeNavigationService.PopPage();

                    if (_postAssociationOverrideAction != null)
                        _postAssociationOverrideAction.Invoke();
                    else
                        _nativeNavigationService.GoToHorseProfileFormsPage(
                            _horse,
                            DalviZo.HorseDocumentsOrigin.MyHorses,
                            HorseSelectionMethod.ByMyHorses,
                            DalviZo.Enums.LocationMethodEnum.MyHorses);

                    var message = string.Format(PersonsAssociatedAddConfirmationLabel, _horse.Name, _horse.RendarioId);

                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, message, "ok".t());
                }),
                (apiError) =>
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Xamarin.Forms.Application.Current.MainPage.DisplayAlert(null, apiError.LocalizedMessage, "ok".t());
                    });
                }
            );

            // The loader is hidden after the API call returns, while the success or error callback
            // may still be queued on the main thread.
            HideLoaderOnMainThread();
        }

        public void Cancel()
        {
            _nativeNavigationService.PopPage();
        }
    }

}
