/*
 * Backs the popup shown after a self-certification is submitted: it shows the show and the horse,
 * as its name and RendarioId joined by " - ", and its close command runs ClosePopupFunction.
 */
using System;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.Pages;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class SelfCertificationFormSuccessPopupPageVM : BaseViewModel
    {
        #region Public Properties

        public string SuccessMessage => StringExtensions.t("successfully_submitted_for");
        public string OKLabel => StringExtensions.t("ok");
        public string HorseLabelText => StringExtensions.t("horse");

        public ShowViewModel ShowVM { get; set; }
        public string HorseName { get; set; }
        
        /// <summary>
        /// A new AsyncCommand is built on every read of this property.
        /// </summary>
        public IAsyncCommand CloseCommand => new AsyncCommand(Close);

        #endregion

        public SelfCertificationFormSuccessPopupPageVM(Show show, Horse horse)
        {
            ShowVM = new ShowViewModel(show);
            HorseName = horse.Name + " - " + horse.RendarioId;
            NavBarMyHorseIndicatorIsVisible = horse.IsAssociated;
        }
        
        async Task Close()
        {
            await ClosePopupFunction.Invoke();
        }
    }
}
