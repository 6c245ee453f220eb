/*
 * Provides a lazily created single instance that saves a horse vaccination and its attached
 * documents through the API, plus a fixed list of two button kinds and serializable shapes for
 * cached vaccine course and brand lists. PostVaccination builds one request body, rejects a
 * history entry that has no new documents, creates the vaccination first when it has no Uid, and
 * then uploads the documents against that record if there are any. The two cache shapes share a
 * base that records when and under which app version the data was cached.
 */
using DalviZo;
using static DalviZo.API;
using System.Collections.Generic;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace ObdeTix.Helpers
{
    public class HorseVaccinationHelper
    {

        #region Singleton
        private static HorseVaccinationHelper instance;
        public static HorseVaccinationHelper Instance
        {
            get
            {
                // The instance is created on first access and reused on every later call.
                instance ??= new HorseVaccinationHelper();
                return instance;
            }
        }

        private HorseVaccinationHelper()
        {
        }
        #endregion

        public enum HorseVaccinationHelperButtonType
        {
            AddNewButton,
            UpdateHistoryButton,
        }

        public static List<HorseVaccinationHelperButtonType> HorseVaccinationHelperButtons
        {
            get
            {
                // A new list is built on each get, so a caller that changes it does not affect
                // other callers.
                var ret = new List<HorseVaccinationHelperButtonType>();
                ret.Add(HorseVaccinationHelperButtonType.AddNewButton);
                ret.Add(HorseVaccinationHelperButtonType.UpdateHistoryButton);
                return ret;
            }
        }

        public async Task<TaskResult<(Vaccination vaccination, APIError error)>> PostVaccination(Horse horse, Vaccination vaccination, VaccinationDocument document)
        {
            // A null document or null NewDocuments leaves this null; each document's Name fills
            // both name arguments.
            var imagesToSend = document?.NewDocuments?.Select(doc => new ImageDataToSend(doc.Data, doc.Name, doc.Name)).ToList();
            VaccinationDocumentsBody body = new VaccinationDocumentsBody(horse.HorseUid, vaccination, imagesToSend);

            // The check is true when the list is null or empty, so a history entry needs at least
            // one new document.
            if (vaccination.IsHistory == true && imagesToSend?.Any() != true)
            {
                Console.WriteLine($"RENDARIO HorseApp PostVaccination: Error, document is null");
                return new TaskResult<(Vaccination vaccination, APIError error)> { Success = false, Result = new(null, APIError.ErrorOccured()) };
            }

            if (vaccination.Uid == null)
            {
                var result = await API.Instance.CreateVaccination(body);
                // If creation fails, that failure is returned and no documents are uploaded.
                if (!result.Success)
                    return result;

                // The body now carries the server's record, so the upload below refers to the
                // created vaccination.
                body.Vaccination = result.Result.Vaccination;
            }

            if (imagesToSend?.Any() == true)
            {
                return await API.Instance.PostVaccinationDocument(body);
            }
            else
            {
                // With nothing to upload, success returns either the newly created vaccination or
                // the one passed in.
                return new TaskResult<(Vaccination vaccination, APIError error)> { Success = true, Result = new(body.Vaccination, null) };
            }
        }

        #region Caching Data

        private static string VaccineCoursesSecureStorageKey = "CachedVaccineCourses";
        private static string VaccineBrandsSecureStorageKey = "CachedVaccineBrandss";

        [Serializable]
        private class CachedData
        {
            public DateTime CachedAt;
            public string AppVersionWhenCached;
        }

        [Serializable]
        private class CachedVaccineCourses : CachedData
        {
            public List<VaccineCourse> VaccineCourses;
        }

        [Serializable]
        private class CachedVaccineBrands : CachedData
        {
            public List<VaccineBrand> VaccineBrands;
        }

        #endregion
    }
}
