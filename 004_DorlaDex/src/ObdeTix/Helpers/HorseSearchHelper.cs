/*
 * Decides when typed search text starts a horse search by name or FEI ID, and reports the start,
 * the results and any failure to a delegate. Text shaped like a complete ID searches at once. A
 * partial ID does not search. Free text, and three-letter IDs with four digits, wait for a
 * 2-second timer, and each new keystroke cancels the pending timer.
 */
using System.Text.RegularExpressions;
using System.Timers;
using DalviZo;

namespace ObdeTix.Helpers
{
    public class HorseSearchHelper
    {
        /// <summary>
        /// Trimmed text shorter than this is ignored.
        /// </summary>
        public const int MinSearchTextLength = 3;

        readonly HorseService horseService;
        readonly IHorseSearchHelperDelegate horseSearchHelperDelegate;

        Timer timer;

        public HorseSearchHelper(HorseService horseService, IHorseSearchHelperDelegate horseSearchHelperDelegate)
        {
            this.horseService = horseService;
            this.horseSearchHelperDelegate = horseSearchHelperDelegate;
        }

        public void OnSearchTextChanged(string searchText)
        {
            searchText = searchText?.Trim();

            // Cancels any pending delayed search, so clearing or shortening the text cannot fire a
            // stale query.
            StopTimer();

            if (string.IsNullOrEmpty(searchText) || searchText.Length < MinSearchTextLength)
                return;
            
            // Matches ID-like input. "123AB45" searches at once. "ABC12345" searches at once.
            // "ABC1234" (7 characters) waits 2 seconds, since a fifth digit may follow. Partial
            // IDs such as "123A" or "ABC" match here but neither inner pattern, so they do
            // nothing.
            if (Regex.Match(searchText, @"^((\d{3}[a-zA-Z]{0,2}\d{0,2})|([a-zA-Z]{3}\d{0,5}))$").Success)
            {
                if (Regex.Match(searchText, @"^\d{3}[a-zA-Z]{2}\d{2}$").Success)
                {
                    SearchHorse(searchText, false);
                }
                else if (Regex.Match(searchText, @"^[a-zA-Z]{3}\d{4,5}$").Success)
                {
                    SearchHorse(searchText, searchText.Length == 7);
                }
            }
            else
            {
                // Text that is not ID-like, such as "Flash", is treated as a name and waits for
                // the timer.
                SearchHorse(searchText, true);
            }
        }

        void SearchHorse(string searchText, bool waitForTimer = false)
        {
            StopTimer();
            if (waitForTimer)
            {
                timer = new Timer
                {
                    Interval = 2000
                };
                // Elapsed runs on a thread-pool thread, so OnSearchWillBegin and the search call
                // start there. The recursive call uses the default false and searches at once.
                timer.Elapsed += (s, e) =>
                {
                    StopTimer();
                    SearchHorse(searchText);
                };
                timer.Enabled = true;
            }
            else
            {
                horseSearchHelperDelegate?.OnSearchWillBegin();

                horseService.SearchHorsesByHorseNameOrFEIID(searchText, horses =>
                {
                    horseSearchHelperDelegate?.OnSearchFinished(horses);
                }, errorDetails =>
                {
                    horseSearchHelperDelegate?.OnSearchFailed(errorDetails);
                });
            }
        }

        void StopTimer()
        {
            timer?.Stop();
            timer?.Dispose();
            timer = null;
        }
    }
}
