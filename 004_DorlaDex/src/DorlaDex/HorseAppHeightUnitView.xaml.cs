/*
 * Stepper control for a single digit from 0 to 9, stored only in the label text; the plus and
 * minus buttons change it by one and fire OnValueChanged after each change.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseAppHeightUnitView
    {
        public int CurrentValue
        {
            // The label text is parsed on every read, so it must hold an integer; other text makes
            // int.Parse throw.
            get => (int.Parse(this.UnitLabel.Text));
            set => this.UnitLabel.Text = value.ToString();
        }
        public System.Action OnValueChanged;


        public HorseAppHeightUnitView()
        {
            InitializeComponent();
        }

        private void PlusButton_Clicked(object sender, EventArgs e)
        {
            // At the limit the click does nothing and no callback fires.
            if (CurrentValue == 9) return;
            CurrentValue += 1;
            OnValueChanged?.Invoke();
        }
        private void MinusButton_Clicked(object sender, EventArgs e)
        {
            if (CurrentValue == 0) return;
            CurrentValue -= 1;
            OnValueChanged?.Invoke();
        }
    }
}
