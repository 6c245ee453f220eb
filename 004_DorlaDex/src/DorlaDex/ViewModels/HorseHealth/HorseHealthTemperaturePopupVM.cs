/*
 * Presents one temperature reading in a popup, showing either a Submit or an Update button. The
 * choice depends on whether a value already exists and whether the reading is read-only. The save,
 * update and close actions are delegates supplied by the caller, so this view model only binds
 * them to commands and gates the save commands on IsBusy.
 */
using System;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.HorseHealth
{
    public class HorseHealthTemperaturePopupVM : BaseViewModel
    {
        private TemperatureVM _temperatureVM;

        public TemperatureVM TemperatureVM
        {
            get => _temperatureVM;
            set
            {
                // Both button flags read TemperatureVM.IsReadOnly, so bindings are told to re-read
                // them whenever the reading is replaced.
                SetProperty(ref _temperatureVM, value);
                OnPropertyChanged("ShowSubmitButton");
                OnPropertyChanged("ShowUpdateButton");
            }
        }

        private string _submitOrUpdateButtonText;

        public string SubmitOrUpdateButtonText
        {
            get => _submitOrUpdateButtonText;
            set => SetProperty(ref _submitOrUpdateButtonText, value);
        }

        private bool _isBusy;

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy != value)
                {
                    SetProperty(ref _isBusy, value);
                }
            }
        }

        /// <summary>
        /// _isAm picks the AM or PM title key before translation.
        /// </summary>
        public string TemperatureTitleLabelText => (_isAm ? "am_temperature_popup_title" : "pm_temperature_popup_title").t();
        public string CancelButtonText => "cancel".t();

        /// <summary>
        /// An editable reading shows exactly one button: Update when a value exists, Submit
        /// otherwise. A read-only reading shows neither.
        /// </summary>
        public bool ShowSubmitButton => !TemperatureVM.IsReadOnly && !_hasValue;
        public bool ShowUpdateButton => !TemperatureVM.IsReadOnly && _hasValue;
        /// <summary>
        /// Each read builds a new command. The canExecute lambda blocks it while IsBusy is true,
        /// and allowsMultipleExecutions false blocks a second tap during a run.
        /// </summary>
        public IAsyncCommand SubmitCommand => new AsyncCommand(_submit, _ => !IsBusy, allowsMultipleExecutions: false);
        public IAsyncCommand UpdateCommand => new AsyncCommand(_update, _ => !IsBusy, allowsMultipleExecutions: false);

        public Command CancelCommand => new Command(_closePopup);

        public string SubmitButtonText => "submit".t();
        public string UpdateButtonText => "update".t();

        private readonly Func<Task> _submit;
        private readonly Func<Task> _update;
        private readonly Action _closePopup;

        private readonly bool _hasValue;
        private readonly bool _isAm;

        /// <summary>
        /// hasValue and isAm are fixed for the popup's life; the three delegates are stored as
        /// given and run only through the commands.
        /// </summary>
        public HorseHealthTemperaturePopupVM(TemperatureVM temperatureVM, bool hasValue, bool isAm, Func<Task> submit, Func<Task> update, Action closePopup)
        {
            TemperatureVM = temperatureVM;
            _isAm = isAm;
            _hasValue = hasValue;
            _submit = submit;
            _update = update;
            _closePopup = closePopup;
        }
    }
}
