/*
 * Code-behind for a view whose button opens a hidden picker and whose picker changes flow into the
 * bound InlineAdvancedPickerVM. A click focuses the invisible picker when the view model allows
 * it, and further clicks are ignored for about a second. Losing picker focus refreshes the button
 * text and color from the selected item.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DorlaDex.ViewModels.Reusable.CustomFormsVM;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using UpdateMode = Xamarin.Forms.PlatformConfiguration.iOSSpecific.UpdateMode;

namespace DorlaDex.Views.Reusable.CustomFormViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InlineAdvancedPickerView : Base.BaseContentView
    {
        /// <summary>
        /// Milliseconds for which later clicks are ignored after one is accepted.
        /// </summary>
        private const int _buttonEventsDelay = 1000;
        private bool _hasClicked = false;

        /// <summary>
        /// Casts on every access, so BindingContext must be an InlineAdvancedPickerVM before any
        /// handler runs, or the cast throws.
        /// </summary>
        private InlineAdvancedPickerVM _viewModel => (InlineAdvancedPickerVM)this.BindingContext;

        private SemaphoreSlim _lockClickButton = new SemaphoreSlim(1);

        public InlineAdvancedPickerView()
        {
            InitializeComponent();
        }

        void OnFilterPickerSelectedIndexChanged(object sender, EventArgs e)
        {
            _viewModel.OnFilterPickerSelectedIndexChanged();
        }

        private void UpdateButtonText()
        {
            // Shows the placeholder when no item is selected.
            _viewModel.ButtonText = _viewModel.PickerSelectedItem?.Value ?? _viewModel.Placeholder;
            // Compares text, so an item whose value equals the placeholder is also colored as a
            // placeholder.
            _viewModel.ButtonTextColor = _viewModel.ButtonText == _viewModel.Placeholder ? _viewModel.PlaceholderColor : CustomColors.HorseAppTextColor;
        }
        private void Picker_Unfocused(object sender, FocusEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                UpdateButtonText();
                _lockClickButton.Release();
            });
        }

        public void OnFilterPickerSelectedIndexChanged()
        {
            _viewModel.PickerTitleColor = CustomColors.HorseAppTextColor;
            _viewModel.OnSelectedIndexChanged?.Invoke(_viewModel.PickerSelectedItem);
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            if (_hasClicked)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                _hasClicked = true;
                if(_viewModel.ShouldFocusPicker() == true)
                {
                    InvisiblePicker.Focus();
                }
            });
            // Clears the flag on a worker thread after the delay, so a click 500 ms after an
            // accepted one returns early, while one at 1200 ms goes through.
            Task.Run(() =>
            {
                Thread.Sleep(_buttonEventsDelay);
                _hasClicked = false;
            });
        }

    }
}
