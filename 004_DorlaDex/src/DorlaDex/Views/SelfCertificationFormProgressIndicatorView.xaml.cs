using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    /// <summary>
    /// One dot per step of the self-certification form; the dots up to Step are filled.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfCertificationFormProgressIndicatorView : Base.BaseContentView
    {
        /// <summary>
        /// Step 1 is the contact page, steps 2 to 5 the four confirmation texts.
        /// </summary>
        const int NumberOfSteps = 5;

        public static readonly BindableProperty StepProperty = BindableProperty.Create(nameof(Step), typeof(int), typeof(SelfCertificationFormProgressIndicatorView), 0, BindingMode.OneWay, null, StepChanged);

        public int Step { get => (int)GetValue(StepProperty); set => SetValue(StepProperty, value); }

        public SelfCertificationFormProgressIndicatorView()
        {
            InitializeComponent();

            for (int i = 0; i < NumberOfSteps; i++)
            {
                ItemsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                ItemsGrid.Children.Add(new SelfCertificationFormProgressIndicatorItemView(), i, 0);
            }
        }

        static void StepChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (SelfCertificationFormProgressIndicatorView)bindable;

            for (int i = 0; i < view.ItemsGrid.Children.Count; i++)
            {
                ((SelfCertificationFormProgressIndicatorItemView)view.ItemsGrid.Children[i]).IsFilled = i < view.Step;
            }
        }
    }
}
