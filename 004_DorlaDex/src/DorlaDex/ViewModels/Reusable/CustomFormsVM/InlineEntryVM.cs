/*
 * Holds the bindable state for a single-line labelled text entry: label, text, colors, alignment,
 * keyboard, length limit, enabled state and visibility. Every property except LabelCommand goes
 * through SetProperty, so a bound view follows changes made after construction. Tapping the label
 * runs LabelCommand, which moves focus to the entry control the view passes as the command
 * parameter.
 */
using DorlaDex.Controls;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.Reusable.CustomFormsVM
{
	public class InlineEntryVM : BaseViewModel
	{
		#region private fields
		private string _labelText;
		private string _entryText;
		private Color _entryTextColor;
		private string _entryPlaceholder;
		private Color _entryPlaceholderColor;
		private TextAlignment _entryHorizontalTextAlignment;
		/// <summary>
		/// Defaults to a star-sized column so the label shares the remaining width. A caller can
		/// set it to Auto or to a fixed width instead.
		/// </summary>
		private GridLength _labelColumnDefinitionWidth = GridLength.Star;
		private bool _entryIsEnabled;
		private Keyboard _entryKeyboardType;
		private Command _tappedCommand;
		private bool _isVisible;
		private int _entryMaxLength;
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

		public Color EntryTextColor
		{
			get => _entryTextColor;
			set => SetProperty(ref _entryTextColor, value);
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
		
		public TextAlignment EntryHorizontalTextAlignment
		{
			get => _entryHorizontalTextAlignment;
			set => SetProperty(ref _entryHorizontalTextAlignment, value);
		}

		public GridLength LabelColumnDefinitionWidth
		{
			get => _labelColumnDefinitionWidth;
			set => SetProperty(ref _labelColumnDefinitionWidth, value);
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

		public int EntryMaxLength
		{
			get => _entryMaxLength;
			set => SetProperty(ref _entryMaxLength, value);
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
		/// Each read builds a new Command instance. Its parameter must be a WithoutUnderlineEntry
		/// for the generic command to run the handler.
		/// </summary>
		public Command LabelCommand =>
			new Command<WithoutUnderlineEntry>(OnLabelTapped);
		#endregion


		#region Constructor

		/// <summary>
		/// Only the label and placeholder are required. With the defaults the entry is enabled,
		/// hidden, has no text and no tap command, and has a length limit of int.MaxValue.
		/// </summary>
		public InlineEntryVM(string labelText,
			string entryPlaceholder,
			bool entryIsEnabled = true,
			string entryText = null,
			Color? entryTextColor = null,
			Color? entryPlaceholderColor = null,
			Keyboard entryKeyboardType = null,
			int entryMaxLength = int.MaxValue,
			Command tappedCommand = null,
			bool isVisible = false,
			TextAlignment entryHorizontalTextAlignment = TextAlignment.Start)
		{
			LabelText = labelText;
			EntryText = entryText;
			// A color that is not passed falls back to the app text color. The same pattern gives
			// the placeholder its grey default two lines below.
			EntryTextColor = entryTextColor ?? CustomColors.HorseAppTextColor;
			EntryPlaceholder = entryPlaceholder;
			EntryPlaceholderColor = entryPlaceholderColor ?? CustomColors.HorseAppTextColorGrey;
			EntryIsEnabled = entryIsEnabled;
			// A null keyboard is stored as it is, and the bound view decides what that means.
			EntryKeyboardType = entryKeyboardType;
			EntryMaxLength = entryMaxLength;
			TappedCommand = tappedCommand;
			IsVisible = isVisible;
			EntryHorizontalTextAlignment = entryHorizontalTextAlignment;
		}

		/// <summary>
		/// A null entry is ignored, so a missing command parameter leaves focus unchanged.
		/// </summary>
		private void OnLabelTapped(WithoutUnderlineEntry entry) {
			entry?.Focus();
		}


		#endregion
	}
}
