/*
 * A view model for choosing a show for a veterinary examination. It loads the current shows
 * through _temperatureCheckService with the "vetExamShowsPage" argument. Selecting a show calls
 * CheckShowLocation with a continuation that pushes VetExamDetailsPage for that show.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.Pages;

namespace DorlaDex.ViewModels
{
    public class ShowsPageForVetExamVM : ShowsPageVM
    {
        public ShowsPageForVetExamVM()
        {
            PageTitle = "veterinary_examination".t();

            ShowSelectionLabel = "show_selection".t();
            OnShowSelected = async showVM =>
            {
                await CheckShowLocation(showVM, () => GoToVetExamDetailsPage(showVM));
            };
        }

        public override Task<TaskResult<List<Show>>> GetShows() =>
            _temperatureCheckService.GetCurrentShows("vetExamShowsPage");

        void GoToVetExamDetailsPage(ShowViewModel show) => _nativeNavigationService.PushPage(new VetExamDetailsPage(show), "veterinary_examination".t());
    }
}
