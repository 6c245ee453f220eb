/*
 * Supplies a Xamarin.Forms header view for the self-certification form, whose compiled XAML layout
 * is loaded in the constructor. Two bindable properties let a hosting page set a progress step and
 * whether the progress indicator is visible, with values flowing one-way from bindings into the
 * view. The title text is produced from a fixed key on every read.
 */
namespace DorlaDex.Views {
    using DorlaDex.Views.Base;
    using ObdeTix;
    using ObdeTix.Extensions;
    using DorlaDex.Views;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SelfCertificationFormTitleHeader : DorlaDex.Views.Base.BaseContentView {
        
        /// <summary>
        /// Registered with no default value and no change callback, so no code in this class runs
        /// when the step changes.
        /// </summary>
        public static readonly BindableProperty ProgressIndicatorStepProperty = BindableProperty.Create("ProgressIndicatorStep"
                    , typeof(int), typeof(SelfCertificationFormTitleHeader), null, defaultBindingMode: BindingMode.OneWay, propertyChanged:  null);
        
        /// <summary>
        /// Defaults to true, so the indicator counts as visible unless a binding or setter turns it
        /// off.
        /// </summary>
        public static readonly BindableProperty ProgressIndicatorIsVisibleProperty = BindableProperty.Create("ProgressIndicatorIsVisible"
                    , typeof(bool), typeof(SelfCertificationFormTitleHeader), true, defaultBindingMode: BindingMode.OneWay, propertyChanged:  null);
        
        public int ProgressIndicatorStep {
            get {
                return ((int)(base.GetValue(SelfCertificationFormTitleHeader.ProgressIndicatorStepProperty)));
            }
            set {
                base.SetValue(SelfCertificationFormTitleHeader.ProgressIndicatorStepProperty, value);
            }
        }
        
        public bool ProgressIndicatorIsVisible {
            get {
                return ((bool)(base.GetValue(SelfCertificationFormTitleHeader.ProgressIndicatorIsVisibleProperty)));
            }
            set {
                base.SetValue(SelfCertificationFormTitleHeader.ProgressIndicatorIsVisibleProperty, value);
            }
        }
        
        /// <summary>
        /// Getter-only and raises no change notification, so a binding reads it only when it is
        /// evaluated, and each read recomputes the text from the key.
        /// </summary>
        public string Title {
            get {
                return "self_certification_form_title".t();
            }
        }

        /// <summary>
        /// InitializeComponent builds the elements declared in the XAML, so they do not exist until
        /// it returns.
        /// </summary>
        public SelfCertificationFormTitleHeader() {
            this.InitializeComponent();
        }
    }
}
