/*
 * Makes a tappable row that either hands the tap to a command or opens and closes an inline panel.
 * OnButtonTapped decides which: a set ExpanderCommand takes the tap, and the row flips
 * ExpanderState only when there is no command. StateChanged is hooked to ExpanderState and to both
 * icon properties. Whenever any of them changes, from a tap or from a binding, it redraws the
 * panel's visibility, the chevron's angle and the icon.
 */
using System;
using System.Windows.Input;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    /// <summary>
    /// A menu row: icon, title, optional subtitle and chevron. A tap runs ExpanderCommand when one is
    /// set; otherwise it opens or closes the content built from ExpanderContentTemplate. The content
    /// keeps the row's BindingContext, so it binds to the page's view model.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseAppInlineButtonWithExpander : Base.BaseContentView
    {
        #region Bindable Properties
        /// <summary>
        /// Changing either icon property runs StateChanged again, so a new icon shows at once in
        /// the current open or closed state.
        /// </summary>
        public static readonly BindableProperty LeftIconSourceProperty = BindableProperty.Create(nameof(LeftIconSource), typeof(string), typeof(HorseAppInlineButtonWithExpander), null, BindingMode.OneWay, null, StateChanged);
        /// <summary>
        /// Shown instead of LeftIconSource while the content is open.
        /// </summary>
        public static readonly BindableProperty LeftIconSelectedSourceProperty = BindableProperty.Create(nameof(LeftIconSelectedSource), typeof(string), typeof(HorseAppInlineButtonWithExpander), null, BindingMode.OneWay, null, StateChanged);
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(HorseAppInlineButtonWithExpander), null, BindingMode.OneWay);
        public static readonly BindableProperty SubtitleTextProperty = BindableProperty.Create(nameof(SubtitleText), typeof(string), typeof(HorseAppInlineButtonWithExpander), null, BindingMode.OneWay);
        public static readonly BindableProperty IsSubtitleVisibleProperty = BindableProperty.Create(nameof(IsSubtitleVisible), typeof(bool), typeof(HorseAppInlineButtonWithExpander), false, BindingMode.OneWay);
        /// <summary>
        /// The chevron and the divider default to shown, the title font size to 17 and the icon
        /// size to 45.
        /// </summary>
        public static readonly BindableProperty ChevronIsVisibleProperty = BindableProperty.Create(nameof(ChevronIsVisible), typeof(bool), typeof(HorseAppInlineButtonWithExpander), true, BindingMode.OneWay);
        public static readonly BindableProperty DividerIsVisibleProperty = BindableProperty.Create(nameof(DividerIsVisible), typeof(bool), typeof(HorseAppInlineButtonWithExpander), true, BindingMode.OneWay);
        public static readonly BindableProperty TitleFontSizeProperty = BindableProperty.Create(nameof(TitleFontSize), typeof(double), typeof(HorseAppInlineButtonWithExpander), 17d, BindingMode.OneWay);
        public static readonly BindableProperty LeftIconSizeProperty = BindableProperty.Create(nameof(LeftIconSize), typeof(double), typeof(HorseAppInlineButtonWithExpander), 45d, BindingMode.OneWay);
        /// <summary>
        /// When set, this takes every tap, and the row never toggles the content template.
        /// </summary>
        public static readonly BindableProperty ExpanderCommandProperty = BindableProperty.Create(nameof(ExpanderCommand), typeof(ICommand), typeof(HorseAppInlineButtonWithExpander), null, BindingMode.OneWay);
        /// <summary>
        /// Two-way, so the page learns when the user opens or closes the content.
        /// </summary>
        public static readonly BindableProperty ExpanderStateProperty = BindableProperty.Create(nameof(ExpanderState), typeof(ExpandState), typeof(HorseAppInlineButtonWithExpander), ExpandState.Collapsed, BindingMode.TwoWay, null, StateChanged);
        /// <summary>
        /// The template's root must be a View, because StateChanged casts what it creates. With
        /// neither a template nor a command, a tap does nothing.
        /// </summary>
        public static readonly BindableProperty ExpanderContentTemplateProperty = BindableProperty.Create(nameof(ExpanderContentTemplate), typeof(DataTemplate), typeof(HorseAppInlineButtonWithExpander), null, BindingMode.OneWay);
        #endregion

        #region Properties
        public string LeftIconSource { get => (string)GetValue(LeftIconSourceProperty); set => SetValue(LeftIconSourceProperty, value); }
        public string LeftIconSelectedSource { get => (string)GetValue(LeftIconSelectedSourceProperty); set => SetValue(LeftIconSelectedSourceProperty, value); }
        public string TitleText { get => (string)GetValue(TitleTextProperty); set => SetValue(TitleTextProperty, value); }
        public string SubtitleText { get => (string)GetValue(SubtitleTextProperty); set => SetValue(SubtitleTextProperty, value); }
        public bool IsSubtitleVisible { get => (bool)GetValue(IsSubtitleVisibleProperty); set => SetValue(IsSubtitleVisibleProperty, value); }
        public bool ChevronIsVisible { get => (bool)GetValue(ChevronIsVisibleProperty); set => SetValue(ChevronIsVisibleProperty, value); }
        public bool DividerIsVisible { get => (bool)GetValue(DividerIsVisibleProperty); set => SetValue(DividerIsVisibleProperty, value); }
        public double TitleFontSize { get => (double)GetValue(TitleFontSizeProperty); set => SetValue(TitleFontSizeProperty, value); }
        public double LeftIconSize { get => (double)GetValue(LeftIconSizeProperty); set => SetValue(LeftIconSizeProperty, value); }
        public ICommand ExpanderCommand { get => (ICommand)GetValue(ExpanderCommandProperty); set => SetValue(ExpanderCommandProperty, value); }
        public ExpandState ExpanderState { get => (ExpandState)GetValue(ExpanderStateProperty); set => SetValue(ExpanderStateProperty, value); }
        public DataTemplate ExpanderContentTemplate { get => (DataTemplate)GetValue(ExpanderContentTemplateProperty); set => SetValue(ExpanderContentTemplateProperty, value); }
        #endregion

        public HorseAppInlineButtonWithExpander()
        {
            InitializeComponent();
        }

        void OnButtonTapped(object sender, EventArgs e)
        {
            // Only the null check picks the branch. A command whose CanExecute returns false makes
            // the tap do nothing; it does not toggle the content.
            if (ExpanderCommand != null)
            {
                if (ExpanderCommand.CanExecute(null))
                {
                    // The command receives null as its parameter.
                    ExpanderCommand.Execute(null);
                }
            }
            else if (ExpanderContentTemplate != null)
            {
                // Setting the property fires StateChanged, which shows or hides the content. The
                // two-way binding writes the new state back to the page.
                ExpanderState = ExpanderState == ExpandState.Expanded ? ExpandState.Collapsed : ExpandState.Expanded;
            }
        }

        /// <summary>
        /// The content is built from the template the first time it opens and kept afterwards.
        /// </summary>
        static void StateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Reads the current values from the view rather than oldValue and newValue, because
            // this one callback serves three different properties.
            var view = (HorseAppInlineButtonWithExpander)bindable;
            var isExpanded = view.ExpanderState == ExpandState.Expanded;

            // Content is built only when the panel opens with no content yet. A later change of
            // template does not replace content that is already built.
            if (isExpanded && view.ExpanderContent.Content == null && view.ExpanderContentTemplate != null)
            {
                view.ExpanderContent.Content = (View)view.ExpanderContentTemplate.CreateContent();
            }

            // Collapsing only hides the content, so its controls keep their state between
            // openings.
            view.ExpanderContent.IsVisible = isExpanded;
            // A quarter turn while open, none while closed.
            view.Chevron.Rotation = isExpanded ? 90 : 0;
            // Falls back to LeftIconSource when no selected icon is set, so a row with one icon
            // keeps it while open.
            view.LeftIcon.Source = isExpanded && view.LeftIconSelectedSource != null ? view.LeftIconSelectedSource : view.LeftIconSource;
        }
    }
}
