#pragma warning disable
namespace DorlaDex.Views {
    
    
    [Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class SelfCertificationFormProgressIndicatorItemView : DorlaDex.Views.Base.BaseContentView {
        public static readonly Xamarin.Forms.BindableProperty IsFilledProperty = Xamarin.Forms.BindableProperty.Create("IsFilled", typeof(bool), typeof(SelfCertificationFormProgressIndicatorItemView), null);

        public bool IsFilled {
            get {
                return ((bool)(base.GetValue(SelfCertificationFormProgressIndicatorItemView.IsFilledProperty)));
            }
            set {
                base.SetValue(SelfCertificationFormProgressIndicatorItemView.IsFilledProperty, value);
            }
        }

        public SelfCertificationFormProgressIndicatorItemView() {
            this.InitializeComponent();
        }
    }
}
