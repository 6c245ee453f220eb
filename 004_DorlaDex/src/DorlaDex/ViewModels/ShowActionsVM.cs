/*
 * Offers the show-related actions a user may take, each visible only when the user holds the
 * matching authorization. Both commands push a ShowsPage. They differ in the view model, which
 * decides which shows are listed and what selecting one does.
 */
using System.Windows.Input;
using DalviZo;
using DorlaDex.Pages;
using ObdeTix.Extensions;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class ShowActionsVM: BaseViewModel
    {
        public string ExaminationOnArrivalTitle => "examination_on_arrival".t();
        public string ExaminationOnArrivalSubtitle => "veterinarian_examination".t();
        public string TemperatureCheckTitle => "temperature_check".t();
        public string TemperatureCheckSubtitle => "show_checks".t();
        
        public bool IsExaminationOnArrivalVisible => UserService.HasAuthorization(UserAuthorization.CanExaminateHorses);
        public bool IsTemperatureCheckVisible => UserService.HasAuthorization(UserAuthorization.CanCheckTemperature);
        
        /// <summary>
        /// The title uses a different key from ExaminationOnArrivalTitle, and no subtitle is
        /// passed, unlike the temperature check.
        /// </summary>
        public ICommand ExaminationOnArrivalCommand => new Command(() =>
        {
            var showsPage = new ShowsPage(new ShowsPageForVetExamVM());
            _nativeNavigationService.PushPage(showsPage, "veterinary_examination".t());
        });

        public ICommand TemperatureCheckCommand => new Command(() =>
        {
            _nativeNavigationService.PushPage(new ShowsPage(new ShowsPageForTemperatureCheckVM()), TemperatureCheckTitle, "select_show".t());
        });
    }
}
