/*
 * Holds the bindable state for a labelled inline picker, along with an optional callback that
 * reports the selected item. Visibility, label width, tap command and text alignment raise change
 * notifications through SetProperty. The label, title, title color, item list, selection and
 * enabled flag are plain auto-properties. OnFilterPickerSelectedIndexChanged is the hook the view
 * calls after the selection changes.
 */
using System;
using System.Collections.Generic;
using DorlaDex.Controls;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.Reusable.CustomFormsVM
{
	public class InlinePickerVM : BaseViewModel
	{

		#region private fields
		private bool _isVisible;
		private Command _tappedCommand;
		private TextAlignment _pickerHorizontalTextAlignment;
		private GridLength _labelColumnDefinitionWidth = GridLength.Star;
		#endregion

		#region public properties
		public bool IsVisible
		{
			get => _isVisible;
			set => SetProperty(ref _isVisible, value);
		}

		public GridLength LabelColumnDefinitionWidth
		{
			get => _labelColumnDefinitionWidth;
			set => SetProperty(ref _labelColumnDefinitionWidth, value);
		}

		public Command TappedCommand
		{
			get => _tappedCommand;
			set => SetProperty(ref _tappedCommand, value);
		}

		public TextAlignment PickerHorizontalTextAlignment
		{
			get => _pickerHorizontalTextAlignment;
			set => SetProperty(ref _pickerHorizontalTextAlignment, value);
		}

		/// <summary>
		/// These auto-properties raise no change notification from this class. A bound view
		/// therefore sees their values as they were when it read them, and PickerSelectedItem is
		/// expected to be written back by the picker's binding.
		/// </summary>
		public string LabelText { get; set; }
		public string PickerTitle { get; set; }
		public Color PickerTitleColor { get; set; }
		public List<PickerItem> PickerItemsSource { get; set; }
		public PickerItem PickerSelectedItem { get; set; }

		/// <summary>
		/// Can be null, and it is when the caller passes nothing. The handler below invokes it only
		/// when it is set.
		/// </summary>
		public Action<PickerItem> OnSelectedIndexChanged;

		public Command LabelCommand =>
			new Command<WithoutUnderlineEntry>(OnLabelTapped);

		public bool IsPickerEnabled { get; set; }
		#endregion


		#region Constructor

		public InlinePickerVM(string labelText,
			string pickerTitle,
			Color pickerTitleColor,
			List<PickerItem> pickerItemsSource,
			PickerItem pickerSelectedItem,
			Command tappedCommand,
			TextAlignment pickerHorizontalTextAlignment = TextAlignment.Start,
			bool isPickerEnabled = true,
			Action<PickerItem> onSelectedIndexChanged = null)
		{
			LabelText = labelText;
			PickerTitle = pickerTitle;
			PickerTitleColor = pickerTitleColor;
			PickerItemsSource = pickerItemsSource;
			PickerSelectedItem = pickerSelectedItem;
			TappedCommand = tappedCommand;
			PickerHorizontalTextAlignment = pickerHorizontalTextAlignment;
			IsPickerEnabled = isPickerEnabled;
			OnSelectedIndexChanged = onSelectedIndexChanged;
		}

		/// <summary>
		/// Switches the title to the normal text color, then passes the current PickerSelectedItem
		/// to the callback. The selection therefore has to be updated before this runs, otherwise
		/// the callback receives the previous item.
		/// </summary>
		public void OnFilterPickerSelectedIndexChanged()
		{
			PickerTitleColor = CustomColors.HorseAppTextColor;
			OnSelectedIndexChanged?.Invoke(PickerSelectedItem);
		}

		/// <summary>
		/// A null entry parameter is ignored, and the tap then has no effect.
		/// </summary>
		private void OnLabelTapped(WithoutUnderlineEntry entry) {
			entry?.Focus();
		}

		#endregion

	}


}
