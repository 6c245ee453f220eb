using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class HorseAppFormsButton : global::DorlaDex.Views.Base.BaseContentView {

        public static readonly BindableProperty BluetoothStatusVMProperty = BindableProperty.Create(nameof(BluetoothStatusVM), typeof(DorlaDex.ViewModels.BluetoothStatusVM), typeof(HorseAppFormsButton), (BindingBase)null, BindingMode.TwoWay, (BindableProperty.ValidateValueDelegate)null, (BindableProperty.BindingPropertyChangedDelegate)((bindable, oldValue, newValue) => ((HorseAppFormsButton)bindable).OnPropertyChanged("ShowBluetoothStatus")), (BindableProperty.BindingPropertyChangingDelegate)null, (BindableProperty.CoerceValueDelegate)null, (BindableProperty.CreateDefaultValueDelegate)null);
        
        public DorlaDex.ViewModels.BluetoothStatusVM BluetoothStatusVM {
            get {
                return (DorlaDex.ViewModels.BluetoothStatusVM)GetValue(BluetoothStatusVMProperty);
            }
            set {
                SetValue(BluetoothStatusVMProperty, value);
                OnPropertyChanged("ShowBluetoothStatus");
            }
        }
        
        public static readonly BindableProperty LabelFontSizeProperty = BindableProperty.Create(nameof(LabelFontSize), typeof(double), typeof(HorseAppFormsButton), 14.0, BindingMode.OneWay, (BindableProperty.ValidateValueDelegate)null, (BindableProperty.BindingPropertyChangedDelegate)null, (BindableProperty.BindingPropertyChangingDelegate)null, (BindableProperty.CoerceValueDelegate)null, (BindableProperty.CreateDefaultValueDelegate)null);
        
        public double LabelFontSize {
            get {
                return (double)GetValue(LabelFontSizeProperty);
            }
            set {
                SetValue(LabelFontSizeProperty, value);
            }
        }
        
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(global::System.Windows.Input.ICommand), typeof(HorseAppFormsButton), (object)null, BindingMode.OneWay, (BindableProperty.ValidateValueDelegate)null, (BindableProperty.BindingPropertyChangedDelegate)null, (BindableProperty.BindingPropertyChangingDelegate)null, (BindableProperty.CoerceValueDelegate)null, (BindableProperty.CreateDefaultValueDelegate)null);
        
        public global::System.Windows.Input.ICommand Command {
            get {
                return (global::System.Windows.Input.ICommand)GetValue(CommandProperty);
            }
            set {
                SetValue(CommandProperty, value);
                OnPropertyChanged("Command");
            }
        }
        
        public string Title {
            get {
                return TitleLabel.Text;
            }
            set {
                TitleLabel.Text = value;
            }
        }
        
        public Xamarin.Forms.Color TitleColor {
            get {
                return TitleLabel.TextColor;
            }
            set {
                TitleLabel.TextColor = value;
            }
        }
        
        public Xamarin.Forms.FontAttributes TitleFontAttributes {
            get {
                return TitleLabel.FontAttributes;
            }
            set {
                TitleLabel.FontAttributes = value;
            }
        }
        
        public string RightImageResource {
            set {
                if (string.IsNullOrWhiteSpace(value)) {
                    RightImage.Source = null;
                    RightImage.IsVisible = false;
                    return;
                }
                RightImage.Source = value;
                RightImage.IsVisible = true;
            }
        }
        
        public Xamarin.Forms.Color BackgroundColor {
            get {
                return ContentFrame.BackgroundColor;
            }
            set {
                ContentFrame.BackgroundColor = value;
            }
        }
        
        public bool ShowBluetoothStatus {
            get {
                return BluetoothStatusVM != null;
            }
        }

        public HorseAppFormsButton() {
            InitializeComponent();
            RightImage.IsVisible = false;
            BackgroundColor = CustomColors.HorseAppSkyBlue;
        }
    }
}
