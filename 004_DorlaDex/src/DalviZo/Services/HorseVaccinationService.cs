using DalviZo.Enums;
using DorlaDex.ViewModels.Vaccinations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;


namespace DalviZo.Services
{

    /// <summary>
    /// Holds the vaccination currently being edited and its position in Vaccinations; stateful, so
    /// one instance follows one editing flow.
    /// </summary>
    public class HorseVaccinationService
    {
        public List<Vaccination> Vaccinations;

        public Vaccination CurrentVaccination;

        public VaccinationDocument CurrentVaccinationDocument;

        public Vaccine CurrentVaccine => CurrentVaccination?.Vaccine;

        public Horse CurrentHorse;

        public bool UserNeedsScanHorse()
        {
            // Historic records can be edited without a fresh microchip scan.
            if (CurrentVaccination.IsHistory == true) { return false; }
            return !this.IsHorseSessionValid();
        }

        /// <summary>
        /// Indicates if there is an ongoing session with the current horse in document process
        /// </summary>
        private bool IsHorseSessionValid()
        {
            bool isValid = false;

            // Horses with no microchip cannot be scanned, so they always count as a valid session.
            if (string.IsNullOrWhiteSpace(CurrentHorse?.MicrochipID))
            {
                return true;
            }

            if (ObdeTix.Helpers.BluetoothHelper.LastScan?.ScanDateTimeUTC != null)
            {
                // Scan times are UTC; subtracting from local time would skew the age by the device
                // offset.
                TimeSpan? sessionDuration = (DateTime.Now.ToUniversalTime() - ObdeTix.Helpers.BluetoothHelper.LastScan?.ScanDateTimeUTC);
                // Valid only if the last scan is younger than HorseSessionDuration and read this
                // horse's chip; a scan of another horse fails.
                isValid = (sessionDuration < Config.HorseSessionDuration) && ObdeTix.Helpers.BluetoothHelper.LastScan?.Microchip == CurrentHorse?.MicrochipID;
            }

            return isValid;
        }

        public void SetVaccination(Vaccination vaccination)
        {
            CurrentVaccination = vaccination;
            // Photos are numbered from 1 in document-part order, e.g. three parts get 1, 2, 3.
            int index = 1;

            CurrentVaccinationDocument = new VaccinationDocument
            {
                ExistingDocuments = vaccination.Document?.HorseDocumentParts?.Select(docPart => new VaccinationPhoto(docPart, index++)).ToList()
            };
        }

        public void PreviousVaccination()
        {
            var current = Vaccinations.IndexOf(CurrentVaccination);
            // Stays put at the first item; if CurrentVaccination is not in the list IndexOf gives
            // -1 and the indexer throws.
            if (current == 0) { return; }
            var previous = Vaccinations[current - 1];
            SetVaccination(previous);
        }

        public void NextVaccination()
        {
            var current = Vaccinations.IndexOf(CurrentVaccination);
            // Stays put at the last item; an unlisted current vaccination moves to index 0.
            if (current == Vaccinations.Count - 1) { return; }
            var next = Vaccinations[current + 1];
            SetVaccination(next);
        }

        // Keeping vaccine courses in memory cache is not enough because by using an in-memory cache, the cached data
        // would have to travel between views through xamarin navigation, which is impractical. 
        [Serializable]
        private class CachedData
        {
            /// <summary>
            /// UTC time of writing; entries older than the cache duration are refetched.
            /// </summary>
            public DateTime CachedAt;
            /// <summary>
            /// A cache written by another app version is ignored, so model changes never read old
            /// shapes.
            /// </summary>
            public string AppVersionWhenCached;
        }

        [Serializable]
        private class CachedVaccineCourses : CachedData
        {
            public List<VaccineCourse> VaccineCourses;
            public int? VaccineUid;
        }

        /// <summary>
        /// Data stored (ref. secure storage) for cached vaccine brands.
        /// If using plain in-memory cache, we wouldn't need caching info (time-to-live and version) and we could just use a generic type
        /// </summary>
        [Serializable]
        private class CachedVaccineBrands : CachedData
        {
            public List<VaccineBrand> VaccineBrands;
            public int? VaccineUid;
        }

        private static readonly string VaccineCoursesSecureStorageKey = "CachedVaccineCourses";
        private static readonly string VaccineBrandsSecureStorageKey = "CachedVaccineBrands";

