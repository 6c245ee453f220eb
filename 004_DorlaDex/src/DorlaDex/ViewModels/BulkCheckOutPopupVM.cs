/*
 * Holds the display data and the two button commands of a popup that lists horses to check out.
 * All values are set once in the constructor and have private setters, so the popup does not
 * change after it is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class BulkCheckOutPopupVM : BaseViewModel
    {
        public List<string> HorsesToCheckOut { get; private set; }
        public string PopupTitle { get; private set; }
        public string RightButtonText { get; private set; }
        public Color RightButtonBackgroundColor { get; private set; }
        public string CancelButtonText => "cancel".t();
        public bool CancelButtonIsVisible { get; private set; }
        public ICommand CancelButtonCommand { get; private set; }
        public ICommand RightButtonCommand { get; private set; }

        public BulkCheckOutPopupVM(List<BulkCheckOutPageListItemVM> horses, string listLabel, string buttonLabel, Color buttonColor, Action OnButtonTapped, bool buttonIsVisible, Action OnCancelTapped)
        {
            // Each horse becomes one line made of its name and Rendario id, for example a horse
            // named Star with id 42 shows as "Star - 42".
            HorsesToCheckOut = horses.Select(horse => horse.HorseName + " - " + horse.HorseRendarioId).ToList();
            PopupTitle = listLabel;
            RightButtonText = buttonLabel;
            RightButtonBackgroundColor = buttonColor;
            // Xamarin.Forms Command rejects a null action, so OnButtonTapped must be given.
            RightButtonCommand = new Command(OnButtonTapped);
            CancelButtonIsVisible = buttonIsVisible;
            // With no cancel action the command stays null, so binding it gives the cancel button
            // nothing to run.
            if (OnCancelTapped != null)
            {
                CancelButtonCommand = new Command(OnCancelTapped);
            }
        }
    }
}
