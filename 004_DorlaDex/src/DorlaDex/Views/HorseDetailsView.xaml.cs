/*
 * Code-behind for a compiled-XAML view that loads its markup and takes on the binding context of
 * whatever bindable object raises the change event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseDetailsView : Base.BaseContentView
    {
        public HorseDetailsView()
        {
            InitializeComponent();
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            base.OnBindingContextChanged();
            // The cast throws InvalidCastException if the sender is not a BindableObject.
            this.BindingContext = ((BindableObject)sender).BindingContext;
        }
    }
}