        /// <summary>
        /// Courses are cached under one key holding the last fetched vaccine's list, which is
        /// returned only for that same vaccine.
        /// </summary>
        public async Task<TaskResult<(List<VaccineCourse>, API.APIError)>> GetVaccineCoursesAsync(Vaccine vaccine)
        {
            List<VaccineCourse> vaccineCourses = null;

            // attempt to to retrieve vaccine courses from secure storage
            try
            {
                // A missing key gives null, which makes DeserializeObject throw and falls through
                // to the API.
                CachedVaccineCourses cachedVaccineCourses = JsonConvert.DeserializeObject<CachedVaccineCourses>(await SecureStorage.GetAsync(VaccineCoursesSecureStorageKey));

                // check if the cached data is still valid
                if (cachedVaccineCourses != null && cachedVaccineCourses.VaccineCourses.Any() && cachedVaccineCourses.AppVersionWhenCached == VersionTracking.CurrentVersion && 
                    DateTime.UtcNow - cachedVaccineCourses.CachedAt < Settings.VaccineCoursesCacheDuration && cachedVaccineCourses.VaccineUid == vaccine?.Uid)
                {
                    vaccineCourses = cachedVaccineCourses.VaccineCourses;
                }
            }
            // DeserializeObject would throw an exception if field structure differs
            catch (Exception) { }
            
            // An empty cached list is treated as a miss so an empty result is never served from
            // cache.
            if (vaccineCourses?.Any() == true)
            {
                Console.WriteLine("Vaccine courses retrieved from cache");
                return new TaskResult<(List<VaccineCourse>, API.APIError)> { Success = true, Result = (vaccineCourses, null) };
            }

            // course list was not cached or stale, get it from RENDARIO Horse API
            TaskResult<(List<VaccineCourse>, API.APIError)> getCoursesForVaccineResult = await API.Instance.GetCoursesForVaccine(vaccine);

            // overwrite existing caching secure storage value
            if (getCoursesForVaccineResult.Success == true)
            {
                // Only successful responses are stored, so a failed call leaves the previous cache
                // in place.
                await SecureStorage.SetAsync(VaccineCoursesSecureStorageKey, JsonConvert.SerializeObject(new CachedVaccineCourses
                {
                    VaccineCourses = getCoursesForVaccineResult.Result.Item1,
                    VaccineUid = vaccine?.Uid,
                    CachedAt = DateTime.UtcNow,
                    AppVersionWhenCached = VersionTracking.CurrentVersion
                }));
            }

            return getCoursesForVaccineResult;
        }

        /// <summary>
        /// Called during logout process
        /// </summary>
        public static void ClearVaccineCoursesFromSecureStorage()
        {
            SecureStorage.Remove(VaccineCoursesSecureStorageKey);
        }

        /// <summary>
        /// Same cache flow as courses, one key holding the last fetched vaccine's brands; the brands
        /// share the courses cache duration.
        /// </summary>
        public async Task<TaskResult<(List<VaccineBrand>, API.APIError)>> GetVaccineBrandsAsync(Vaccine vaccine)
        {
            List<VaccineBrand> vaccineBrands = null;

            // attempt to to retrieve vaccine brands from secure storage
            try
            {
                CachedVaccineBrands cachedVaccineBrands = JsonConvert.DeserializeObject<CachedVaccineBrands>(await SecureStorage.GetAsync(VaccineBrandsSecureStorageKey));

                // check if the cached data is still valid
                if (cachedVaccineBrands != null && cachedVaccineBrands.VaccineBrands.Any() && cachedVaccineBrands.AppVersionWhenCached == VersionTracking.CurrentVersion && 
                    DateTime.UtcNow - cachedVaccineBrands.CachedAt < Settings.VaccineCoursesCacheDuration && cachedVaccineBrands.VaccineUid == vaccine?.Uid)
                {
                    vaccineBrands = cachedVaccineBrands.VaccineBrands;
                }
            }
            // DeserializeObject would throw an exception if field structure differs
            catch (Exception) { }

            if (vaccineBrands?.Any() == true)
            {
                Console.WriteLine("Vaccine brands retrieved from cache");
                return new TaskResult<(List<VaccineBrand>, API.APIError)> { Success = true, Result = (vaccineBrands, null) };
            }

            // brand list was not cached or stale, get it from RENDARIO Horse API
            TaskResult<(List<VaccineBrand>, API.APIError)> getBrandsForVaccineResult = await API.Instance.GetBrandsForVaccine(vaccine);

            // overwrite existing caching secure storage value
            if (getBrandsForVaccineResult.Success == true)
            {
                // Overwrites brands for every vaccine with this vaccine's list.
                await SecureStorage.SetAsync(VaccineBrandsSecureStorageKey, JsonConvert.SerializeObject(new CachedVaccineBrands
                {
                    VaccineBrands = getBrandsForVaccineResult.Result.Item1,
                    VaccineUid = vaccine?.Uid,
                    CachedAt = DateTime.UtcNow,
                    AppVersionWhenCached = VersionTracking.CurrentVersion
                }));
            }

            return getBrandsForVaccineResult;
        }

