/*
 * Wraps the backend's HTTP endpoints behind one lazily created, shared API instance. Each method
 * builds a URL from one of two base addresses, usually attaches a bearer header from
 * User.Instance.JWT, sets a JSON or multipart body, and hands HttpRequest two callbacks, one for
 * success and one for failure. Results reach callers in three styles: plain Action callbacks,
 * tasks backed by a TaskCompletionSource that carry a TaskResult, and async methods that fill a
 * TaskResult while awaiting ExecuteTaskAsync. Failures become an APIError, which picks a localized
 * message and an error Type from the response body. Besides the base URLs, state kept here is a
 * cache of document JSON per horse, the horse search in flight, and a recent-horses list read
 * through a static HorseService.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using PribeNia.Extensions;
using ObdeTix.Extensions;
using DalviZo.Enums;
using DalviZo.RENDARIO;
using DorlaDex.Interfaces;

namespace DalviZo
{
	/// <summary>
	/// The constructor is private, so Instance is the only way to get an API object. Its base URLs
	/// are therefore fixed for the life of the process once they have been read.
	/// </summary>
	public class API
	{
		#region Singleton

		/// <summary>
		/// Holds the lazily created singleton; it stays null until Instance is first read.
		/// </summary>
		private static API instance = null;

		#endregion

		#region Properties

		/// <summary>
		/// Maximum number of entries HorseConsultation keeps in the recent-horses dictionary;
		/// entries older than the newest fifty are dropped.
		/// </summary>
		public const int HORSES_CONSULTATION_LIMIT = 50;

        /// <summary>
        /// Production URL of new HorseApp API
        /// </summary>
        public readonly string BaseUrl_HorseAppAPI;

        /// <summary>
        /// Production API for most of requests
        /// </summary>
        string baseUrl_MobileAPI;

		public string AppBundle { get; set; }

		public string UserAgent { get; set; }

		/// <summary>
		/// Document JSON per HorseUid. GetHorseDocuments fills it after every successful network
		/// fetch and reads it back only when a caller passes getFromCacheIfPossible. It is private
		/// and nothing in this class removes entries, so a cached response lasts as long as the
		/// instance.
		/// </summary>
		Dictionary<int, Newtonsoft.Json.Linq.JObject> horsesDocumentsCache = new Dictionary<int, Newtonsoft.Json.Linq.JObject>();

		#endregion

		#region Constructor

		/// <summary>
		/// Reads both base URLs from environment variables once and falls back to built-in defaults
		/// when a variable is unset. The ?? operator replaces only null, so a variable set to an
		/// empty string gives an empty base, and every URL is then just its path.
		/// </summary>
		private API()
		{
			baseUrl_MobileAPI = Environment.GetEnvironmentVariable("HORSEAPP_MOBILE_API_URL") ?? "https://mobile-api.horseapp.example";
            BaseUrl_HorseAppAPI = Environment.GetEnvironmentVariable("HORSEAPP_API_URL") ?? "https://api.horseapp.example";
        }

		#endregion

		#region Singleton implementation

		/// <summary>
		/// Creates the instance on first access and returns the same object afterwards, so the
		/// environment variables are read only once.
		/// </summary>
		public static API Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new API();
				}

				return instance;
			}
		}

		#endregion

		#region Common methodes

		/// <summary>
		/// Joins the strings with no separator handling, so path must begin with '/'. For example
		/// "/account" gives the mobile base followed by "/account". Only a few calls use this base:
		/// account matching, horse search, barcode lookup and document download and upload.
		/// </summary>
		protected string GetFullUrlForPath_MobileAPI(string path)
		{
			return baseUrl_MobileAPI + path;
		}

		/// <summary>
		/// Same joining as the mobile variant, but against BaseUrl_HorseAppAPI, which most requests
		/// in this class use.
		/// </summary>
		public string GetFullUrlForPath_HorseAppAPI(string path)
		{
			return BaseUrl_HorseAppAPI + path;
		}

        /// <summary>
        /// Prefixes the token with User.AUTHORIZATION_HEADER_BEARER_TOKEN_PREFIX. A null token
        /// gives only the prefix, because string interpolation turns null into an empty string.
        /// </summary>
        public static string GetAuthorizationHeader(string bearerToken)
        {
            return $"{User.AUTHORIZATION_HEADER_BEARER_TOKEN_PREFIX}{bearerToken}";
        }

        //                            /horse/{horse_uid}/pcr_tests/document_part/{horse_doc_uid}
        public string GetPCRTestDownloadUrl(int horseUid, int horseDocUid) => $"{BaseUrl_HorseAppAPI}/horse/{horseUid}/pcr_tests/document_part/{horseDocUid}";

        /// <summary>
        /// Returns a URL only; no request is made here.
        /// </summary>
        public string GetShowReportDownloadUrl(int showUid) => GetFullUrlForPath_HorseAppAPI($"/show/{showUid}/document/horses");

        /// <summary>
        /// Posts {"email": recipient} with the caller's Accept value as an extra header. It goes
        /// through the non-generic PostAsync, so the caller gets back only success or a localized
        /// error message.
        /// </summary>
        public Task<TaskResult> SendShowReportEmail(int showUid, string recipient, string acceptType)
        {
            var url = GetFullUrlForPath_HorseAppAPI($"/show/{showUid}/send/report");
            var body = new Newtonsoft.Json.Linq.JObject()
            {
                { "email", recipient }
            };
            var headers = new Dictionary<string, string>()
			{
                { "Accept", acceptType }
            };
            return PostAsync(url, body, headers);
        }

        /// <summary>
        /// Turns HttpRequest's callbacks into a Task: whichever callback HttpRequest invokes
        /// completes the TaskCompletionSource. On success the raw body is deserialized into T. If
        /// that throws, the result carries the generic error_occurred text and Success keeps its
        /// default. On an HTTP failure the message comes from APIError, which reads the body's
        /// message key. Many getters below delegate here.
        /// </summary>
        public Task<TaskResult<T>> GetAsync<T>(string url)
        {
            var tsc = new TaskCompletionSource<TaskResult<T>>();

            // The JWT is read when the request is built, so each call uses the token current at
            // that moment.
            var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT));
            httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
            {
                try
                {
                    var result = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseContentString);
                    tsc.SetResult(new TaskResult<T>()
                    {
                        Success = true,
                        Result = result
                    });
                }
                catch (Exception)
                {
                    tsc.SetResult(new TaskResult<T>()
                    {
                        Message = "error_occurred".t()
                    });
                }
            }, (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
            {
                tsc.SetResult(new TaskResult<T>()
                {
                    Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
                });
            });

            return tsc.Task;
        }

		/// <summary>
		/// POST counterpart of GetAsync&lt;T&gt;. It adds each entry of header to the request,
		/// sends jBody as JSON and deserializes the response into T, with the same three outcomes.
		/// header must not be null, because it is enumerated.
		/// </summary>
		public Task<TaskResult<T>> PostAsync<T>(string url, Newtonsoft.Json.Linq.JObject jBody, Dictionary<string, string> header)
		{
			var tsc = new TaskCompletionSource<TaskResult<T>>();

			var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };

            // Extra headers are added before the payload is set, on the same request object that
            // already carries the bearer header.
            foreach (var head in header) httpRequest.AddHeaderValue(head.Key, head.Value);

			httpRequest.setJsonPayload(jBody);

			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				try
				{
					var result = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(responseContentString);
					tsc.SetResult(new TaskResult<T>()
					{
						Success = true,
						Result = result
					});
				}
				catch (Exception)
				{
                    tsc.SetResult(new TaskResult<T>()
                    {
                        Message = "error_occurred".t()
                    });
				}
			}, (httpCode, responseContentString, responseContentJson, responseHeaders) =>
			{
                tsc.SetResult(new TaskResult<T>()
                {
                    Message = new APIError(responseContentString, httpCode).LocalizedMessage
                });
            });

			return tsc.Task;
		}

        /// <summary>
        /// Same as PostAsync&lt;T&gt;, but it reports only success or failure and never hands back
        /// the response body.
        /// </summary>
        public Task<TaskResult> PostAsync(string url, Newtonsoft.Json.Linq.JObject jBody, Dictionary<string, string> header)
		{
			var tsc = new TaskCompletionSource<TaskResult>();

			var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };

			foreach (var head in header) httpRequest.AddHeaderValue(head.Key, head.Value);

			httpRequest.setJsonPayload(jBody);

			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				try
				{
					// The body is parsed only so that a response Newtonsoft cannot read becomes a
					// failure with error_occurred; the parsed value itself is never used.
					var result = Newtonsoft.Json.JsonConvert.DeserializeObject(responseContentString);
                    tsc.SetResult(new TaskResult()
                    {
                        Success = true
                    });
				}
				catch (Exception)
				{
                    tsc.SetResult(new TaskResult()
                    {
                        Message = "error_occurred".t()
                    });
				}
			}, (httpCode, responseContentString, responseContentJson, responseHeaders) =>
			{
                tsc.SetResult(new TaskResult()
                {
                    Message = new APIError(responseContentString, httpCode).LocalizedMessage
                });
            });

			return tsc.Task;
        }

        // New transportation step

        public void CreateTransportation(Horse horse, Transportation transportation, Action onSuccess = null, Action onError= null)
        {
            // The body is built field by field: both dates go through Serialized(), and the Types
            // collection becomes a JSON array.
            var transportationCreationBody = new Newtonsoft.Json.Linq.JObject();

            transportationCreationBody["destinationCountry"] = transportation.DestinationCountry;
            transportationCreationBody["destinationCity"] = transportation.DestinationCity;
            transportationCreationBody["departureDatetimeUtc"] = transportation.DepartureDatetimeUtc.Serialized();
            transportationCreationBody["arrivalDatetimeUtc"] = transportation.ArrivalDatetimeUtc.Serialized();
            transportationCreationBody["types"] = new Newtonsoft.Json.Linq.JArray(transportation.Types?.ToArray());
            transportationCreationBody["comment"] = transportation.Comment;

            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horse.HorseUid}/transportation"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
            httpRequest.setJsonPayload(transportationCreationBody);

            // Neither callback reads the response, so callers learn only whether the POST
            // succeeded; onSuccess and onError may both be null.
            httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
            {
                onSuccess?.Invoke();
            }, (httpCode, responseContentString, responseContentJson, responseHeaders) =>
            {

                onError?.Invoke();
            });
        }

        /// <summary>
        /// Cancellation is sent as a PATCH on the transportation resource with {"isCancel": true},
        /// not as a DELETE.
        /// </summary>
        public void CancelTransportation(Horse horse, Transportation transportation, Action onSuccess = null, Action onError = null)
        {
            var transportationCancellationBody = new Newtonsoft.Json.Linq.JObject();

            transportationCancellationBody["isCancel"] = true;

            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horse.HorseUid}/transportation/{transportation.TransportationUid}"), GetAuthorizationHeader(User.Instance.JWT));
            httpRequest.setJsonPayload(transportationCancellationBody);
            httpRequest.HttpMethod = HttpMethod.Patch;

            httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
            {
                onSuccess?.Invoke();
            }, (httpCode, responseContentString, responseContentJson, responseHeaders) =>
            {

                onError?.Invoke();
            });

        }

        /// <summary>
        /// Sends the step's name, its Type as an integer, and a nested horseScan object that holds
        /// the microchip and GPS fields from step.Scan, so step.Scan must not be null.
        /// </summary>
        public void CreateTransportationStep(Horse horse, Transportation transportation, TransportationStep step, Action onSuccess = null, Action onError = null)
        {
            var transportationStepMicroChipScan = new Newtonsoft.Json.Linq.JObject();
            transportationStepMicroChipScan["microchip"] = step.Scan.Microchip; // microchip value
            transportationStepMicroChipScan["gps_lat"] = step.Scan.GpsLat; // gps_lat
            transportationStepMicroChipScan["gps_lng"] = step.Scan.GpsLng; // gps_lng
            transportationStepMicroChipScan["gps_location_country"] = step.Scan.LocationCountry; // gps_location_country
            transportationStepMicroChipScan["gps_location_city"] = step.Scan.LocationCity; // gps_location_city

            var transportationStepParameterDescription = new Newtonsoft.Json.Linq.JObject();
            transportationStepParameterDescription["name"] = step.Name; // step name
            // The enum is cast to int, so the server receives the numeric value, not the member
            // name.
            transportationStepParameterDescription["type"] = (int)step.Type;
            transportationStepParameterDescription["horseScan"] = transportationStepMicroChipScan;

            // Both the horse and the transportation uid are path segments, so the step is attached
            // to one transportation of one horse.
            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horse.HorseUid}/transportation/{transportation.TransportationUid}/step"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
            httpRequest.setJsonPayload(transportationStepParameterDescription);

            httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
            {
                onSuccess?.Invoke();
            }, (httpCode, responseContentString, responseContentJson, responseHeaders) =>
            {

                onError?.Invoke();
            });
        }

        //                           $'{{base_url}}/horse/{{horse_uid}}/vaccination/{{code}}'
        public Task<TaskResult<(Vaccination Vaccination, APIError Error)>> CreateVaccination(VaccinationDocumentsBody body)
        {
            // The result tuple carries the APIError object itself rather than only its message, so
            // callers can check APIError.Type, for example VaccinationNotRelatedToPreviousCourse.
            var tcs = new TaskCompletionSource<TaskResult<(Vaccination Vaccination, APIError Error)>>();
            var vaccinationCreationBody = body.Vaccination?.SerializeToJObject();
            // The vaccine code is part of the path. For example, horse 7 with vaccine code X posts
            // to /horse/7/vaccination/X, with the serialized vaccination as the body.
            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{body.HorseUid}/vaccination/{body.Vaccination?.Vaccine.Code}"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
            httpRequest.setJsonPayload(vaccinationCreationBody);

            httpRequest.ExecuteAsync(
                (responseContentString, responseContentJson, responseHeaders) =>
                    {
                        // The server's response is parsed into a new Vaccination, so the returned
                        // object carries the Uid that PostVaccinationDocument later needs in its
                        // URL.
                        var returnedVaccination = new Vaccination(Newtonsoft.Json.Linq.JObject.Parse(responseContentString));
                        System.Console.WriteLine($"Vaccination: {returnedVaccination?.Uid}");

                        tcs.SetResult(new TaskResult<(Vaccination Vaccination, APIError Error)>()
                        {
                            Success = true,
                            Result = (Vaccination: returnedVaccination, Error: null)
                        });
                    },
                (httpStatusCode, responseContentString, jToken, responseHeaders) =>
                {
                    tcs.SetResult(new TaskResult<(Vaccination Vaccination, APIError Error)>()
                    {
                        // Success is false and Vaccination is null in the tuple; the error travels
                        // in the Result, not in Message.
                        Success = false,
                        Result = (Vaccination: null, Error: new APIError(responseContentString, httpStatusCode))
                    });
                });

            return tcs.Task;
        }

        /// <summary>
        /// Uploads body.ImagesData for a vaccination that already exists on the server.
        /// body.Vaccination.Uid must be set, as it is on the object CreateVaccination returns.
        /// </summary>
        public Task<TaskResult<(Vaccination Vaccination, APIError Error)>> PostVaccinationDocument(VaccinationDocumentsBody body)
        {
            var tcs = new TaskCompletionSource<TaskResult<(Vaccination Vaccination, APIError Error)>>();

            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/vaccination/{body.Vaccination.Uid}/documents"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };

            httpRequest.setImagesData(body.ImagesData);

            httpRequest.ExecuteAsync(
                (responseContentString, responseContentJson, responseHeaders) =>
                {
                    tcs.SetResult(new TaskResult<(Vaccination Vaccination, APIError Error)>()
                    {
                        // On success the caller's own Vaccination is handed back unchanged; the
                        // response body is not read.
                        Success = true,
                        Result = (Vaccination: body.Vaccination, Error: null)
                    });
                },
                (httpStatusCode, responseContentString, jToken, responseHeaders) =>
            {
                tcs.SetResult(new TaskResult<(Vaccination Vaccination, APIError Error)>()
                {
                    Success = false,
                    Result = (Vaccination: null, Error: new APIError(responseContentString, httpStatusCode))
                });
            });

            return tcs.Task;
        }

        //                            $'{{base_url}}/vaccination/{{vaccination_uid}}'
        public async Task<TaskResult> DeleteVaccinationAsync(Vaccination vaccination)
        {
            // The callbacks fill this object, and it is returned once ExecuteTaskAsync has been
            // awaited, so it reflects whichever callback ran.
            var returnedTaskResult = new TaskResult();

            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/vaccination/{vaccination.Uid}"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Delete };
            await httpRequest.ExecuteTaskAsync(
                (responseContentString, responseContentJson, responseHeaders) =>
                    {
                        returnedTaskResult.Success = true;
                    },
                (httpStatusCode, responseContentString, jToken, responseHeaders) =>
                {
                   returnedTaskResult.Success = false;
                   returnedTaskResult.Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage;
                });

            return returnedTaskResult;
        }

        //                            $'{{base_url}}/vaccination/{{vaccination_uid}}/document/{{name}}'
        public async Task<TaskResult> DeleteVaccinationPhotoAsync(Vaccination vaccination, VaccinationPhoto vaccinationPhoto)
        {
            // Same pattern as DeleteVaccinationAsync. The photo is addressed by its Name in the
            // path, not by a uid.
            var returnedTaskResult = new TaskResult();

            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/vaccination/{vaccination.Uid}/document/{vaccinationPhoto.Name}"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Delete };
            await httpRequest.ExecuteTaskAsync(
                (responseContentString, responseContentJson, responseHeaders) =>
                {
                    returnedTaskResult.Success = true;
                },
                (httpStatusCode, responseContentString, jToken, responseHeaders) =>
                {
                   returnedTaskResult.Success = false;
                   returnedTaskResult.Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage;
                });

            return returnedTaskResult;
        }

        /// <summary>
        /// Callback form of GetVaccinationsAsync. The endpoint returns a horse object, and only its
        /// VaccinationAggregates list is passed on. onSuccess must not be null; onError may be.
        /// </summary>
        public void GetVaccinations(Horse horse, Action<List<VaccinationAggregate>> onSuccess, Action<string> onError)
        {
            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horse.HorseUid}/vaccinations"), GetAuthorizationHeader(User.Instance.JWT));

            httpRequest.ExecuteAsync(
                (responseContentString, responseContentJson, responseHeaders) =>
                    {
                        var returnedHorse = new Horse(Newtonsoft.Json.Linq.JObject.Parse(responseContentString))?.VaccinationAggregates;
                        onSuccess(returnedHorse);
                    },
                (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
                {
                    onError?.Invoke(new APIError(responseContentString, httpStatusCode).LocalizedMessage);
                });
        }

        /// <summary>
        /// Async form of GetVaccinations. Success is set only on the success path; on failure only
        /// Message is filled, from APIError.
        /// </summary>
        public async Task<TaskResult<List<VaccinationAggregate>>> GetVaccinationsAsync(Horse horse)
        {
            var returnedTaskResult = new TaskResult<List<VaccinationAggregate>>();

            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horse.HorseUid}/vaccinations"), GetAuthorizationHeader(User.Instance.JWT));

            await httpRequest.ExecuteTaskAsync(
                (responseContentString, responseContentJson, responseHeaders) =>
                {
                    // The response is read as a whole horse, and only its aggregates are kept in
                    // Result.
                    var returnedHorse = new Horse(Newtonsoft.Json.Linq.JObject.Parse(responseContentString));
                    returnedTaskResult.Success = true;
                    returnedTaskResult.Result = returnedHorse?.VaccinationAggregates;
                },
                (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
                {
                    returnedTaskResult.Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage;
                });

            return returnedTaskResult;
        }

        //                            '$baseUrl/vaccination/$vaccinationUid/document_part/$documentPartUid'
        public string GetVaccinationDocumentPartDownloadUrl(int vaccinationUid, int documentPartUid) => $"{BaseUrl_HorseAppAPI}/vaccination/{vaccinationUid}/document_part/{documentPartUid}";

        //                           $'{{base_url}}/params/vaccines/{{code}}/details/courses'
        public Task<TaskResult<(List<VaccineCourse> Courses, APIError Error)>> GetCoursesForVaccine(Vaccine vaccine)
        {
            // A null vaccine completes at once with APIError.ErrorOccured(), and no request is
            // made.
            var tcs = new TaskCompletionSource<TaskResult<(List<VaccineCourse> Courses, APIError Error)>>();

            if (vaccine == null)
            {
                tcs.SetResult(new TaskResult<(List<VaccineCourse> Courses, APIError Error)>()
                {
                    Success = false,
                    Result = (Courses: null, Error: APIError.ErrorOccured())
                });

                return tcs.Task;
            }

            // The code is joined into the path as it is, without encoding.
            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/params/vaccines/" + vaccine.Code + "/details/courses"), GetAuthorizationHeader(User.Instance.JWT));

            httpRequest.ExecuteAsync(
                (responseContentString, responseContentJson, responseHeaders) =>
                    {
                        tcs.SetResult(new TaskResult<(List<VaccineCourse> Courses, APIError Error)>()
                        {
                            Success = true,
                            Result = (Courses: Newtonsoft.Json.JsonConvert.DeserializeObject<List<VaccineCourse>>(responseContentString), Error: null)
                        });
                    },
                (httpStatusCode, responseContentString, jToken, responseHeaders) =>
                    {
                        tcs.SetResult(new TaskResult<(List<VaccineCourse> Courses, APIError Error)>()
                        {
                            Success = false,
                            Result = (Courses: null, Error: new APIError(responseContentString, httpStatusCode))
                        });
                    });

            return tcs.Task;
        }

        //                            '{{base_url}}/params/vaccines/{{code}}/details/brands'
        public Task<TaskResult<(List<VaccineBrand> Brands, APIError Error)>> GetBrandsForVaccine(Vaccine vaccine)
        {
            // Same flow as GetCoursesForVaccine, against the brands endpoint.
            var tcs = new TaskCompletionSource<TaskResult<(List<VaccineBrand> Brands, APIError Error)>>();

            if (vaccine == null)
            {
                tcs.SetResult(new TaskResult<(List<VaccineBrand> Brands, APIError Error)>()
                {
                    Success = false,
                    Result = (Brands: null, Error: APIError.ErrorOccured())
                });

                return tcs.Task;
            }

            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/params/vaccines/" + vaccine.Code + "/details/brands"), GetAuthorizationHeader(User.Instance.JWT));

            httpRequest.ExecuteAsync(
                (responseContentString, responseContentJson, responseHeaders) =>
                    {
                        tcs.SetResult(new TaskResult<(List<VaccineBrand> Brands, APIError Error)>()
                        {
                            Success = true,
                            Result = (Brands: Newtonsoft.Json.JsonConvert.DeserializeObject<List<VaccineBrand>>(responseContentString), Error: null)
                        });
                    },
                (httpStatusCode, responseContentString, jToken, responseHeaders) =>
                    {
                        tcs.SetResult(new TaskResult<(List<VaccineBrand> Brands, APIError Error)>()
                        {
                            Success = false,
                            Result = (Brands: null, Error: new APIError(responseContentString, httpStatusCode))
                        });
                    });

            return tcs.Task;
        }

        /// <summary>
        /// Task form that wraps the callback overload. The Task returned by that overload is not
        /// awaited, because the TaskCompletionSource completes inside its callbacks instead.
        /// </summary>
        public Task<TaskResult<Horse>> GetHorseCard(int horseUid)
        {
            var tcs = new TaskCompletionSource<TaskResult<Horse>>();

            GetHorseCard(horseUid, (horse) =>
            {
                tcs.SetResult(new TaskResult<Horse>()
                {
                    Success = true,
                    Result = horse
                });
            }, (apiError) =>
            {
                tcs.SetResult(new TaskResult<Horse>()
                {
                    Message = apiError.LocalizedMessage
                });
            });

            return tcs.Task;
        }

        /// <summary>
        /// A body that cannot be turned into a Horse is logged and reported as
        /// APIError.ErrorOccured(). An HTTP failure passes the server's APIError. onSuccess must
        /// not be null.
        /// </summary>
        public async Task GetHorseCard(int horseUid, Action<Horse> onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horseUid}/card"), GetAuthorizationHeader(User.Instance.JWT));

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					try
					{
						var horse = new Horse(Newtonsoft.Json.Linq.JObject.Parse(responseContentString));
						onSuccess(horse);
					}
					catch(Exception e)
					{
						Console.WriteLine(e.Message);
						onError?.Invoke(APIError.ErrorOccured());
					}
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

		/// <summary>
		/// Deserializes the full list of shows. HTTP failures reach onError as an APIError built
		/// from the body and the status.
		/// </summary>
		public async Task GetShows(Action<List<Show>> onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/shows"), GetAuthorizationHeader(User.Instance.JWT));

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					try
					{
                        var shows = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Show>>(responseContentString);
						onSuccess(shows);
					}
					catch(Exception e)
					{
						Console.WriteLine(e.Message);
					}
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

        /// <summary>
        /// Requests only current shows. screenName is appended to the query as it is, without URL
        /// encoding.
        /// </summary>
        public Task<TaskResult<List<Show>>> GetCurrentShows(string screenName)
        {
            return GetAsync<List<Show>>(GetFullUrlForPath_HorseAppAPI("/shows?onlyCurrentShows=1&forMobileView=" + screenName));
        }

        /// <summary>
        /// Asks for the shows assigned to the user. When the list is not empty, it keeps only those
        /// whose CanDoTemperatureCheck is true; a failed or empty result is returned untouched. For
        /// example, three assigned shows with the flag true, false and true leave two.
        /// </summary>
        public async Task<TaskResult<List<Show>>> GetShowsForTemperatureCheck()
        {
            var url = GetFullUrlForPath_HorseAppAPI("/shows?isAssigned=1");
            var showsResult = await GetAsync<List<Show>>(url);

            if(showsResult.Success && showsResult.Result?.Any() == true)
            {
                showsResult.Result = showsResult.Result.Where(show => show.CanDoTemperatureCheck == true).ToList();
            }

            return showsResult;
        }
        
		/// <summary>
		/// responseContentJson is cast to a JObject before ScannedHorses is built, so the endpoint
		/// is expected to answer with an object, not an array.
		/// </summary>
		public async Task GetScannedHorses(int showUid, Action<ScannedHorses> onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/shows/{showUid}/scans"), GetAuthorizationHeader(User.Instance.JWT));

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					try
					{
						var scans = new ScannedHorses((Newtonsoft.Json.Linq.JObject)responseContentJson);
						onSuccess(scans);
					}
					catch(Exception e)
					{
						Console.WriteLine(e.Message);
					}
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

		/// <summary>
		/// Same as GetScannedHorses, limited by the movement_type=oc_check_out query.
		/// </summary>
		public async Task GetCheckoutScannedHorses(int showUid, Action<ScannedHorses> onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/shows/{showUid}/scans?movement_type=oc_check_out"), GetAuthorizationHeader(User.Instance.JWT));

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					try
					{
						var scans = new ScannedHorses((Newtonsoft.Json.Linq.JObject)responseContentJson);
						onSuccess(scans);
					}
					catch(Exception e)
					{
						Console.WriteLine(e.Message);
					}
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

        /// <summary>
        /// Thin wrapper over GetAsync&lt;Show&gt;, with the same three outcomes.
        /// </summary>
        public Task<TaskResult<Show>> GetShow(int showUid)
        {
            var url = GetFullUrlForPath_HorseAppAPI($"/shows/{showUid}");
            return GetAsync<Show>(url);
        }
        
		/// <summary>
		/// Sends the scan's serialized fields as JSON together with its ImagesData in one POST to
		/// /scan/{ScanUid}; the response body is not read.
		/// </summary>
		public Task<TaskResult> PostScanPCRTestDocument(Scan scan)
		{
            var tcs = new TaskCompletionSource<TaskResult>();

            var jBody = scan?.SerializeToJObject();
            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/scan/{scan.ScanUid}"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
            httpRequest.setJsonPayload(jBody);
            httpRequest.setImagesData(scan.ImagesData);


			httpRequest.ExecuteAsync(
                (responseContentString, responseContentJson, responseHeaders) =>
                {
                    tcs.SetResult(new TaskResult()
                    {
                        Success = true
                    });
				},
                (httpStatusCode, responseContentString, jToken, responseHeaders) =>
                {
                    tcs.SetResult(new TaskResult()
                    {
                        Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
                    });
				});

            return tcs.Task;
		}

		/// <summary>
		/// Fetches the temperature parameters and deserializes them with Newtonsoft; HTTP failures
		/// go to onError.
		/// </summary>
		public async Task GetTemperatureParams(Action<TemperatureParams> onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/params/temperature"), GetAuthorizationHeader(User.Instance.JWT));

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					try
					{
						var temperatureParams = Newtonsoft.Json.JsonConvert.DeserializeObject<TemperatureParams>(responseContentString);
						onSuccess(temperatureParams);
					}
					catch(Exception e)
					{
						Console.WriteLine(e.Message);
					}
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

		/// <summary>
		/// Lists the horse's PCR test documents as HorseDocument objects.
		/// </summary>
		public async Task GetPCRTests(int horseUid, Action<List<HorseDocument>> onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horseUid}/pcr_tests"), GetAuthorizationHeader(User.Instance.JWT));

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					try
					{
						var pcrTests = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HorseDocument>>(responseContentString);
						onSuccess(pcrTests);
					}
					catch(Exception e)
					{
						Console.WriteLine(e.Message);
					}
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

        /// <summary>
        /// The payload is serialized to a JSON string and handed to setJsonPayload in that form,
        /// and the images are added to the same request. horseUid in the path is read from the same
        /// body object.
        /// </summary>
        public Task<TaskResult> PostAutoPCRTestDocument(PCRTestDocumentsBody body)
		{
			var tcs = new TaskCompletionSource<TaskResult>();

			var bodyString = Newtonsoft.Json.JsonConvert.SerializeObject(body);
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{body.horseUid}/pcr_test/documents"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
			httpRequest.setJsonPayload(bodyString);
			httpRequest.setImagesData(body.ImagesData);


			httpRequest.ExecuteAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
                    tcs.SetResult(new TaskResult()
                    {
                        Success = true
                    });
				},
				(httpStatusCode, responseContentString, jToken, responseHeaders) =>
				{
                    tcs.SetResult(new TaskResult()
                    {
                        Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
                    });
				});

			return tcs.Task;
		}

		/// <summary>
		/// Returns the horse's current PCR test as a single HorseDocument deserialized from the
		/// response.
		/// </summary>
		public async Task GetCurrentPCRTest(int horseUid, Action<HorseDocument> onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horseUid}/pcr_test/current"), GetAuthorizationHeader(User.Instance.JWT));

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					try
					{
						var pcrTests = Newtonsoft.Json.JsonConvert.DeserializeObject<HorseDocument>(responseContentString);
						onSuccess(pcrTests);
					}
					catch(Exception e)
					{
						Console.WriteLine(e.Message);
					}
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

		/// <summary>
		/// Returns null on success and an APIError otherwise. When the horse's LocationMethod is
		/// Scan, the movement type of its existing scans is updated directly. Any other method
		/// first records a scan without a chip through the IScanHorseService dependency, then
		/// updates the movement type of the horse that service returns. ScanUpdateMovementType or
		/// the service's failure callback completes the TaskCompletionSource.
		/// </summary>
		public async Task<APIError> PostCheckInCheckOut(Horse horse, Show show, Scan.MovementTypeEnum movementType)
		{
			var tcs = new TaskCompletionSource<APIError>();
			if(horse.LocationMethod == Enums.LocationMethodEnum.Scan)
			{
				ScanUpdateMovementType(tcs, horse, show?.ShowUid, movementType);
			}
			else
			{
				// No unable-to-scan reason is passed here; the horse's own LocationMethod is used
				// for the scan that is created.
				await Xamarin.Forms.DependencyService.Get<IScanHorseService>().PostScanWithoutChipID(show, horse.HorseUid, null, horse.LocationMethod, (scannedHorse) =>
				{
					ScanUpdateMovementType(tcs, scannedHorse, show?.ShowUid, movementType);
				}, () =>
				{
					tcs.SetResult(APIError.ErrorOccured());
				}, null);
			}
			
			// Awaited after the service call because the movement-type update completes later,
			// inside HttpRequest's callback.
			return await tcs.Task;
		}

        /// <summary>
        /// Same flow as PostCheckInCheckOut, except that the scan created without a chip carries
        /// the unableToScan reason and the locationMethod argument. The branch itself is still
        /// chosen by horse.LocationMethod.
        /// </summary>
        public async Task<APIError> PostUnableToScan(Horse horse, Show show, Enums.UnableToScanEnum unableToScan, Enums.LocationMethodEnum locationMethod, Scan.MovementTypeEnum movementType)
		{
			var tcs = new TaskCompletionSource<APIError>();

			if(horse.LocationMethod == Enums.LocationMethodEnum.Scan)
			{
				ScanUpdateMovementType(tcs, horse, show?.ShowUid, movementType);
			}
			else
			{
				await Xamarin.Forms.DependencyService.Get<IScanHorseService>().PostScanWithoutChipID(show, horse.HorseUid, unableToScan, locationMethod, (scannedHorse) =>
				{
					ScanUpdateMovementType(tcs, scannedHorse, show?.ShowUid, movementType);
				}, () =>
				{
					tcs.SetResult(APIError.ErrorOccured());
				}, null);
			}
			
			return await tcs.Task;
		}

        /// Scan is required for check in and checkout
		public void ScanUpdateMovementType(TaskCompletionSource<APIError> tcs, Horse horse, int? showUid, Scan.MovementTypeEnum movementType)
		{
			// Only the first scan in horse.Scans is updated. A horse with no scans, or a null
			// list, completes tcs with the generic error and sends nothing.
			if(horse.Scans?.Any() == true)
			{
				var scan = horse.Scans.First();

				// movement_type is sent as the key string from ToKey(). show_uid is null when no
				// show was given.
				var movementTypeParameterDescription = new Newtonsoft.Json.Linq.JObject()
				{
					{ "scan_uid", scan.ScanUid },
					{ "show_uid", showUid },
					{ "movement_type", movementType.ToKey() }
				};
				var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/scan/update"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Patch };
				httpRequest.setJsonPayload(movementTypeParameterDescription, false);
				httpRequest.ExecuteAsync(
					(responseContentString, responseContentJson, responseHeaders) =>
					{
						// A null result is how callers of PostCheckInCheckOut and PostUnableToScan
						// tell success from failure.
						tcs.SetResult(null);
					},
					(httpStatusCode, responseContentString, jToken, responseHeaders) =>
					{
						tcs.SetResult(new APIError(responseContentString, httpStatusCode));
					});
			}
			else
			{
				tcs.SetResult(APIError.ErrorOccured());
			}
		}
        
        #endregion

        #region User Signup/Login

		/// <summary>
		/// Shared by LoginSync and LoginAsync, which differ only in makeRequestAsync. No bearer
		/// header is sent. On success the JWT is taken from the response's Authorization header and
		/// passed to onSuccess; it is not stored here.
		/// </summary>
		private void Login(string rendarioId, string password, Action<string> onSuccess, Action<System.Net.HttpStatusCode, LoginErrorResponse> onFailed, bool makeRequestAsync = true)
		{
			Console.WriteLine("[API] Login");


			var bodyContent = new Newtonsoft.Json.Linq.JObject()
			{
				{ "rendarioId", rendarioId },
				{ "password", password }
			};
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/login"));
			httpRequest.setJsonPayload(bodyContent);


			// Both handlers are built as named delegates so the same pair can go to either
			// execution path below.
			HttpRequest.SuccessJSON successJSON = (responseContentString, responseContentJson, responseHeaders) =>
			{
                Console.WriteLine("[API] Login response:\n" + responseContentString.Truncated(1024));
				var jwtToken = HttpRequest.GetHeaderValue(responseHeaders, "Authorization");
				onSuccess(jwtToken);
			};
			
			// Reads the failure body. When there is no body, an empty body or a blank status,
			// onFailed gets a null LoginErrorResponse. The two statuses checked below both map to
			// HorseAppAthleteAllowLogin, and any other status also gives null.
			HttpRequest.FailedJSON failedJSON = (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
			{
                Console.WriteLine("[API] Login request error:\n" + $"{httpStatusCode}\n{responseContentString}\n");

                if(responseContentJson == null || !responseContentJson.HasValues)
                {
                    onFailed(httpStatusCode, null);
                    return;
                }

                var status = responseContentJson.Value<string>("status");
                if(status.IsNullOrWhiteSpace())
                {
                    onFailed(httpStatusCode, null);
                    return;
                }


                if(status.Equals("HORSEAPP_ATHLETE_ALLOW_LOGIN") || status.Equals("HORSEAPP_UNAUTHORIZED_LOGIN"))
                {
                    // The date is read from the date field of the nested
                    // horseapp_athlete_allow_login_date object. The null-conditional leaves it
                    // null when that object is missing.
                    var dateAllowLogin = responseContentJson.Value<Newtonsoft.Json.Linq.JToken>("horseapp_athlete_allow_login_date")?.Value<DateTime>("date");
                    onFailed(httpStatusCode, new LoginErrorResponse() { MyErrorCode = LoginErrorResponse.ErrorCode.HorseAppAthleteAllowLogin, MyDateTime = dateAllowLogin });
                    return;
                }

                onFailed(httpStatusCode, null);
			};

			// makeRequestAsync chooses between HttpRequest.ExecuteAsync and ExecuteSync; the same
			// two callbacks are used either way.
			if(makeRequestAsync)
				httpRequest.ExecuteAsync(successJSON, failedJSON);
			else
				httpRequest.ExecuteSync(successJSON, failedJSON);
		}

		/// <summary>
		/// Passes false, so the request goes through ExecuteSync.
		/// </summary>
		public void LoginSync(string rendarioId, string password, Action<string> onSuccess, Action<System.Net.HttpStatusCode, LoginErrorResponse> onFailed)
		{
			Login(rendarioId, password, onSuccess, onFailed, false);
		}

		/// <summary>
		/// Passes true, so the request goes through ExecuteAsync.
		/// </summary>
		public void LoginAsync(string rendarioId, string password, Action<string> onSuccess, Action<System.Net.HttpStatusCode, LoginErrorResponse> onFailed)
		{
			Login(rendarioId, password, onSuccess, onFailed, true);
		}

		/// <summary>
		/// Sends a person's details to the mobile API's /account endpoint. dateBirth is formatted
		/// with Config.DateFormat, the country is sent as its CodeNoc, and each group is turned
		/// into a code through Config.GetPersonGroupCode. groups must not be null, since it is
		/// enumerated.
		/// </summary>
		public void MatchAccount(string firstName, string familyName, string email, DateTime dateBirth, Country competingCountry, List<Config.PersonGroup> groups, Action<bool, string> onSuccess, Action onFailed)
		{
			var bodyContent = new Newtonsoft.Json.Linq.JObject();
			bodyContent["firstName"] = firstName;
			bodyContent["familyName"] = familyName;
			bodyContent["email"] = email;
			bodyContent["dateBirth"] = dateBirth.ToString(Config.DateFormat);
			bodyContent["competingCountry"] = competingCountry?.CodeNoc;


			var groupCodes = new List<string>();
			// Codes keep the order of the groups list; an empty list sends an empty JSON array.
			groups.ForEach(personGroup => groupCodes.Add(Config.GetPersonGroupCode(personGroup)));
			bodyContent["groups"] = new Newtonsoft.Json.Linq.JArray(groupCodes.ToArray());

			var httpRequest = new HttpRequest(GetFullUrlForPath_MobileAPI("/account"), GetAuthorizationHeader(User.Instance.JWT));
			httpRequest.setJsonPayload(bodyContent);
			httpRequest.ExecuteAsync(
			(responseContentString, responseContentJson, responseHeaders) =>
			{
				var jResult = Newtonsoft.Json.Linq.JObject.Parse(responseContentString);
				jResult.TryGetValue("status", out Newtonsoft.Json.Linq.JToken jsonToken);
				jResult.TryGetValue("request", out Newtonsoft.Json.Linq.JToken jsonToken1);
				// matched is true only when status is exactly "OK". The request value is passed on
				// as a string, or as null when the field is absent.
				var matched = jsonToken.ToString().Equals("OK");
				var existingPersonRequest = jsonToken1?.ToString();

				onSuccess?.Invoke(matched, existingPersonRequest);
			},
			(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
			{
				onFailed?.Invoke();
			});
		}

		/// <summary>
		/// Sends the given jwt under "request" to /account/new. onSuccess gets true only when the
		/// response status is exactly "OK"; an HTTP failure calls onFailed with no detail.
		/// </summary>
		public void RequestNewAccountWithJWT(string jwt, Action<bool> onSuccess, Action onFailed)
		{
			var bodyContent = new Newtonsoft.Json.Linq.JObject();
			bodyContent["request"] = jwt;

			var httpRequest = new HttpRequest(GetFullUrlForPath_MobileAPI("/account/new"), GetAuthorizationHeader(User.Instance.JWT));
			httpRequest.setJsonPayload(bodyContent);
			httpRequest.ExecuteAsync(
			(responseContentString, responseContentJson, responseHeaders) =>
			{
				var jResult = Newtonsoft.Json.Linq.JObject.Parse(responseContentString);
				jResult.TryGetValue("status", out Newtonsoft.Json.Linq.JToken jsonToken);
				System.Console.WriteLine($"Match status {jsonToken}");
				var matched = jsonToken.ToString().Equals("OK");

				onSuccess?.Invoke(matched);
			},
			(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
			{
				onFailed?.Invoke();
			});
		}

        //                                  $'{{base_url}}/user/infos'
        public Task<TaskResult<RENDARIO.User.UserInformations>> GetUserInformations()
        {
            // Thin wrapper over GetAsync for the user information endpoint.
            var url = GetFullUrlForPath_HorseAppAPI("/user/infos");
            return GetAsync<RENDARIO.User.UserInformations>(url);
        }

        #endregion
        
        #region 2FA

		/// <summary>
		/// Asks the server to issue a 2FA code. The POST has no body and the response is not read.
		/// </summary>
		public void Request2FACode(Action onSuccess, Action<string> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/2fa/request"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
			httpRequest.ExecuteAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					onSuccess?.Invoke();
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
                    onError?.Invoke(new APIError(responseContentString, httpStatusCode).LocalizedMessage);
				});
		}

		/// <summary>
		/// Reports the server's valid flag. A body without that field, or one that deserializes to
		/// null, counts as false. Only HTTP failures reach onError.
		/// </summary>
		public void Verify2FACode(string code, Action<bool> onSuccess, Action<string> onError)
		{
			var bodyContent = new Newtonsoft.Json.Linq.JObject();
			bodyContent["code"] = code;
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/2fa/verification"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
			httpRequest.setJsonPayload(bodyContent);
			httpRequest.ExecuteAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					// The anonymous template { valid = false } supplies the shape and the default,
					// so a missing field stays false.
					var valid = Newtonsoft.Json.JsonConvert.DeserializeAnonymousType(responseContentString, new { valid = false })?.valid ?? false;
					onSuccess?.Invoke(valid);
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode).LocalizedMessage);
				});
		}

		#endregion

		#region Notification token

        //                                  $'{{base_url}}/mobile/token'
		public void SendNotificationToken(string notificationToken, string deviceTokenUid = null, Action<string> onSuccess = null, Action onFailed = null)
		{
			// deviceTokenUid is sent under "code" and may be null for a first registration. On
			// success the server's mobile_device_token_uid is handed to onSuccess as a string, or
			// as null if absent, and DeleteNotificationTokenWithCode can later remove the token
			// with it.
			var bodyContent = new Newtonsoft.Json.Linq.JObject();
			bodyContent["token"] = notificationToken;
			bodyContent["code"] = deviceTokenUid;
			// The system field is always sent as "android", whatever platform runs the code.
			bodyContent["system"] = "android";

			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/mobile/token"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
			httpRequest.setJsonPayload(bodyContent);
			httpRequest.ExecuteAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					var code = Newtonsoft.Json.Linq.JObject.Parse(responseContentString)?.GetValue("mobile_device_token_uid")?.ToString();
					onSuccess?.Invoke(code);
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onFailed?.Invoke();
				});
		}

        //                                  '{{base_url}}/mobile/token/{{code}}'
		public void DeleteNotificationTokenWithCode(string code, Action onSuccess = null, Action onFailed = null)
		{
			// The code is placed in the path as given; neither callback receives any detail.
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/mobile/token/{code}"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Delete };
			httpRequest.ExecuteAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					onSuccess?.Invoke();
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onFailed?.Invoke();
				});
		}
        
		#endregion

		#region Self certification

		/// <summary>
		/// Thin wrapper over GetAsync; the horse and the show are both path segments.
		/// </summary>
		public Task<TaskResult<SelfCertificationStatus>> GetSelfCertificationStatus(int horseUid, int showUid)
		{
			return GetAsync<SelfCertificationStatus>(GetFullUrlForPath_HorseAppAPI($"/self-certification/{horseUid}/{showUid}/status"));
		}

		/// <summary>
		/// Same behaviour as GetAsync&lt;List&lt;SelfCertification&gt;&gt;, written out with an
		/// explicit GET.
		/// </summary>
		public Task<TaskResult<List<SelfCertification>>> GetSelfCertificationsForHorse(int horseUid)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/self-certification/{horseUid}/all");
			var tsc = new TaskCompletionSource<TaskResult<List<SelfCertification>>>();

			var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Get };
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				try
				{
					var selfCertifications = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SelfCertification>>(responseContentString);
					tsc.SetResult(new TaskResult<List<SelfCertification>>()
					{
						Success = true,
						Result = selfCertifications
					});
				}
				catch (Exception)
				{
					tsc.SetResult(new TaskResult<List<SelfCertification>>()
					{
						Message = "error_occurred".t()
					});
				}
			}, (httpStatusCode, responseContentString, jToken, responseHeaders) =>
			{
				tsc.SetResult(new TaskResult<List<SelfCertification>>()
				{
					Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
				});
			});

			return tsc.Task;
		}

		/// <summary>
		/// Lists earlier users of the horse as SelfCertificationContact objects, with GetAsync's
		/// three outcomes.
		/// </summary>
		public Task<TaskResult<List<SelfCertificationContact>>> GetPreviousUsersForHorse(int horseUid)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/self-certification/{horseUid}/previous-users");
			var tsc = new TaskCompletionSource<TaskResult<List<SelfCertificationContact>>>();

			var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Get };
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				try
				{
					var contacts = Newtonsoft.Json.JsonConvert.DeserializeObject<List<SelfCertificationContact>>(responseContentString);
					tsc.SetResult(new TaskResult<List<SelfCertificationContact>>()
					{
						Success = true,
						Result = contacts
					});
				}
				catch (Exception)
				{
					tsc.SetResult(new TaskResult<List<SelfCertificationContact>>()
					{
						Message = "error_occurred".t()
					});
				}
			}, (httpStatusCode, responseContentString, jToken, responseHeaders) =>
			{
				tsc.SetResult(new TaskResult<List<SelfCertificationContact>>()
				{
					Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
				});
			});

			return tsc.Task;
		}

		/// <summary>
		/// Serializes the whole payload as the body, and HorseUid and ShowUid from the same payload
		/// form the path. The response body is ignored.
		/// </summary>
		public Task<TaskResult> PostNewSelfCertification(Payloads.PostNewSelfCertificationPayload payload)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/self-certification/{payload.HorseUid}/{payload.ShowUid}/new");
			var tsc = new TaskCompletionSource<TaskResult>();

			var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
			httpRequest.setJsonPayload(Newtonsoft.Json.JsonConvert.SerializeObject(payload));
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				tsc.SetResult(new TaskResult()
				{
					Success = true
				});
			}, (httpStatusCode, responseContentString, jToken, responseHeaders) =>
			{
				tsc.SetResult(new TaskResult()
				{
					Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
				});
			});

			return tsc.Task;
		}

		/// <summary>
		/// DELETE by self-certification uid; success means only that the server accepted it.
		/// </summary>
		public Task<TaskResult> DeleteSelfCertification(int selfCertificationUid)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/self-certification/{selfCertificationUid}");
			var tsc = new TaskCompletionSource<TaskResult>();

			var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Delete };
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				tsc.SetResult(new TaskResult()
				{
					Success = true
				});
			}, (httpStatusCode, responseContentString, jToken, responseHeaders) =>
			{
				tsc.SetResult(new TaskResult()
				{
					Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
				});
			});

			return tsc.Task;
		}

		#endregion

		#region My horses

		/// <summary>
		/// Parses the body as a JSON array and builds one Horse per element. An element that is not
		/// an object makes the cast throw, and the whole call then reports error_occurred instead
		/// of a partial list.
		/// </summary>
		public Task<TaskResult<List<Horse>>> GetMyHorses()
		{
			var tcs = new TaskCompletionSource<TaskResult<List<Horse>>>();

			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/my-horses"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Get };
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				try
				{
					var horses = new List<Horse>();
					foreach(Newtonsoft.Json.Linq.JObject horseJson in Newtonsoft.Json.Linq.JArray.Parse(responseContentString))
					{
						var horse = new Horse(horseJson);
						horses.Add(horse);
					}
					tcs.SetResult(new TaskResult<List<Horse>>()
					{
						Success = true,
						Result = horses
					});
				}
				catch(Exception e)
				{
					Console.WriteLine(e.Message);
					tcs.SetResult(new TaskResult<List<Horse>>()
					{
						Message = "error_occurred".t()
					});
				}
			}, (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
			{
				tcs.SetResult(new TaskResult<List<Horse>>()
				{
					Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
				});
			});

			return tcs.Task;
		}

		/// <summary>
		/// Posts the serialized payload; payload.HorseUid picks the horse in the path.
		/// </summary>
		public async Task PostMyHorsesAssociation(Payloads.PostMyHorsesAssociationPayload payload, Action onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/my-horses/{payload.HorseUid}/association"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
			httpRequest.setJsonPayload(Newtonsoft.Json.JsonConvert.SerializeObject(payload));

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					onSuccess?.Invoke();
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

		/// <summary>
		/// Removes one association by horse uid and association uid; the response body is not read.
		/// </summary>
		public async Task DeleteMyHorsesAssociation(int horseUid, int associationUid, Action onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/my-horses/{horseUid}/association/{associationUid}"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Delete };

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					onSuccess?.Invoke();
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

		/// <summary>
		/// A body that cannot be deserialized is reported through onError as
		/// APIError.ErrorOccured().
		/// </summary>
		public async Task GetMyHorsesAssociations(int horseUid, Action<List<PersonAssociated>> onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/my-horses/{horseUid}/associations"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Get };

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					try
					{
						var associations = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PersonAssociated>>(responseContentString);
						onSuccess?.Invoke(associations);
					}
					catch(Exception)
					{
						onError?.Invoke(APIError.ErrorOccured());
					}
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

		/// <summary>
		/// Both uids in the path come from the payload, which is also sent whole as the body.
		/// </summary>
		public async Task PostMyHorsesAssociationReport(Payloads.PostMyHorsesAssociationReportPayload payload, Action onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/my-horses/{payload.HorseUid}/association/{payload.AssociationUid}/report"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
			httpRequest.setJsonPayload(Newtonsoft.Json.JsonConvert.SerializeObject(payload));

			await httpRequest.ExecuteTaskAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					onSuccess?.Invoke();
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onError?.Invoke(new APIError(responseContentString, httpStatusCode));
				}
			);
		}

		#endregion

		#region Temperature check

		/// <summary>
		/// Thin wrapper over GetAsync for one show's overview list.
		/// </summary>
		public Task<TaskResult<List<RENDARIO.TemperatureCheckOverview>>> GetTemperatureCheckOverviews(int showUid)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/shows/{showUid}/temperature-check/overview");
			return GetAsync<List<RENDARIO.TemperatureCheckOverview>>(url);
		}

		/// <summary>
		/// Builds all three query parameters every time. For example, showUid 12, mobileView "list"
		/// and no action give
		/// /shows/12/temperature-check/horses?stats=1&amp;mobile_view=list&amp;mobile_action=, so a
		/// null mobileAction still sends an empty value. Values are not URL-encoded.
		/// </summary>
		public Task<TaskResult<List<RENDARIO.TemperatureCheckScannedHorse>>> GetTemperatureCheckScannedHorses(int showUid, string mobileView, string mobileAction = null, bool withoutStats = false)
		{
			var statsParameter = withoutStats ? "stats=0" : "stats=1";
			var mobileViewParameter = "mobile_view=" + mobileView;
			var mobileActionParameter = "mobile_action=" + mobileAction;
			var path = $"/shows/{showUid}/temperature-check/horses?{statsParameter}&{mobileViewParameter}&{mobileActionParameter}";
			var url = GetFullUrlForPath_HorseAppAPI(path);
			return GetAsync<List<RENDARIO.TemperatureCheckScannedHorse>>(url);
		}

		/// <summary>
		/// Thin wrapper over GetAsync for one show.
		/// </summary>
		public Task<TaskResult<List<RENDARIO.TemperatureCheckDaily>>> GetTemperatureCheckDaily(int showUid)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/shows/{showUid}/temperature-check/daily");
			return GetAsync<List<RENDARIO.TemperatureCheckDaily>>(url);
		}

		/// <summary>
		/// Lists the horse's recorded temperatures. A deserialization failure is logged and
		/// reported as error_occurred.
		/// </summary>
		public Task<TaskResult<List<HorseTemperature>>> GetHorseTemperatures(int horseUid)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/horse/{horseUid}/temperatures");
			var tsc = new TaskCompletionSource<TaskResult<List<HorseTemperature>>>();

			var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Get };
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				try
				{
					var temperatures = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HorseTemperature>>(responseContentString);
					tsc.SetResult(new TaskResult<List<HorseTemperature>>()
					{
						Success = true,
						Result = temperatures
					});
				}
				catch(Exception e)
				{
					Console.WriteLine(e.Message);
					tsc.SetResult(new TaskResult<List<HorseTemperature>>()
					{
						Message = "error_occurred".t()
					});
				}
			}, (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
			{
				tsc.SetResult(new TaskResult<List<HorseTemperature>>()
				{
					Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
				});
			});

			return tsc.Task;
		}

		/// <summary>
		/// Posts the serialized payload to the horse's temperature collection; success means only
		/// that the server accepted it.
		/// </summary>
		public Task<TaskResult> PostHorseTemperature(Payloads.PostHorseTemperaturePayload payload)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/horse/{payload.HorseUid}/temperature");
			var tcs = new TaskCompletionSource<TaskResult>();

			var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
			httpRequest.setJsonPayload(Newtonsoft.Json.JsonConvert.SerializeObject(payload));
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				tcs.SetResult(new TaskResult()
				{
					Success = true
				});
			}, (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
			{
				tcs.SetResult(new TaskResult()
				{
					Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
				});
			});

			return tcs.Task;
		}

		/// <summary>
		/// PATCHes one temperature record, passing the same false flag to setJsonPayload as
		/// ScanUpdateMovementType does.
		/// </summary>
		public Task<TaskResult> PatchHorseTemperature(Payloads.PatchHorseTemperaturePayload payload)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/horse/{payload.HorseUid}/temperature/{payload.TemperatureUid}");
			var tcs = new TaskCompletionSource<TaskResult>();

			var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Patch };
			httpRequest.setJsonPayload(Newtonsoft.Json.JsonConvert.SerializeObject(payload), false);
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				tcs.SetResult(new TaskResult()
				{
					Success = true
				});
			}, (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
			{
				tcs.SetResult(new TaskResult()
				{
					Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
				});
			});

			return tcs.Task;
		}

		#endregion

		#region Horses

		/// <summary>
		/// Groups sanctions by offense block, with no block number grouped under -1, in ascending
		/// block order. Each group is keyed by "start-end" from its first sanction's block dates, and
		/// groups sharing a key are joined in block order; a
		/// missing date leaves that side empty, for example "-" when both are missing.
		/// </summary>
		public async Task<TaskResult<Dictionary<string, List<Sanction>>>> GetSanctions(int horseUid)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/horse/{horseUid}/sanctions");
			var returnedTaskResult = new TaskResult<Dictionary<string, List<Sanction>>>();

			// Failures from GetAsync pass straight through: its Message is copied first, and
			// Result stays null unless the call succeeded.
			var sanctionsResult = await GetAsync<List<Sanction>>(url);
			returnedTaskResult.Message = sanctionsResult.Message;

			if(sanctionsResult?.Success == true)
			{
				// First pass: one list per offense block, ordered by block number. Sanctions
				// without a block number are gathered under -1, so they come before positive block
				// numbers. For example, blocks 2, null, 2, 1 give lists for -1, 1 and 2.
				var sanctionsByBlock = sanctionsResult.Result
					.GroupBy(sanction => sanction.OffenseBlockNo ?? -1)
					.OrderBy(newGroup => newGroup.Key)
					.Select(newGroup => newGroup?.ToList());

				returnedTaskResult.Success = true;
				// FirstOrDefault never returns null here, because every list from the first pass
				// has at least one sanction. Only that first sanction's dates label the list, so a
				// block whose sanctions carry different dates is keyed by its first one.
				returnedTaskResult.Result = sanctionsByBlock?.GroupBy(sanctions =>
					sanctions.FirstOrDefault().OffenseBlockDateStart?.Formatted(DateTimeFormatStyleEnum.DefaultDateOnly)
					+ "-"
					+ sanctions.FirstOrDefault().OffenseBlockDateEnd?.Formatted(DateTimeFormatStyleEnum.DefaultDateOnly))
					.ToDictionary(sameKey => sameKey.Key, sameKey => sameKey.SelectMany(sanctions => sanctions).ToList());
			}

			return returnedTaskResult;
		}

		/// <summary>
		/// Deserializes the horse's details for one show, with GetAsync's three outcomes.
		/// </summary>
		public Task<TaskResult<InfosForHorseInShow>> GetInfosForHorseInShow(int horseUid, int showUid)
		{
			var url = GetFullUrlForPath_HorseAppAPI($"/horse/{horseUid}/show/{showUid}/infos");
			var tsc = new TaskCompletionSource<TaskResult<InfosForHorseInShow>>();

			var httpRequest = new HttpRequest(url, GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Get };
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				try
				{
					var infos = Newtonsoft.Json.JsonConvert.DeserializeObject<InfosForHorseInShow>(responseContentString);
					tsc.SetResult(new TaskResult<InfosForHorseInShow>()
					{
						Success = true,
						Result = infos
					});
				}
				catch (Exception)
				{
					tsc.SetResult(new TaskResult<InfosForHorseInShow>()
					{
						Message = "error_occurred".t()
					});
				}
			}, (httpStatusCode, responseContentString, jToken, responseHeaders) =>
			{
				tsc.SetResult(new TaskResult<InfosForHorseInShow>()
				{
					Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
				});
			});

			return tsc.Task;
		}

		/// <summary>
		/// Holds the search currently in flight, so the next SearchHorse call can abort it.
		/// </summary>
		private HttpRequest searchHorseRequest;
		/// <summary>
		/// Each new search aborts the previous request before it starts, so an earlier query's
		/// request is abandoned in favour of the latest one. searchText must not be null, because
		/// it is trimmed.
		/// </summary>
		public void SearchHorse(string searchText, Action<List<Horse>> onSuccess, Action<string> onFailed)
		{
			if(searchHorseRequest != null)
			{
				searchHorseRequest.Abort();
				searchHorseRequest = null;
			}

			Console.WriteLine("[API] Search Horse: " + searchText);

			// Only surrounding whitespace is removed; the query goes to the mobile API under the
			// key "q".
			var bodyContent = new Newtonsoft.Json.Linq.JObject { { "q", searchText.Trim() } };

			searchHorseRequest = new HttpRequest(GetFullUrlForPath_MobileAPI("/horse/search"), GetAuthorizationHeader(User.Instance.JWT));
			searchHorseRequest.setJsonPayload(bodyContent);
			searchHorseRequest.ExecuteAsync(
			(responseContentString, responseContentJson, responseHeaders) =>
			{
				Console.WriteLine("[API] Search Horse response:\n" + responseContentString.Truncated(1024));

				var horses = new List<Horse>();
				// Every array element must be a JSON object; each one becomes a Horse, in response
				// order.
				foreach(Newtonsoft.Json.Linq.JObject horseJson in Newtonsoft.Json.Linq.JArray.Parse(responseContentString))
				{
					var horse = new Horse(horseJson);
					horses.Add(horse);
				}
				onSuccess(horses);
			},
			(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
			{
				Console.WriteLine("[API] Search Horse request error:\n" + $"{httpStatusCode}\n{responseContentString}\n");
				// onFailed gets text built from the status code and the truncated body, not a
				// localized message.
				onFailed(string.Format("Code {0}: {1}", httpStatusCode, responseContentString?.Truncated()));
			});
		}
        
        //                                  '{{base_url}}/horse/{{horse_uid}}'
        public void GetHorseByUID(int horseUID, Action<Horse> onSuccess, Action onFailed)
        {
            // Only a NullReferenceException while building the Horse is turned into onFailed. An
            // HTTP failure also calls onFailed, with no detail.
            var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horseUID}"), GetAuthorizationHeader(User.Instance.JWT));
            httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
            {
                try
                {
                    var horse = new Horse(Newtonsoft.Json.Linq.JObject.Parse(responseContentString));
                    onSuccess(horse);
                }
                catch(NullReferenceException)
                {
                    onFailed();
                }
                
            }, (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
            {
                onFailed();
            });
        }

        //                                  '{{base_url}}/horse/{{horse_uid}}'
        public Task<TaskResult<Horse>> GetHorseByUIDAsync(int horseUID)
        {
			// Task form of GetHorseByUID with the same exception handling. It returns the generic
			// message on a NullReferenceException and APIError's message on an HTTP failure.
			var tsc = new TaskCompletionSource<TaskResult<Horse>>();

			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horseUID}"), GetAuthorizationHeader(User.Instance.JWT));
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				try
				{
					var horse = new Horse(Newtonsoft.Json.Linq.JObject.Parse(responseContentString));
					tsc.SetResult(new TaskResult<Horse>()
					{
						Success = true,
						Result = horse
					});
				}
                catch(NullReferenceException)
                {
					tsc.SetResult(new TaskResult<Horse>()
                    {
						Message = "error_occurred".t()
					});
                }

			}, (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
			{
				tsc.SetResult(new TaskResult<Horse>()
                {
					Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
				});
			});

			return tsc.Task;
        }

		/// <summary>
		/// Looks up a horse by barcode on the mobile API and uses the first match. A non-empty
		/// array gives onSuccess with that horse, and an empty array gives onFailed(false,
		/// details). A 404 gives onSuccess(null), meaning no horse, and any other status gives
		/// onFailed with true only for 403.
		/// </summary>
		public void GetHorseByBarcode(string barcode, Action<Horse> onSuccess, Action<bool, string> onFailed)
		{
			var bodyContent = new Newtonsoft.Json.Linq.JObject();
			bodyContent["b"] = barcode;
			var httpRequest = new HttpRequest(GetFullUrlForPath_MobileAPI("/horse/search/barcode"), GetAuthorizationHeader(User.Instance.JWT));
			httpRequest.setJsonPayload(bodyContent);
			httpRequest.ExecuteAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					var jResults = Newtonsoft.Json.Linq.JArray.Parse(responseContentString);

					if(jResults != null && jResults.Any())
					{
						var horse = new Horse((Newtonsoft.Json.Linq.JObject)jResults.FirstOrDefault());
						Console.WriteLine("Horse: " + horse.RendarioId);
						onSuccess(horse);
					}
					else
					{
						onFailed(false, "Details " + responseContentString?.Truncated());
					}
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					if(httpStatusCode == System.Net.HttpStatusCode.NotFound)
					{
						onSuccess(null);
					}
					else
					{
						onFailed(httpStatusCode == System.Net.HttpStatusCode.Forbidden, string.Format("Code {0}: {1}", httpStatusCode, responseContentString?.Truncated()));
					}
				});
		}

		/// <summary>
		/// Builds the scan body from the GPS fields and the device id, then adds optional keys.
		/// location_method is added when given. microchip is added when chipID has text; otherwise
		/// horse_uid is added, plus the unable-to-scan reason if given. show_uid and movement_type
		/// are added when given. For example, an empty chipID with horseUid 5 sends horse_uid 5 and
		/// no microchip key.
		/// </summary>
		public void PostHorseScan(string chipID, double locationLatitude, double locationLongitude, string locationCountry, string locationCity, string deviceId, int? horseUid, int? showUid, Enums.UnableToScanEnum? unableToScanReason, Enums.LocationMethodEnum? locationMethod, Action<Horse> onSuccess, Action<System.Net.HttpStatusCode> onFailed, Scan.MovementTypeEnum? movementType = null)
		{
			var bodyContent = new Newtonsoft.Json.Linq.JObject
			{
				{ "gps_lat", locationLatitude },
				{ "gps_lng", locationLongitude },
				{ "gps_location_country", locationCountry },
				{ "gps_location_city", locationCity },
				{ "device_id", deviceId }
			};

			if(locationMethod != null) bodyContent.Add("location_method", locationMethod.ToKeyString());

			// An empty or null chipID switches the body from a microchip scan to a scan that
			// identifies the horse by uid.
			if(string.IsNullOrEmpty(chipID))
			{
				bodyContent.Add("horse_uid", horseUid);
				if(unableToScanReason != null) bodyContent.Add("unable_to_scan_reason", unableToScanReason.ToKeyString());
			}
			else
			{
				bodyContent.Add("microchip", chipID);
			}

			if(showUid != null) bodyContent.Add("show_uid", showUid);
			
			if(movementType != null) bodyContent.Add("movement_type", movementType.Value.ToKey());

			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/horse/scan"), GetAuthorizationHeader(User.Instance.JWT));
			httpRequest.setJsonPayload(bodyContent);
			httpRequest.ExecuteAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					// The response is parsed as a horse object and passed to
					// ReplaceLocalScanWithAPILastScan before onSuccess, so that helper sees the
					// server's horse first. onSuccess must not be null.
					var horse = new Horse((Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.Linq.JToken.Parse(responseContentString));
					ObdeTix.Helpers.BluetoothHelper.ReplaceLocalScanWithAPILastScan(horse);
					onSuccess.Invoke(horse);
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onFailed(httpStatusCode);
				});
		}

		/// <summary>
		/// With getFromCacheIfPossible and a cached entry, the stored JSON is applied to the horse
		/// and onSuccess runs at once, with no request. Otherwise the documents are fetched and
		/// applied with the two update flags, and the raw JSON is cached. The passed horse is
		/// changed in place, and the same object is handed to onSuccess.
		/// </summary>
		public void GetHorseDocuments(Horse horse, Action<Horse> onSuccess, Action onFailed, bool updateDocuments = true, bool updateDocumentsParts = true, bool getFromCacheIfPossible = false)
		{
			if(getFromCacheIfPossible && horsesDocumentsCache.ContainsKey(horse.HorseUid))
			{
				var jobj = horsesDocumentsCache[horse.HorseUid];
				horse.UpdateProperties(jobj, updateDocuments, updateDocumentsParts);
				onSuccess?.Invoke(horse);
				return;
			}

			// The :D format specifier writes HorseUid as plain decimal digits in the mobile API
			// path.
			var httpRequest = new HttpRequest(GetFullUrlForPath_MobileAPI($"/horse/{horse.HorseUid:D}/documents"), GetAuthorizationHeader(User.Instance.JWT));
			httpRequest.ExecuteAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					var jobj = (Newtonsoft.Json.Linq.JObject)responseContentJson;
					horse.UpdateProperties(jobj, updateDocuments, updateDocumentsParts);
					// The cache entry is overwritten on every successful fetch, even when
					// getFromCacheIfPossible was false, so later cached reads see the newest
					// response.
					horsesDocumentsCache[horse.HorseUid] = jobj;
					onSuccess?.Invoke(horse);
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					onFailed?.Invoke();
				});
		}

		/// <summary>
		/// Returns Success false with no message when the part has no Url. Otherwise DataManager's
		/// file store is checked first, keyed by the Url, and the file is downloaded only on a
		/// miss. The bytes are then saved under the same key, so the next call for that Url needs
		/// no request.
		/// </summary>
		public Task<TaskResult<byte[]>> DownloadHorseDocumentPart(HorseDocumentPart horseDocumentPart)
		{
			var tcs = new TaskCompletionSource<TaskResult<byte[]>>();

			if(horseDocumentPart.Url == null)
			{
				tcs.SetResult(new TaskResult<byte[]>()
                {
					Success = false
				});
				return tcs.Task;
			}

			// Look for file on cache
			var file = DataManager.Instance.GetFile(horseDocumentPart.Url);
			if(file != null)
			{
				tcs.SetResult(new TaskResult<byte[]>()
				{
					Success = true,
					Result = file
				});
				return tcs.Task;
			}

			// The part's Url is used directly, not joined to a base address, and the byte
			// callbacks are used instead of the JSON ones.
			var httpRequest = new HttpRequest(horseDocumentPart.Url, GetAuthorizationHeader(User.Instance.JWT));
			httpRequest.ExecuteAsync(
				(documentPartBytes, responseHeaders) =>
				{
					DataManager.Instance.SaveFile(horseDocumentPart.Url, documentPartBytes);
					tcs.SetResult(new TaskResult<byte[]>()
                    {
						Success = true,
						Result = documentPartBytes
					});
				},
				(httpStatusCode, responseContentString, responseHeaders) =>
				{
					tcs.SetResult(new TaskResult<byte[]>()
                    {
						Success = false,
						Message = new APIError(responseContentString, httpStatusCode).LocalizedMessage
					});
				});

			return tcs.Task;
		}

		/// <summary>
		/// Uploads one document file as multipart data to the mobile API's horseDocument endpoint,
		/// with gender_code in the JSON part. Status on horseDocumentPart moves through Uploading
		/// while bytes flow, Uploaded once all expected bytes are sent, Finished when the server
		/// accepts, and None on failure.
		/// </summary>
		public void UploadHorseDocumentPart(HorseDocumentPart horseDocumentPart, byte[] documentBytes, string filename, Action onSuccess, Action<System.Net.HttpStatusCode> onFailed)
		{
			var bodyContent = new Newtonsoft.Json.Linq.JObject();
			bodyContent["gender_code"] = horseDocumentPart?.HorseIdentityGender?.GenderCode;

			var httpRequest = new HttpRequest(GetFullUrlForPath_MobileAPI($"/documents/horseDocument/{horseDocumentPart?.HorseDocument?.HorseDocumentUid:D}"), GetAuthorizationHeader(User.Instance.JWT));
			httpRequest.setImageData(new ImageDataToSend(documentBytes, null, filename), (bytes, totalBytes, totalBytesExpected) =>
			{
				// Falls back to the array length when the transport reports an expected total of
				// 0, so the comparison and the progress ratio below have a real total.
				if(totalBytesExpected == 0 && documentBytes != null)
				{
					totalBytesExpected = documentBytes.Length;
				}

				// With 1024 bytes expected, 512 sent sets Uploading and a progress of 0.5, and
				// 1024 sent sets Uploaded and a progress of 1. Each status is assigned only when
				// it changes.
				if(totalBytes == totalBytesExpected && horseDocumentPart.UploadStatus != HorseDocumentPart.DocumentUploadStatus.Uploaded)
				{
					horseDocumentPart.UploadStatus = HorseDocumentPart.DocumentUploadStatus.Uploaded;
				}
				else if(horseDocumentPart.UploadStatus != HorseDocumentPart.DocumentUploadStatus.Uploading)
				{
					horseDocumentPart.UploadStatus = HorseDocumentPart.DocumentUploadStatus.Uploading;
				}
				horseDocumentPart.UploadProgress = totalBytes / (float)totalBytesExpected;
			});

			httpRequest.setJsonPayload(bodyContent);
			httpRequest.ExecuteAsync(
				(responseContentString, responseContentJson, responseHeaders) =>
				{
					// Drops this closure's reference to the uploaded bytes once the request has
					// ended, on both paths.
					documentBytes = null;
					horseDocumentPart.UploadStatus = HorseDocumentPart.DocumentUploadStatus.Finished;
					onSuccess?.Invoke();
				},
				(httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
				{
					documentBytes = null;
					horseDocumentPart.UploadStatus = HorseDocumentPart.DocumentUploadStatus.None;
					onFailed?.Invoke(httpStatusCode);
				});
		}

        /// <summary>
        /// Static, so callers of the two recent-horse methods below share it, independent of the
        /// API instance.
        /// </summary>
        private static readonly HorseService _horseService = new HorseService(new HorseRepository());

        /// <summary>
        /// Returns the recent-horses dictionary with this horse as the newest entry under
        /// DateTime.UtcNow. Entries are keyed by consultation time, so any existing entry with the
        /// same HorseUid is removed first. If more than HORSES_CONSULTATION_LIMIT then remain,
        /// entries are sorted newest first and everything from index 50 on is removed; with 51
        /// entries only the oldest goes. Nothing here writes the dictionary back through
        /// _horseService.
        /// </summary>
        public static async Task<Dictionary<DateTime, Horse>> HorseConsultation(Horse horse)
        {
            // Recover all recents horses
            var recentHorses = await _horseService.GetRecentHorses();

            // Delete this horse if already recorded, to re-create it with an updated date
            var itemKeysToDelete = recentHorses.Where(item => item.Value.HorseUid == horse.HorseUid).Select(item => item.Key).ToArray();
            foreach(var itemKey in itemKeysToDelete)
            {
                recentHorses.Remove(itemKey);
            }

            // Added after the removals, so a horse consulted again appears once, with only its
            // latest time.
            recentHorses.Add(DateTime.UtcNow, horse);

            // Remove eventual old value
            if(recentHorses.Count > HORSES_CONSULTATION_LIMIT)
            {
                var sortedRecentHorses =
                    from item in recentHorses
                    orderby item.Key descending 
                    select item;

                var horseRecentsToRemove = sortedRecentHorses.ToArray();

                // Indices below the limit are the newest entries and are kept; every later index
                // in the newest-first array is removed.
                for(int i = HORSES_CONSULTATION_LIMIT; i < horseRecentsToRemove.Count(); i++)
                {
                    var item = horseRecentsToRemove[i];
                    recentHorses.Remove(item.Key);
                }
            }

            return recentHorses;
        }

        /// <summary>
        /// Removes only the first entry found for this horse. default(DateTime) stands for "not
        /// found", since FirstOrDefault yields it when nothing matches.
        /// </summary>
        public static async Task<Dictionary<DateTime, Horse>> RemoveRecentHorseConsultation(Horse horse)
        {
            var recentHorses = await _horseService.GetRecentHorses();

            var horseConsultationKeyToRemove = recentHorses.Where(item => item.Value.HorseUid == horse.HorseUid).Select(item => item.Key).FirstOrDefault();
            if(horseConsultationKeyToRemove != default(DateTime))
            {
                recentHorses.Remove(horseConsultationKeyToRemove);
            }

            return recentHorses;
        }

		/// <summary>
		/// Downloads the countries list without an authorization header, writes it to
		/// Config.LocalCountriesFile, and calls onSuccess only when the write succeeds. On an HTTP
		/// failure an existing local file is kept and onFailed is called. With no local file, the
		/// embedded countries.json resource is copied there first and onFailed is still called, so
		/// onFailed means only that the download did not succeed.
		/// </summary>
		public void DownloadCountries(Action onSuccess, Action onFailed)
		{
			var httpRequest = new HttpRequest(Config.UrlCountriesList);
			httpRequest.execute(
				(responseContentBytes, responseHeaders) =>
				{
					try
					{
						System.IO.File.WriteAllBytes(Config.LocalCountriesFile, responseContentBytes);
					}
					catch
					{
						onFailed();
						return;
					}

					onSuccess();
				},
				(httpStatusCode, responseContentString, responseHeaders) =>
				{
					if(System.IO.File.Exists(Config.LocalCountriesFile))
					{
						onFailed();
						return;
					}

					// Copy countries.json from app resources to app local folder
					var assembly = System.Reflection.Assembly.GetExecutingAssembly();
					var resourceName = $"countries.json";
					// Reads the embedded resource into a buffer sized to the stream length and
					// writes it to the same local path a successful download would use.
					using(var stream = assembly.GetManifestResourceStream(resourceName))
					{
						var bytes = new byte[stream.Length];
						stream.Read(bytes, 0, bytes.Length);

						try
						{
							System.IO.File.WriteAllBytes(Config.LocalCountriesFile, bytes);
						}
						catch
						{
							onFailed();
							return;
						}
						onFailed();
					}
				}
			);
		}

		/// <summary>
		/// The Person object is converted to JSON with JToken.FromObject, so its serialized
		/// property names form the request body.
		/// </summary>
		public void CreateVetAccount(Person person, Action onSuccess, Action<string> onError)
		{
			var body = Newtonsoft.Json.Linq.JToken.FromObject(person);
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/account/vet"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
			httpRequest.setJsonPayload(body);
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				onSuccess();
			},
			(httpStatusCode, responseContentString, jToken, responseHeaders) =>
			{
				onError?.Invoke(new APIError(responseContentString, httpStatusCode).LocalizedMessage);
			});
		}

		/// <summary>
		/// Same fallback scheme as DownloadCountries for the local config file, except that the
		/// request carries the bearer header and an existing local file is deleted before the new
		/// bytes are written.
		/// </summary>
		public void DownloadHorseAppConfigFile(Action onSuccess, Action onFailed)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/horseapp_config.json"), GetAuthorizationHeader(User.Instance.JWT));
			httpRequest.execute(
				(responseContentBytes, responseHeaders) =>
				{
					try
					{
						if(System.IO.File.Exists(Config.LocalHorseAppConfigFile)) System.IO.File.Delete(Config.LocalHorseAppConfigFile);
						System.IO.File.WriteAllBytes(Config.LocalHorseAppConfigFile, responseContentBytes);
					}
					catch
					{
						onFailed();
						return;
					}

					onSuccess();
				},
				(httpStatusCode, responseContentString, responseHeaders) =>
				{
					if(System.IO.File.Exists(Config.LocalHorseAppConfigFile))
					{
						onFailed();
						return;
					}

					// Copy horseapp_config.json from app resources to app local folder
					var assembly = System.Reflection.Assembly.GetExecutingAssembly();
					var resourceName = $"horseapp_config.json";
					using(var stream = assembly.GetManifestResourceStream(resourceName))
					{
						var bytes = new byte[stream.Length];
						stream.Read(bytes, 0, bytes.Length);


						try
						{
							System.IO.File.WriteAllBytes(Config.LocalHorseAppConfigFile, bytes);
						}
						catch
						{
							onFailed();
							return;
						}
						onFailed();
					}
				}
			);
		}

		/// <summary>
		/// The measurement is serialized to a JSON string. When CertificateFile is set, it is
		/// attached as the certificate_file part of the same request. The response is parsed into
		/// the updated Horse that is handed to onSuccess.
		/// </summary>
		public void SendPonyMeasurement(PonyMeasurement ponyMeasurement, int horseUid, Action<Horse> onSuccess, Action<APIError> onError)
		{
			var body = Newtonsoft.Json.JsonConvert.SerializeObject(ponyMeasurement);
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI($"/horse/{horseUid}/pony_measurement"), GetAuthorizationHeader(User.Instance.JWT)) { HttpMethod = HttpMethod.Post };
			if(ponyMeasurement.CertificateFile != null) httpRequest.setImageData(new ImageDataToSend(ponyMeasurement.CertificateFile, "certificate_file"));
			httpRequest.setJsonPayload(body);

			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				var horse = new Horse(Newtonsoft.Json.Linq.JObject.Parse(responseContentString));
				Console.WriteLine($"SendPonyMeasurement: {horse?.HorseUid}");
				onSuccess(horse);

			}, (httpStatusCode, responseContentString, jToken, responseHeaders) =>
			{
				onError?.Invoke(new APIError(responseContentString, httpStatusCode));
			});
		}

		/// <summary>
		/// Deserializes the session list straight into onSuccess, which must not be null.
		/// </summary>
		public void GetPonyMeasurementSessions(Action<List<PonyMeasurementSession>> onSuccess, Action<APIError> onError)
		{
			var httpRequest = new HttpRequest(GetFullUrlForPath_HorseAppAPI("/pony_measurement/sessions"), GetAuthorizationHeader(User.Instance.JWT));
			httpRequest.ExecuteAsync((responseContentString, responseContentJson, responseHeaders) =>
			{
				var sessions = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PonyMeasurementSession>>(responseContentString);
				onSuccess(sessions);
			}, (httpStatusCode, responseContentString, responseContentJson, responseHeaders) =>
			{
				onError?.Invoke(new APIError(responseContentString, httpStatusCode));
			});
		}
		#endregion

		#region API Errors

		/// <summary>
		/// Turns a failed response into a message for display and a Type that callers can branch
		/// on. Parse errors inside the constructor are swallowed, so a body in any shape still
		/// yields an error object.
		/// </summary>
		public class APIError
		{
			public enum ErrorType
			{
				Other,
				VaccinationNotRelatedToPreviousCourse,
				InvalidDateTest,
				InvalidTemperature
			}

			public ErrorType Type { get; }

			public System.Nullable<System.Net.HttpStatusCode> StatusCode { get; }

			public string LocalizedMessage { get; }

			/// <summary>
			/// Raw message key from the body, or null when the body could not be read; it also
			/// decides Type.
			/// </summary>
			public string MessageKey { get; }

            /// <summary>
            /// Message keys that the constructor's switch maps to a specific ErrorType.
            /// </summary>
            private const string _vaccinationNotRelatedToPreviousCourse = "api_vaccinationNotRelatedToPreviousCourse";
            private const string _invalidDateTest = "api_invalidDateTest";
            private const string _invalidTemperature = "api_invalidTemperature";

			/// <summary>
			/// Picks the message by priority, from lowest to highest: the generic error_occurred
			/// text, then a fallback message from the body, then the translation of the body's key
			/// when it is not blank and differs from the key itself. Any 403 overrides all of these
			/// with the unauthorized text, whatever the body says.
			/// </summary>
			public APIError(string responseContentString, System.Nullable<System.Net.HttpStatusCode> statusCode)
			{
                StatusCode = statusCode;
                // Set before parsing, so it remains when the body is null, is not JSON, or has no
                // usable key.
                LocalizedMessage = "error_occurred".t();
				try
				{
					var errorMessagePayload = Newtonsoft.Json.JsonConvert.DeserializeObject<DalviZo.Payloads.ErrorMessagePayload>(responseContentString);

                    MessageKey = errorMessagePayload?.MessageKey;
					var translatedMessage = MessageKey?.t();
					// A translation equal to the key counts as no translation, so the server's
					// fallback text is used instead.
					if(!string.IsNullOrWhiteSpace(translatedMessage) && !MessageKey.Equals(translatedMessage))
					{
						LocalizedMessage = translatedMessage;
					}
					else if(!string.IsNullOrWhiteSpace(errorMessagePayload?.LocalisedFallbackMessage))
					{
						LocalizedMessage = errorMessagePayload.LocalisedFallbackMessage;
					}
				}
				catch(Exception){}

				if(statusCode == System.Net.HttpStatusCode.Forbidden)
				{
					LocalizedMessage = "unauthorized_error_message".t();
				}

				// Type follows MessageKey even when a 403 replaced the message, and a null or
				// unknown key gives Other. For example, "api_invalidTemperature" gives
				// InvalidTemperature.
				switch(MessageKey)
				{
					case _vaccinationNotRelatedToPreviousCourse:
						Type = ErrorType.VaccinationNotRelatedToPreviousCourse;
						break;

					case _invalidDateTest:
						Type = ErrorType.InvalidDateTest;
						break;

					case _invalidTemperature:
						Type = ErrorType.InvalidTemperature;
						break;

					default:
						Type = ErrorType.Other;
						break;
				}
			}

			/// <summary>
			/// Builds an error with no body and no status, which leaves the generic error_occurred
			/// message and Type Other.
			/// </summary>
			public static APIError ErrorOccured()
			{
				return new APIError(null, null);
			}
		}

		#endregion
	}
}
