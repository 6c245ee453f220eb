/*
 * Code-behind for an inline picker that hands selection changes to its binding context's view
 * model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views.Reusable.CustomFormViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InlinePickerView : Views.Base.BaseContentView
	{
		public InlinePickerView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// A binding context that isn't an InlinePickerVM makes the cast null, so this call throws.
		/// </summary>
		void OnFilterPickerSelectedIndexChanged(object sender, EventArgs e)
		{
			(BindingContext as ViewModels.Reusable.CustomFormsVM.InlinePickerVM).OnFilterPickerSelectedIndexChanged();
		}
	}
}
