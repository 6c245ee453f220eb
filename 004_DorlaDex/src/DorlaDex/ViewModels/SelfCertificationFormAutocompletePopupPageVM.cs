/*
 * A view model for a popup where the user types a contact name and either picks one of the
 * previously used contacts or confirms the typed name. The constructor narrows the supplied
 * contacts once, then every change to the typed name refilters them and recomputes which of the
 * list and two messages show and how tall the list is. Both confirmation paths hand a contact to
 * the supplied callback and then invoke ClosePopupFunction.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DalviZo;
using DalviZo.Enums;
using ObdeTix.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class SelfCertificationFormAutocompletePopupPageVM : BaseViewModel
    {
        #region Attributes
        private string? _contactTypeName;
        private string? _currentContactName;
        private double _previousContactsListHeightRequest;
        private bool _previousContactsListIsVisible;
        private List<SelfCertificationContact>? _filteredPreviousContacts;
        private bool _emptyFilteredListMessageIsVisible;
        private bool _noPreviousUsersMessageIsVisible;
        private ICommand? _cancelButtonCommand;
        private ICommand? _okButtonCommand;
        #endregion

        #region Readonly
        /// <summary>
        /// Source list for filtering, fixed after construction; FilteredPreviousContacts is either
        /// this list or a subset of it.
        /// </summary>
        private readonly List<SelfCertificationContact> _previousPotentialContacts;
        private readonly Action<SelfCertificationContact>? _onPopupValidated;
        private readonly SelfCertificationContactType _currentContactType;
        #endregion

        #region Properties
        public string? ContactTypeName
        {
            get => _contactTypeName;
            set => SetProperty(ref _contactTypeName, value);
        }

        public string? CurrentContactName
        {
            get => _currentContactName;
            set
            {
                SetProperty(ref _currentContactName, value);
                FilerPreviousContactsList();
                UpdateView();
            }
        }

        public double PreviousContactsListHeightRequest
        {
            get => _previousContactsListHeightRequest;
            set => SetProperty(ref _previousContactsListHeightRequest, value);
        }

        public int PreviousContactsListRowHeight => 30;

        public bool PreviousContactsListIsVisible
        {
            get => _previousContactsListIsVisible;
            set => SetProperty(ref _previousContactsListIsVisible, value);
        }

        public List<SelfCertificationContact>? FilteredPreviousContacts
        {
            get => _filteredPreviousContacts;
            set => SetProperty(ref _filteredPreviousContacts, value);
        }

        public bool EmptyFilteredListMessageIsVisible
        {
            get => _emptyFilteredListMessageIsVisible;
            set => SetProperty(ref _emptyFilteredListMessageIsVisible, value);
        }

        public bool NoPreviousUsersMessageIsVisible
        {
            get => _noPreviousUsersMessageIsVisible;
            set => SetProperty(ref _noPreviousUsersMessageIsVisible, value);
        }

        public ICommand? CancelButtonCommand
        {
            get => _cancelButtonCommand;
            set => SetProperty(ref _cancelButtonCommand, value);
        }
        public ICommand? OkButtonCommand
        {
            get => _okButtonCommand;
            set => SetProperty(ref _okButtonCommand, value);
        }
        #endregion

        #region Computed Properties
        public string CurrentContactNamePlaceholder => "enter_name".t();
        public string EmptyFilteredListMessage => "self_certification_autocomplete_no_matching_user".t();
        public string NoPreviousUsersMessage => "self_certification_autocomplete_no_previous_users".t();
        public string CancelButtonText => "cancel".t();
        public string OkButtonText => "ok".t();
        #endregion

        #region Readonly Properties
        /// <summary>
        /// Caps the rows counted when sizing the list; more matches still go into
        /// FilteredPreviousContacts.
        /// </summary>
        private int _previousContactsListMaxRows => 5;
        #endregion

        public SelfCertificationFormAutocompletePopupPageVM(Horse horse, List<SelfCertificationContact> previousContacts, SelfCertificationContact? currentContact, Action<SelfCertificationContact> onPopupValidated)
        {
            NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;
            // Keeps contacts whose type is unset (the enum default) or equals the current
            // contact's type; with no current contact only unset ones match. A null list becomes
            // an empty list, so later Any and FindAll calls never see null.
            _previousPotentialContacts = previousContacts?.FindAll(previousContact => previousContact.TypeEnum == default(SelfCertificationContactType) || previousContact.TypeEnum == currentContact?.TypeEnum) ?? new List<SelfCertificationContact>();
            _onPopupValidated = onPopupValidated;
            // With no current contact, a typed name is saved as Other.
            _currentContactType = currentContact?.TypeEnum ?? SelfCertificationContactType.Other;
            
            ContactTypeName = currentContact?.TypeEnum.GetSelfCertificationContactDisplayName();
            // The setter already filters and updates the view here, which is why the source list
            // must be assigned above.
            CurrentContactName = currentContact?.Name;
            CancelButtonCommand = new AsyncCommand(ClosePopup, canExecute: () => CanExecuteAsyncCommand);
            // OK sends the typed text as is, untrimmed, tagged with the type fixed at
            // construction.
            OkButtonCommand = new Command(() => ValidatePopup(new SelfCertificationContact { Name = CurrentContactName!, TypeEnum = _currentContactType }));
            
            // Runs the filter and layout again after the commands are set, so the final state does
            // not depend on the setter's run.
            FilerPreviousContactsList();
            UpdateView();
        }

        #region Methods
        public Task ClosePopup() => ClosePopupFunction.Invoke();

        /// <summary>
        /// A tapped contact is passed on unchanged, keeping its own name and type.
        /// </summary>
        public void OnPreviousContactsListItemTapped(SelfCertificationContact tappedContact) => ValidatePopup(tappedContact);

        private void ValidatePopup(SelfCertificationContact contact)
        {
            _onPopupValidated?.Invoke(contact);
            // The returned Task is not awaited, so the callback has already run before closing
            // starts.
            ClosePopupFunction.Invoke();
        }

        private void FilerPreviousContactsList()
        {
            if (string.IsNullOrWhiteSpace(CurrentContactName))
            {
                FilteredPreviousContacts = _previousPotentialContacts;
            }
            else
            {
                // Matching is a case-insensitive substring test on the trimmed text, e.g. " ann "
                // matches "Joanne" and "ANNA"; empty or whitespace-only text shows the whole
                // source list.
                FilteredPreviousContacts = _previousPotentialContacts.FindAll(previousContact => previousContact.Name.Contains(CurrentContactName.Trim(), StringComparison.CurrentCultureIgnoreCase));
            }
        }

        private void UpdateView()
        {
            // The null-forgiving access holds because the filter always assigns a list before this
            // runs.
            PreviousContactsListIsVisible = FilteredPreviousContacts!.Any();
            // The two messages never show together: no-previous-users needs an empty source list,
            // the no-match message needs a non-empty one with zero matches.
            EmptyFilteredListMessageIsVisible = _previousPotentialContacts.Any() && !FilteredPreviousContacts!.Any();
            NoPreviousUsersMessageIsVisible = !_previousPotentialContacts.Any();
            var numberOfRows = (FilteredPreviousContacts.Count > _previousContactsListMaxRows) ? _previousContactsListMaxRows : FilteredPreviousContacts.Count;
            // Each row counts as 30.5 units plus 25 overall, e.g. 7 matches cap to 5 rows giving 5
            // × 30.5 + 25 = 177.5, and zero matches give 25.
            PreviousContactsListHeightRequest = numberOfRows * (PreviousContactsListRowHeight + 0.5) + 25;
        }
        #endregion
    }
}
