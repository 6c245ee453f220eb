/*
 * A Xamarin.Forms page that loads its compiled XAML, then binds it to a view model built from the
 * given horse and optional action.
 */
#region References

using System;
using DalviZo;
using DorlaDex.Pages.Base;
using DorlaDex.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion

namespace DorlaDex.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyHorsesPersonsAssociatedAddPage : BasePage
    {
        #region Constructors

        public MyHorsesPersonsAssociatedAddPage(Horse horse, Action postAssociationOverrideAction = null)
        {
            InitializeComponent();

            // The optional action defaults to null and is passed unchanged to the view model.
            BindingContext = new MyHorsesPersonsAssociatedAddVM(horse, postAssociationOverrideAction);
        }
        #endregion
    }
}
