/*
 * Extends the inline picker view model with a tappable button whose text and color show either the
 * current selection or a placeholder. The constructor always passes true as the base class's
 * picker-enabled flag, and enables or disables the button separately through IsButtonEnabled.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.Reusable.CustomFormsVM
{
	public class InlineAdvancedPickerVM : InlinePickerVM
	{
		private string _buttonText;
		public string ButtonText
		{
			get => _buttonText;
			set => SetProperty(ref _buttonText, value);
		}

		public Color _buttonTextColor;
		public Color ButtonTextColor
		{
			get => _buttonTextColor;
			set => SetProperty(ref _buttonTextColor, value);
		}

		private bool _buttonIsEnabled;
		public bool ButtonIsEnabled
		{
			get => _buttonIsEnabled;
			set => SetProperty(ref _buttonIsEnabled, value);
		}

		public string Placeholder;
		public Color PlaceholderColor;
		/// <summary>
		/// Starts as a function that returns true, but the constructor replaces it with whatever
		/// the caller passes, including null.
		/// </summary>
		public Func<bool> ShouldFocusPicker = () => true;

		public InlineAdvancedPickerVM(string labelText, string pickerTitle, Color pickerTitleColor, string placeholder, Color placeholderColor, List<PickerItem> pickerItemsSource, PickerItem pickerSelectedItem, Command tappedCommand, Func<bool> shouldFocusPicker, TextAlignment pickerHorizontalTextAlignment = TextAlignment.Start, bool IsButtonEnabled = true, Action<PickerItem> onSelectedIndexChanged = null) : base(labelText, pickerTitle, pickerTitleColor, pickerItemsSource, pickerSelectedItem, tappedCommand, pickerHorizontalTextAlignment, true, onSelectedIndexChanged: onSelectedIndexChanged)
		{
			Placeholder = placeholder;
			PlaceholderColor = placeholderColor;
			// The button shows the selected item's Value and falls back to the placeholder when
			// there is no selected item or its Value is null.
			ButtonText = pickerSelectedItem?.Value ?? Placeholder;
			// The color is chosen by comparing the text itself, so a selected item whose Value
			// equals the placeholder text is also drawn in the placeholder color.
			ButtonTextColor = ButtonText == Placeholder ? placeholderColor : CustomColors.HorseAppTextColor;
			ShouldFocusPicker = shouldFocusPicker;
			ButtonIsEnabled = IsButtonEnabled;
		}
	}
}
