/*
 * A view model for the vet-exam isolation question: a yes/no picker, a picker of three translated
 * reasons shown only after "no", and a free-text comment. Both lists are filled once in the
 * constructor, with keys 1–2 for the choices and 1–3 for the reasons. The selected choice's
 * translated Value, not its Key, decides whether the reasons are shown.
 */
using System.Collections.ObjectModel;
using ObdeTix.Extensions;

namespace DorlaDex.ViewModels
{
    public class VetExamIsolationVM : BaseViewModel
    {
        /// <summary>
        /// The reason values come from the IsolationReason properties, which translate on each
        /// read. The third reason uses the "other" key.
        /// </summary>
        public VetExamIsolationVM()
        {
            Choices.Add(new PickerListItem() { Key = 1, Value = "yes".t() });
            Choices.Add(new PickerListItem() { Key = 2, Value = "no".t() });

            Reasons.Add(new PickerListItem() { Key = 1, Value = IsolationReason1 });
            Reasons.Add(new PickerListItem() { Key = 2, Value = IsolationReason2 });
            Reasons.Add(new PickerListItem() { Key = 3, Value = IsolationReason3 });
        }

        public string IsolationQuestionLabel => "isolation_question".t();
        public string IsolationReason1 => "isolation_reason1".t();
        public string IsolationReason2 => "isolation_reason2".t();
        public string IsolationReason3 => "other".t();
        public string SelectTheReasonLabel => "select_the_reason".t();
        public string SelectLabel => "select".t();
        public string AdditionalCommentsLabel => "additional_comments".t();
        public string IsolationReasonLabel => "isolation_reason".t();

        private ObservableCollection<PickerListItem> _choices = new ObservableCollection<PickerListItem>();
        public ObservableCollection<PickerListItem> Choices
        {
            get { return _choices; }
        }

        private ObservableCollection<PickerListItem> _reasons = new ObservableCollection<PickerListItem>();
        public ObservableCollection<PickerListItem> Reasons
        {
            get { return _reasons; }
        }

        public string AdditionalCommentsValue { get; set; }

        private PickerListItem _selectedChoice;
        public PickerListItem SelectedChoice
        {
            get => _selectedChoice;
            set
            {
                SetProperty(ref _selectedChoice, value);
                // The choice is matched by text against a fresh translation of "no". For example,
                // picking the Key 2 item sets ShowReasons to true, and picking the Key 1 item sets
                // it to false.
                if (_selectedChoice.Value == "no".t())
                    ShowReasons = true;
                else
                    ShowReasons = false;
            }
        }

        private PickerListItem _selectedReason;
        public PickerListItem SelectedReason
        {
            get => _selectedReason;
            set => SetProperty(ref _selectedReason, value);
        }

        /// <summary>
        /// The reasons picker starts hidden until "no" is chosen.
        /// </summary>
        private bool _showReasons = false;
        public bool ShowReasons
        {
            get => _showReasons;
            set => SetProperty(ref _showReasons, value);
        }
    }

    /// <summary>
    /// A key/value pair for a picker entry, where Value is the text shown to the user.
    /// </summary>
    public class PickerListItem
    {
        public int Key { get; set; }
        public string Value { get; set; }
    }
}
