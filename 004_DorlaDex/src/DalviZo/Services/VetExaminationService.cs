/*
 * Gives callers one place to reach the API for horses, shows, scans and PCR tests, and keeps the
 * last selected show per user in SecureStorage. Most methods pass their arguments straight to
 * API.Instance and return what it returns, either through onSuccess and onError callbacks or as a
 * task. GetShows instead turns the callback call into a task. GetShowDetailsText builds a two-line
 * summary of a show's scan counts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObdeTix;
using ObdeTix.Extensions;
using DalviZo.Enums;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace DalviZo.Services
{
    public class VetExaminationService
    {
        private const string RecentSelectedShowKey = "ObdeTix_SelectedShow_{0}";

        public async Task GetHorseCard(int horseUid, Action<Horse> onSuccess, Action<API.APIError> onError)
        {
            await API.Instance.GetHorseCard(horseUid, onSuccess, onError);
        }
        public Task<TaskResult<Horse>> GetHorseCard(int horseUid)
        {
            return API.Instance.GetHorseCard(horseUid);
        }
        public Task<TaskResult<List<Show>>> GetShows()
        {
            // The task completes only when one of the two callbacks runs. Success sets Success and
            // fills Result; failure fills only Message, with the error's localized text.
            var tcs = new TaskCompletionSource<TaskResult<List<Show>>>();

            API.Instance.GetShows(shows => {
                tcs.SetResult(new TaskResult<List<Show>>() { Success = true, Result = shows });
            }, apiError => {
                tcs.SetResult(new TaskResult<List<Show>>() { Message = apiError.LocalizedMessage });
            });

            return tcs.Task;
        }

        public async Task GetScannedHorses(int showUid, Action<ScannedHorses> onSuccess, Action<API.APIError> onError)
        {
            await API.Instance.GetScannedHorses(showUid, onSuccess, onError);
        }

        public async Task GetCheckoutScannedHorses(int showUid, Action<ScannedHorses> onSuccess, Action<API.APIError> onError)
        {
            await API.Instance.GetCheckoutScannedHorses(showUid, onSuccess , onError);
        }
        public Task<TaskResult<Show>> GetShow(int showUid)
        {
            return API.Instance.GetShow(showUid);
        }
        public async Task GetCurrentPCRTest(int horseUid, Action<HorseDocument> onSuccess, Action<API.APIError> onError)
        {
            await API.Instance.GetCurrentPCRTest(horseUid, onSuccess, onError);
        }
        public async Task GetPCRTests(int horseUid, Action<List<HorseDocument>> onSuccess, Action<API.APIError> onError)
        {
            await API.Instance.GetPCRTests(horseUid, onSuccess, onError);
        }

        public Task<TaskResult> SendPCRTestDocument(Scan scan)
        {
            return API.Instance.PostScanPCRTestDocument(scan);
        }
        public Task<TaskResult> SendAutoPCRTestDocument(PCRTestDocumentsBody body)
        {
            return API.Instance.PostAutoPCRTestDocument(body);
        }
        public async Task<API.APIError> PostCheckInCheckOut(Horse horse, Show show, Scan.MovementTypeEnum movementType)
        {
            return await API.Instance.PostCheckInCheckOut(horse, show, movementType);
        }
        public async Task<API.APIError> PostUnableToScan(Horse horse, Show show, UnableToScanEnum unableToScan, LocationMethodEnum locationMethod, Scan.MovementTypeEnum movementType)
        {
            return await API.Instance.PostUnableToScan(horse, show, unableToScan, locationMethod, movementType);
        }
        /// <summary>
        /// Returns nothing itself. The caller's TaskCompletionSource is handed to the API call as
        /// it is, so any result comes through it.
        /// </summary>
        public void ScanUpdateMovementType(TaskCompletionSource<API.APIError> tcs, Horse horse, int? showUid, Scan.MovementTypeEnum movementType)
        {
            API.Instance.ScanUpdateMovementType(tcs, horse, showUid, movementType);
        }

        /// <summary>
        /// The key is per user, so each user keeps a separate last show. Example: RendarioId 123
        /// gives "ObdeTix_SelectedShow_123". Only the ShowUid is stored, as text.
        /// </summary>
        public async Task SaveRecentSelectedShow(Show show)
        {
            // Any exception, such as a SecureStorage failure, is written to the console and
            // dropped, so the caller cannot tell whether the show was saved.
            try
            {
                var key = String.Format(RecentSelectedShowKey, User.Instance.RendarioId);
                await SecureStorage.SetAsync(key, show.ShowUid.ToString());
            }
            catch (Exception)
            {
                Console.WriteLine("RENDARIO HorseApp: SaveRecentSelectedShowAsync error, can not serialize the Show to the SecureStorage");
            }
        }
        /// <summary>
        /// Reads back the text SaveRecentSelectedShow stored under the same per-user key, so the
        /// caller gets a ShowUid as a string to parse. The result is null when nothing was stored
        /// or the read throws.
        /// </summary>
        public async Task<string> RecoverSelectedShowUidAsync()
        {
            try
            {
                // The key must be built exactly as in SaveRecentSelectedShow, or a stored show
                // will not be found.
                var key = String.Format(RecentSelectedShowKey, User.Instance.RendarioId);
                return await SecureStorage.GetAsync(key);
            }
            catch (Exception)
            {
                Console.WriteLine("RENDARIO HorseApp: GetRecentSelectedShowAsync error, can not deserialize the Show from the SecureStorage");
                return null;
            }
        }

        /// <summary>
        /// Returns two lines joined by a newline, each the text t() returns for a key with one
        /// count placed into it by string.Format. When userService.ActAsOC is true, the lines are
        /// the user's checkout count and then the total. Otherwise the order flips: the total
        /// scanned count comes first and the user's own count second.
        /// </summary>
        public string GetShowDetailsText(Show show, UserService userService)
        {
            var showScanedText = "";

            if (userService.ActAsOC)
            {
                showScanedText = string.Format("horses_checkout_user".t(), show.OCCheckoutUserScannedHorses) + "\n" +
                    string.Format("horses_checkout_total".t(), show.OCCheckoutScannedHorses);
            }
            else
            {
                showScanedText = string.Format("horse_scanned_in_total".t(), show.TotalScannedHorses) + "\n" +
                    string.Format("horse_scanned_by_you".t(), show.TotalUserScannedHorses);
            }

            return showScanedText;
        }
    }
}