        /// <summary>
        /// Called during logout process
        /// </summary>
        public static void ClearVaccineBrandsFromSecureStorage()
        {
            SecureStorage.Remove(VaccineBrandsSecureStorageKey);
        }

        /// <summary>
        /// Rebuilds the document state from the form; lists are copied so later form edits do not
        /// change it.
        /// </summary>
        public void UpdateStateFromFormDataModel(FormDataModel formDataModel)
        {
			PopulateVaccinationFromFormDataModel(CurrentVaccination, formDataModel);
			// Any documents not present on the form are dropped here.
			CurrentVaccinationDocument = new VaccinationDocument();
			if (formDataModel?.ExistingDocuments != null)
			{
				CurrentVaccinationDocument.ExistingDocuments = new List<VaccinationPhoto>(formDataModel?.ExistingDocuments);

			}
			if (formDataModel?.NewDocuments != null)
			{
				CurrentVaccinationDocument.NewDocuments = new List<VaccinationPhoto>(formDataModel?.NewDocuments);

			}
		}

        private void PopulateVaccinationFromFormDataModel(Vaccination vaccination, FormDataModel formDataModel)
        {
			// Fields are assigned onto the existing vaccination so its concrete subclass is kept.
			vaccination.Course = formDataModel.Course;
			// will be adding elements to existing objects, not creating new ones because those objects will have been cast
			// to their concrete subclasses
			vaccination.Brand = formDataModel.Brand;
			vaccination.OtherBrand = formDataModel.OtherBrand;
			vaccination.BatchNumber = formDataModel.BatchNumber;
			vaccination.AdministrationDate = formDataModel.AdministrationDate;
		}

        /// <summary>
        /// On success Result holds the latest course, which may be null when the horse has no
        /// record for this vaccine; on failure it holds the error text.
        /// </summary>
        public async Task<TaskResult<(VaccineCourse, string)>> GetLatestVaccineCourseForVaccineAsync(Horse horse, Vaccine vaccine)
        {
            TaskResult<(VaccinationAggregate, string)> getHorseVaccinationAggregateResult = await GetHorseVaccinationAggregateForVaccineAsync(horse, vaccine);

            if (getHorseVaccinationAggregateResult.Success == false)
            {
                return new TaskResult<(VaccineCourse, string)> { Success = false, Result = (null, getHorseVaccinationAggregateResult.Result.Item2) };
            }

            return new TaskResult<(VaccineCourse, string)>
            {
                Success = true,
                Result = (getHorseVaccinationAggregateResult.Result.Item1?.LatestVaccineCourse, null)
            };
        }

        private Task<TaskResult<(VaccinationAggregate, string)>> GetHorseVaccinationAggregateForVaccineAsync(Horse horse, Vaccine vaccine)
        {
            // Turns the callback API into an awaitable task; exactly one of the two callbacks sets
            // the result.
            TaskCompletionSource<TaskResult<(VaccinationAggregate, string)>> tsc = new();

            GetHorseVaccinationAggregates(horse, (vaccinationAggregates) => {

                // Matched by vaccine Uid; a null aggregate list gives a null match, still reported
                // as success.
                VaccinationAggregate vaccinationAggregateForVaccine = vaccinationAggregates?.FirstOrDefault(vaccinationAggregate => vaccinationAggregate.Vaccine.Uid == vaccine.Uid);
                tsc.SetResult(new TaskResult<(VaccinationAggregate, string)> { Success = true, Result = (vaccinationAggregateForVaccine, null) });

            }, (localizedErrorMessage) => {

                tsc.SetResult(new TaskResult<(VaccinationAggregate, string)> { Success = false, Result = (null, localizedErrorMessage) });
            });

            return tsc.Task;
        }

        public void GetHorseVaccinationAggregates(Horse horse, Action<List<VaccinationAggregate>> onSuccess, Action<string> onError)
        {
            API.Instance.GetVaccinations(horse, onSuccess, onError);
        }

        public Task<TaskResult<List<VaccinationAggregate>>> GetHorseVaccinationAggregatesAsync(Horse horse)
        {
            return API.Instance.GetVaccinationsAsync(horse);
        }

        public Task<TaskResult> DeleteVaccinationAsync(Vaccination vaccination)
        {
            return API.Instance.DeleteVaccinationAsync(vaccination);
        }

        public Task<TaskResult> DeleteVaccinationPhotoAsync(VaccinationPhoto document)
        {
            // Deletes the photo in the context of CurrentVaccination, which must be set first.
            return API.Instance.DeleteVaccinationPhotoAsync(CurrentVaccination, document);
        }
    }
}
