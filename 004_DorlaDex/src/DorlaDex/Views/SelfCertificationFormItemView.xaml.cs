/*
 * A reusable form row whose bindable properties let a parent page supply its text, images,
 * colours, switch state and a tap command. The row either shows one horse label or shows editable
 * name and contact-number entries, never both. When HorseLabelText changes, a static callback sets
 * three plain visibility properties, and each raises PropertyChanged so the XAML bound to it
 * refreshes. The switch state and the entry texts bind two-way, so edits made in the row flow back
 * to the binding source. Finishing input in the name entry moves focus on to the contact-number
 * entry.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ObdeTix.Extensions;
using System.Windows.Input;

namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfCertificationFormItemView : Base.BaseContentView
    {
        #region Bindable Properties
        /// <summary>
        /// The default of true keeps this layout visible until a binding sets it otherwise.
        /// </summary>
        public static readonly BindableProperty IAmTheLayoutIsVisibleProperty = BindableProperty.Create(nameof(IAmTheLayoutIsVisible), typeof(bool), typeof(SelfCertificationFormItemView), true, BindingMode.OneWay);
        public static readonly BindableProperty IAmTheLabelTextProperty = BindableProperty.Create(nameof(IAmTheLabelText), typeof(string), typeof(SelfCertificationFormItemView), null, BindingMode.OneWay);
        /// <summary>
        /// TwoWay lets a toggle made in the view write back to the bound source property.
        /// </summary>
        public static readonly BindableProperty IAmTheSwitchIsToggledProperty = BindableProperty.Create(nameof(IAmTheSwitchIsToggled), typeof(bool), typeof(SelfCertificationFormItemView), null, BindingMode.TwoWay);
        public static readonly BindableProperty LeftImageSourceProperty = BindableProperty.Create(nameof(LeftImageSource), typeof(string), typeof(SelfCertificationFormItemView), null, BindingMode.OneWay);
        public static readonly BindableProperty TitleLabelTextProperty = BindableProperty.Create(nameof(TitleLabelText), typeof(string), typeof(SelfCertificationFormItemView), null, BindingMode.OneWay);
        /// <summary>
        /// HorseLabelTextChanged is registered as the property-changed callback, so every new value
        /// re-decides which controls are shown.
        /// </summary>
        public static readonly BindableProperty HorseLabelTextProperty = BindableProperty.Create(nameof(HorseLabelText), typeof(string), typeof(SelfCertificationFormItemView), null, BindingMode.OneWay, null, HorseLabelTextChanged);
        public static readonly BindableProperty NameEntryIsEnabledProperty = BindableProperty.Create(nameof(NameEntryIsEnabled), typeof(bool), typeof(SelfCertificationFormItemView), null, BindingMode.TwoWay);
        /// <summary>
        /// TwoWay lets text typed into the name entry flow back to the source, and lets the source
        /// prefill it.
        /// </summary>
        public static readonly BindableProperty NameEntryTextProperty = BindableProperty.Create(nameof(NameEntryText), typeof(string), typeof(SelfCertificationFormItemView), null, BindingMode.TwoWay);
        public static readonly BindableProperty NameEntryTappedCommandProperty = BindableProperty.Create(nameof(NameEntryTappedCommand), typeof(ICommand), typeof(SelfCertificationFormItemView), null, BindingMode.OneWay);
        public static readonly BindableProperty NameEntryPlaceholderColorProperty = BindableProperty.Create(nameof(NameEntryPlaceholderColor), typeof(Color), typeof(SelfCertificationFormItemView), null, BindingMode.OneWay);
        public static readonly BindableProperty ContactNumberEntryIsEnabledProperty = BindableProperty.Create(nameof(ContactNumberEntryIsEnabled), typeof(bool), typeof(SelfCertificationFormItemView), null, BindingMode.TwoWay);
        public static readonly BindableProperty ContactNumberEntryTextProperty = BindableProperty.Create(nameof(ContactNumberEntryText), typeof(string), typeof(SelfCertificationFormItemView), null, BindingMode.TwoWay);
        public static readonly BindableProperty ContactNumberEntryPlaceholderColorProperty = BindableProperty.Create(nameof(ContactNumberEntryPlaceholderColor), typeof(Color), typeof(SelfCertificationFormItemView), null, BindingMode.OneWay);
        #endregion 

        #region Properties 
        public bool IAmTheLayoutIsVisible { get => (bool)GetValue(IAmTheLayoutIsVisibleProperty); set => SetValue(IAmTheLayoutIsVisibleProperty, value); }
        public string IAmTheLabelText { get => (string)GetValue(IAmTheLabelTextProperty); set => SetValue(IAmTheLabelTextProperty, value); }
        public bool IAmTheSwitchIsToggled { get => (bool)GetValue(IAmTheSwitchIsToggledProperty); set => SetValue(IAmTheSwitchIsToggledProperty, value); }
        public string LeftImageSource { get => (string)GetValue(LeftImageSourceProperty); set => SetValue(LeftImageSourceProperty, value); }
        public string TitleLabelText { get => (string)GetValue(TitleLabelTextProperty); set => SetValue(TitleLabelTextProperty, value); }
        public string HorseLabelText { get => (string)GetValue(HorseLabelTextProperty); set => SetValue(HorseLabelTextProperty, value); }
        public bool NameEntryIsEnabled { get => (bool)GetValue(NameEntryIsEnabledProperty); set => SetValue(NameEntryIsEnabledProperty, value); }
        public string NameEntryText { get => (string)GetValue(NameEntryTextProperty); set => SetValue(NameEntryTextProperty, value); }
        public ICommand NameEntryTappedCommand { get => (ICommand)GetValue(NameEntryTappedCommandProperty); set => SetValue(NameEntryTappedCommandProperty, value); }
        public Color NameEntryPlaceholderColor { get => (Color)GetValue(NameEntryPlaceholderColorProperty); set => SetValue(NameEntryPlaceholderColorProperty, value); }
        public bool ContactNumberEntryIsEnabled { get => (bool)GetValue(ContactNumberEntryIsEnabledProperty); set => SetValue(ContactNumberEntryIsEnabledProperty, value); }
        public string ContactNumberEntryText { get => (string)GetValue(ContactNumberEntryTextProperty); set => SetValue(ContactNumberEntryTextProperty, value); }
        public Color ContactNumberEntryPlaceholderColor { get => (Color)GetValue(ContactNumberEntryPlaceholderColorProperty); set => SetValue(ContactNumberEntryPlaceholderColorProperty, value); }
        /// <summary>
        /// Each read returns the result of the t() extension on the key. There is no change
        /// notification, so a bound element keeps the value read when its binding was applied.
        /// </summary>
        public string NameEntryPlaceholder => "enter_name".t();
        public string ContactNumberEntryPlaceholder => "contact_number".t();
        public Color HorseAppValidate => CustomColors.HorseAppValidate;

        #endregion

        #region Private Backing Fields
        /// <summary>
        /// These start as false, true and true, so before any horse text arrives the row is in the
        /// same state the blank case produces: label hidden, entries shown.
        /// </summary>
        bool _horseLabelIsVisible;
        bool _nameEntryIsVisible = true;
        bool _contactNumberEntryIsVisible = true;
        #endregion Private Backing Fields

        #region Public Properties
        public bool HorseLabelIsVisible
        {
            get => _horseLabelIsVisible;
            set
            {
                _horseLabelIsVisible = value;
                // Raising PropertyChanged with the caller's name is what makes XAML bound to this
                // flag update. Setting the field alone would leave the screen stale.
                OnPropertyChanged();
            }
        }
         
        public bool NameEntryIsVisible
        {
            get => _nameEntryIsVisible;
            set
            {
                _nameEntryIsVisible = value;
                OnPropertyChanged();
            }
        }

        public bool ContactNumberEntryIsVisible
        {
            get => _contactNumberEntryIsVisible;
            set
            {
                _contactNumberEntryIsVisible = value;
                OnPropertyChanged();
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// InitializeComponent loads the XAML and creates its named elements, such as
        /// ContactNumberEntry, which NameEntryCompleted needs later.
        /// </summary>
        public SelfCertificationFormItemView()
        {
            InitializeComponent();
        }
        #endregion

        #region  Event Handler
         
        /// <summary>
        /// The method is static because BindableProperty.Create takes a static delegate. The
        /// affected row arrives as bindable. For example, "" or "   " hides the label and shows
        /// both entries, while "X1" shows the label and hides both entries.
        /// </summary>
        static void HorseLabelTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The type check keeps the callback from acting if it is ever invoked with some other
            // bindable object.
            if (bindable is SelfCertificationFormItemView selfCertificationFormItemView)
            {
                // A null newValue is treated as blank, so clearing HorseLabelText to null brings
                // the entries back.
                if ((newValue ?? string.Empty) is string stringNewValue)
                {
                    // Text made only of whitespace counts as blank, so it never shows an
                    // empty-looking horse label in place of the entries.
                    if (string.IsNullOrWhiteSpace(stringNewValue))
                    {
                        selfCertificationFormItemView.HorseLabelIsVisible = false;
                        selfCertificationFormItemView.NameEntryIsVisible = true;
                        selfCertificationFormItemView.ContactNumberEntryIsVisible = true;
                    }
                    else
                    {
                        // The label flag is always set opposite to the two entry flags, so the row
                        // never shows the label and the entries together.
                        selfCertificationFormItemView.HorseLabelIsVisible = true;
                        selfCertificationFormItemView.NameEntryIsVisible = false;
                        selfCertificationFormItemView.ContactNumberEntryIsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// This handler has the signature of an Entry Completed handler. Moving focus here means
        /// confirming the name field continues straight to the contact-number field.
        /// </summary>
        private void NameEntryCompleted(object sender, EventArgs e)
        {
            ContactNumberEntry.Focus();
        }
        #endregion
    }
}
