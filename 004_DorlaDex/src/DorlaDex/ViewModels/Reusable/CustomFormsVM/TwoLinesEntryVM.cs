/*
 * Holds the bindable state for a text entry whose label sits on its own line above it: label,
 * text, placeholder and its color, enabled state, keyboard, tap command and visibility. Every
 * value goes through SetProperty, so a bound view follows later changes. Unlike the inline entry
 * model, it has no text color, alignment, column width or length limit.
 */
using DorlaDex.Controls;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.Reusable.CustomFormsVM
{
	public class TwoLinesEntryVM : BaseViewModel
	{
		#region private fields
		private string _labelText;
		private string _entryText;
		private string _entryPlaceholder;
		private Color _entryPlaceholderColor;
		private bool _entryIsEnabled;
		private Keyboard _entryKeyboardType;
		private Command _tappedCommand;
		private bool _isVisible;
		#endregion

		#region public properties
		public string LabelText
		{
			get => _labelText;
			set => SetProperty(ref _labelText, value);
		}

		public string EntryText
		{
			get => _entryText;
			set => SetProperty(ref _entryText, value);
		}

		public string EntryPlaceholder
		{
			get => _entryPlaceholder;
			set => SetProperty(ref _entryPlaceholder, value);
		}

		public Color EntryPlaceholderColor
		{
			get => _entryPlaceholderColor;
			set => SetProperty(ref _entryPlaceholderColor, value);
		}

		public bool EntryIsEnabled
		{
			get => _entryIsEnabled;
			set => SetProperty(ref _entryIsEnabled, value);
		}

		public Keyboard EntryKeyboardType
		{
			get => _entryKeyboardType;
			set => SetProperty(ref _entryKeyboardType, value);
		}

		public Command TappedCommand
		{
			get => _tappedCommand;
			set => SetProperty(ref _tappedCommand, value);
		}

		public bool IsVisible
		{
			get => _isVisible;
			set => SetProperty(ref _isVisible, value);
		}

		/// <summary>
		/// Each read returns a new Command. Its parameter must be the WithoutUnderlineEntry that
		/// should receive focus.
		/// </summary>
		public Command LabelCommand =>
			new Command<WithoutUnderlineEntry>(OnLabelTapped);
		#endregion


		#region Constructor

		/// <summary>
		/// Only the label and placeholder are required. With the defaults the entry is enabled,
		/// hidden, empty and has no tap command.
		/// </summary>
		public TwoLinesEntryVM(string labelText,
			string entryPlaceholder,
			bool entryIsEnabled = true,
			string entryText = null,
			Color? entryPlaceholderColor = null,
			Keyboard entryKeyboardType = null,
			Command tappedCommand = null,
			bool isVisible = false)
		{
			LabelText = labelText;
			EntryText = entryText;
			EntryPlaceholder = entryPlaceholder;
			// A missing placeholder color falls back to the app's grey text color.
			EntryPlaceholderColor = entryPlaceholderColor ?? CustomColors.HorseAppTextColorGrey;
			EntryIsEnabled = entryIsEnabled;
			// A null keyboard is stored unchanged.
			EntryKeyboardType = entryKeyboardType;
			TappedCommand = tappedCommand;
			IsVisible = isVisible;
		}

		/// <summary>
		/// A null entry parameter is ignored, so the tap does nothing.
		/// </summary>
		private void OnLabelTapped(WithoutUnderlineEntry entry) {
			entry?.Focus();
		}


		#endregion

	}


}
