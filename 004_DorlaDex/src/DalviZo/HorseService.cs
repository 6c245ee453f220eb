/*
 * Builds the horse features on top of IHorseRepository. Most methods pass straight through,
 * GetHorseDetails sorts scans before handing the horse on, and GetHorseDocumentsAsync turns a
 * callback pair into a Task. It also keeps a per-user list of recently consulted horses in
 * SecureStorage as one JSON object whose property names are timestamps and whose values hold eight
 * horse fields. HorseConsultation feeds that list in the background by fetching a
 * timestamp-to-horse map and saving it whole. Reading parses, sorts newest first and trims to 20,
 * and an exception reaching either outer catch wipes the stored entry.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net;
using DalviZo.Enums;

namespace DalviZo
{
    public class HorseService
    {
        /// <summary>
        /// Search, details, documents and transportation calls go through this repository;
        /// HorseConsultation calls API directly instead.
        /// </summary>
        private readonly IHorseRepository _horseRepository;

        /// <summary>
        /// The bound is applied only when reading: GetRecentHorses keeps the 20 newest entries,
        /// while SaveRecentHorses stores whatever map it is given.
        /// </summary>
        private const int _maxRecentHorses = 20;
        /// <summary>
        /// JSON property names shared by the recent-horses reader and writer; after a rename,
        /// entries saved earlier read back without that field, or are dropped when it is horseUid.
        /// </summary>
        private const string _keyName = "name";
        private const string _keyRendarioId = "rendarioId";
        private const string _keyHorseUid = "horseUid";
        private const string _keyStudBookC = "studBookC";
        private const string _keyRendarioIdTdc = "rendarioIdTDC";
        private const string _keySexC = "sexC";
        private const string _keyChipId = "chipID";
        private const string _keyDateBirthTicks = "dateBirthTicks";
        /// <summary>
        /// The format keeps the ticks, so two consultations within the same second keep their own
        /// keys and their order.
        /// </summary>
        private const string _dateFormat = "yyyy-MM-dd'T'HH:mm:ss.fffffff";
        /// <summary>
        /// Invariant culture makes the timestamp keys format and parse the same way whatever the
        /// device locale is.
        /// </summary>
        private readonly CultureInfo _cultureInfo = CultureInfo.InvariantCulture;

        // Recent horses are used by vet to speed up the access to recently scanned horses
        
        // Storage key names
        // Contains the rendarioId
        private const string _recentHorsesKey = "HorseappRecentHorsesKey_{0}";

        public HorseService(IHorseRepository horseRepository)
        {
            _horseRepository = horseRepository;
        }

        #region HorseConsultation
        public void HorseConsultation(Horse horse)
        {
            // The caller returns at once and gets neither result nor error; the save runs after
            // the API call because it stores the map that call returns, replacing the stored list.
            Task.Run(async () =>
            {
                Dictionary<DateTime, Horse> recentHorses = await API.HorseConsultation(horse);
                await SaveRecentHorses(recentHorses);
            });
        }


        public void SearchHorseWithChipID(string chipID, double gpsLat, double gpsLng, string gpsLocationCountry, string gpsLocationCity, string deviceId, int? horseUid, int? showUid, UnableToScanEnum? unableToScanReason, LocationMethodEnum? locationMethod, Action<Horse> onSuccess, Action<HttpStatusCode> onFailed, Scan.MovementTypeEnum? movementType = null)
        {
            _horseRepository.SearchHorseWithChipID(chipID, gpsLat, gpsLng, gpsLocationCountry, gpsLocationCity, deviceId, horseUid, showUid, unableToScanReason, locationMethod, onSuccess, onFailed, movementType);
        }
        #endregion

        #region SearchHorses

        public void SearchHorsesByHorseNameOrFEIID(string searchText, Action<System.Collections.Generic.List<Horse>> onSuccess, Action<string> onFailed)
        {
            _horseRepository.SearchHorsesByHorseNameOrFEIID(searchText, onSuccess, onFailed);
        }
        #endregion

        #region HorseDetails
        
        public void GetHorseDetails(int horseUID, Action<Horse> onSuccess, Action onFailed)
        {
            // The success callback is wrapped so the horse's scans are sorted with ScanComparer
            // before the caller sees it; onFailed is passed through untouched.
            _horseRepository.GetHorseDetails(horseUID, horse =>
            {
                // A null Scans list skips the sort; otherwise the list is reordered in place on
                // the same horse object.
                horse.Scans?.Sort(new ScanComparer());
                onSuccess?.Invoke(horse);
            }, onFailed);
        }

        public Task<TaskResult<Horse>> GetHorseDetailsAsync(int horseUID)
        {
            return _horseRepository.GetHorseDetailsAsync(horseUID);
        }
        #endregion

        #region GetHorseDocuments

        public void GetHorseDocuments(Horse horse, Action<Horse> onSuccess, Action onFailed, bool updateDocuments = true, bool updateDocumentsParts = true, bool fromCache = false)
        {
            _horseRepository.GetHorseDocuments(horse, onSuccess, onFailed, updateDocuments, updateDocumentsParts, fromCache);
        }

        public Task<TaskResult<Horse>> GetHorseDocumentsAsync(Horse horse, bool updateDocuments = true, bool updateDocumentsParts = true, bool fromCache = false)
        {
            // Bridges the callback API to a task, which stays pending until one of the two
            // callbacks runs.
            var tsc = new TaskCompletionSource<TaskResult<Horse>>();
            GetHorseDocuments(horse, h =>
            {
                tsc.SetResult(new TaskResult<Horse> { Success = true, Result = h });
            }, () =>
            {
                // Failure completes the task with Success false and no Result rather than faulting
                // it, so awaiting callers must check Success.
                tsc.SetResult(new TaskResult<Horse> { Success = false});
            }, updateDocuments, updateDocumentsParts, fromCache);
            return tsc.Task;
        }
        #endregion

        #region Transportation
        public void CreateTransportation(Horse horse, Transportation transportation, Action onSuccess, Action onFailed)
        {
            _horseRepository.CreateTransportation(horse, transportation, onSuccess, onFailed);
        }

        public void CancelTransportation(Horse horse, Transportation transportation, Action onSuccess, Action onFailed)
        {
            _horseRepository.CancelTransportation(horse, transportation, onSuccess, onFailed);
        }

        public void CreateTransportationStep(Horse horse, Transportation transportation, TransportationStep step, Action onSuccess, Action onFailed)
        {
            _horseRepository.CreateTransportationStep(horse, transportation, step, onSuccess, onFailed);
        }

        #endregion

        #region Recent horses

        /// <summary>
        /// Read the recent horses of the current user from the secure storage
        /// </summary>
        /// <returns></returns>
        public async Task<Dictionary<DateTime, Horse>> GetRecentHorses()
        {
            try
            {
                // The storage key embeds the current user's RendarioId, so each user has a
                // separate list; a missing or blank value yields an empty map.
                string jData = await SecureStorage.GetAsync(string.Format(_recentHorsesKey, User.Instance.RendarioId));
                if (string.IsNullOrWhiteSpace(jData))
                    return new Dictionary<DateTime, Horse>();

                Dictionary<DateTime, Horse> recentHorses = new Dictionary<DateTime, Horse>();
                // Each property is one entry: its name is the timestamp and its value the horse
                // object; a value that is not a JSON object makes the cast throw and sends control
                // to the catch below.
                foreach (var kvp1 in JObject.Parse(jData))
                {
                    var recentHorse = GetHorseFromJObject((JObject)kvp1.Value);
                    // Horses that fail to convert come back null and are skipped; a key that does
                    // not match _dateFormat falls back to the current time.
                    if (recentHorse != null)
                        recentHorses.Add(GetHorseKeyAsDateTime(kvp1.Key) ?? DateTime.Now, recentHorse);
                }

                // Sorted newest first by ticks and cut to _maxRecentHorses: with 25 stored
                // entries, the 20 latest timestamps are returned.
                recentHorses = recentHorses.OrderByDescending(i => i.Key.Ticks)
                    .Take(_maxRecentHorses).ToDictionary(x => x.Key, x => x.Value);
                return recentHorses ?? new Dictionary<DateTime, Horse>();
            }
            catch (System.Exception)
            {
                System.Console.WriteLine("RENDARIO HorseApp: Exception occurs in GetRecentHorses clear recent horses list");
                // After any exception here the stored entry is removed, so the next read starts
                // from an empty list.
                ClearRecentHorses();
                return new Dictionary<DateTime, Horse>();
            }
        }

        public async Task SaveRecentHorses(Dictionary<DateTime, Horse> recentHorses)
        {
            try
            {
                // The whole map is written as one JSON object that replaces the previous stored
                // value; nothing is merged with older entries or trimmed here.
                JObject savedRecentHorses = new JObject();
                foreach (var kvp1 in recentHorses)
                {
                    string key = GetHorseKeyAsString(kvp1.Key);
                    JObject value = GetJObjectFromHorse(kvp1.Value);
                    // Entries whose key or horse could not be converted are left out instead of
                    // failing the whole save.
                    if (key != null && value != null)
                        savedRecentHorses.Add(key, value);
                }

                await SecureStorage.SetAsync(string.Format(_recentHorsesKey, User.Instance.RendarioId), savedRecentHorses.ToString());
            }
            catch (System.Exception)
            {
                System.Console.WriteLine("RENDARIO HorseApp: Exception occurs in SaveRecentHorses clear recent horses list");
                // A failed save removes the stored entry entirely, the same recovery that
                // GetRecentHorses uses.
                ClearRecentHorses();
            }
        }

        public bool ClearRecentHorses()
        {
            // Returns SecureStorage.Remove's result, false when nothing was stored under this
            // user's key; callers inside this class ignore it.
            return SecureStorage.Remove(string.Format(_recentHorsesKey, User.Instance.RendarioId));
        }

        /// <summary>
        /// Convert a string into dateTime
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private DateTime? GetHorseKeyAsDateTime(string key)
        {
            // Parses with the same format and culture that GetHorseKeyAsString writes with;
            // DateTimeStyles.None gives a DateTime of unspecified kind.
            if (DateTime.TryParseExact(key, _dateFormat, _cultureInfo, DateTimeStyles.None, out DateTime date))
                return date;
            return null;
        }

        /// <summary>
        /// Convert DataTime to a string
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        private string GetHorseKeyAsString(DateTime? key)
        {
            // A null key yields null, which makes SaveRecentHorses drop that entry.
            if (key == null)
                return null;
            // The format keeps the ticks, so a read-back key equals the saved one.
            return key?.ToString(_dateFormat, _cultureInfo);
        }

        /// <summary>
        /// Get Horse instance from JObject, very simple version containing only top properties
        /// </summary>
        /// <param name="horseJObj"></param>
        /// <returns></returns>
        private Horse GetHorseFromJObject(JObject horseJObj)
        {
            // Fields are copied one by one into a fresh Horse; any conversion error discards the
            // whole horse.
            Horse horse = new Horse();
            try
            {
                horse.Name = horseJObj.GetValue(_keyName)?.ToString();
                horse.RendarioId = horseJObj.GetValue(_keyRendarioId)?.ToString();
                // The int cast throws when horseUid is missing or cannot convert to an int, so
                // such entries end in the catch below.
                horse.HorseUid = (int)horseJObj.GetValue(_keyHorseUid);
                horse.StudbookCode = horseJObj.GetValue(_keyStudBookC)?.ToString();
                horse.RendarioIdTypeDisplayCode = horseJObj.GetValue(_keyRendarioIdTdc)?.ToString();
                horse.SexCode = horseJObj.GetValue(_keySexC)?.ToString();
                horse.MicrochipID = horseJObj.GetValue(_keyChipId)?.ToString();

                // The birth date is kept as a tick-count string; when Has does not report the key,
                // DateOfBirth keeps Horse's default.
                if (horseJObj.Has(_keyDateBirthTicks))
                    horse.DateOfBirth = new DateTime(Convert.ToInt64(horseJObj.GetValue(_keyDateBirthTicks).ToString()));
            }
            catch
            {
                // Returning null lets GetRecentHorses skip this entry and keep reading the others.
                return null; // Continue
            }
            return horse;
        }

        /// <summary>
        /// Get JObject instance from Horse, very simple version containing only top properties
        /// </summary>
        /// <param name="horse"></param>
        /// <returns></returns>
        private JObject GetJObjectFromHorse(Horse horse)
        {
            try
            {
                // Only these eight top-level fields are persisted, so nested data such as scans is
                // lost in the recent list; DateOfBirth goes in as a tick string that the reader
                // turns back with Convert.ToInt64.
                return new JObject(
                    new JProperty(_keyName, horse.Name),
                    new JProperty(_keyRendarioId, horse.RendarioId),
                    new JProperty(_keyHorseUid, horse.HorseUid),
                    new JProperty(_keyStudBookC, horse.StudbookCode),
                    new JProperty(_keyRendarioIdTdc, horse.RendarioIdTypeDisplayCode),
                    new JProperty(_keySexC, horse.SexCode),
                    new JProperty(_keyChipId, horse.MicrochipID),
                    new JProperty(_keyDateBirthTicks, horse.DateOfBirth.Ticks.ToString()));
            }
            catch
            {
                // A null horse or a conversion error yields null, which SaveRecentHorses skips.
                return null; // Continue
            }
        }
        #endregion
    }
}
