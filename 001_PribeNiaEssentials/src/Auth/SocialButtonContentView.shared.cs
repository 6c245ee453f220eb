/*
 * Defines a reusable social sign-in button whose title, icon, colours, command and command
 * parameter are exposed as one-way bindable properties. When the view's binding context is a
 * BaseAuthModel, it copies that model's fields into these properties, so a page can set the
 * context instead of binding each property. The command is never taken from the model and must be
 * supplied separately.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace PribeNia.Essentials.Auth
{
    public partial class SocialButtonContentView : ContentView
    {
        public SocialButtonContentView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each property is registered as a BindableProperty so markup and bindings can set it;
        /// every one uses OneWay mode and has no default value.
        /// </summary>
        public static readonly BindableProperty TitleProperty 
            = BindableProperty.Create(nameof(Title), typeof(string), typeof(SocialButtonContentView), defaultBindingMode: BindingMode.OneWay);
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public static readonly BindableProperty SocialIconProperty 
            = BindableProperty.Create(nameof(SocialIcon), typeof(ImageSource), typeof(SocialButtonContentView), defaultBindingMode: BindingMode.OneWay);
        public ImageSource SocialIcon
        {
            get => (ImageSource)GetValue(SocialIconProperty);
            set => SetValue(SocialIconProperty, value);
        }

        public static readonly BindableProperty SocialCommandProperty 
            = BindableProperty.Create(nameof(SocialCommand), typeof(ICommand), typeof(SocialButtonContentView), defaultBindingMode: BindingMode.OneWay);
        public ICommand SocialCommand
        {
            get => (ICommand)GetValue(SocialCommandProperty);
            set => SetValue(SocialCommandProperty, value);
        }

        /// <summary>
        /// Holds the whole BaseAuthModel; it is set from the binding context so the command
        /// parameter can identify which provider was tapped.
        /// </summary>
        public static readonly BindableProperty ParameterProperty
            = BindableProperty.Create(nameof(Parameter), typeof(BaseAuthModel), typeof(SocialButtonContentView), defaultBindingMode: BindingMode.OneWay);
        public BaseAuthModel Parameter
        {
            get => (BaseAuthModel)GetValue(ParameterProperty);
            set => SetValue(ParameterProperty, value);
        }

        /// <summary>
        /// Foreground and Background are plain strings here, not colours, so any conversion happens
        /// wherever they are consumed.
        /// </summary>
        public static readonly BindableProperty ForegroundProperty
            = BindableProperty.Create(nameof(Foreground), typeof(string), typeof(SocialButtonContentView), defaultBindingMode: BindingMode.OneWay);
        public string Foreground
        {
            get => (string)GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        public static readonly BindableProperty BackgroundProperty
            = BindableProperty.Create(nameof(Background), typeof(string), typeof(SocialButtonContentView), defaultBindingMode: BindingMode.OneWay);
        public string Background
        {
            get => (string)GetValue(BackgroundProperty);
            set => SetValue(BackgroundProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // If the new context is null or another type, nothing is cleared and the properties
            // keep their earlier values.
            if (BindingContext is BaseAuthModel auth)
            {
                Title = auth.Name;
                SocialIcon = auth.Icon;
                Parameter = auth;
                Foreground = auth.Foreground;
                Background = auth.Background;
            }
        }
    }
}
