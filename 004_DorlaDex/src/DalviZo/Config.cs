/*
 * Central static settings and shared state for the app. Constants and read-only TimeSpans define
 * timeouts, session lengths and date formats. URL properties combine environment variables with
 * built-in defaults, and path properties place local JSON and PDF files in the Personal special
 * folder. LoadHorseAppConfigFile fills the mutable fields BtDevices, LocationAppConfig and
 * TemperatureAppConfig from the local config file, so code that reads them before a load sees an
 * empty list or nulls. The location cache keeps the last request time and ScanLocation in memory,
 * mirrors them into SecureStorage, and reloads them lazily after a restart.
 */
using DalviZo.RENDARIO;
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using System.Threading;

namespace DalviZo
{
    public class Config
    {
        /// <summary>
        /// These three values are in milliseconds; 2000 is two seconds.
        /// </summary>
        public const int FileUploadEndWaitingTimeInMillisecond = 1000;
        public const int FileUploadIntervalTimeInMillisecond = 2000;
        public const int IntervalTimeInMillisecondForSearch = 2000;
        
        /// <summary>
        /// Timeouts in seconds. ScanReadTimeoutSeconds and LocationTimeoutSeconds also seed the
        /// TimeSpan fields below, so changing them changes those too.
        /// </summary>
        public const int BluetoothTimeoutSeconds = 10;
        public const int ScanReadTimeoutSeconds = 12;
        public const int LocationTimeoutSeconds = 10;

        /// <summary>
        /// 1800 seconds is 30 minutes; both values also feed the matching TimeSpan fields.
        /// </summary>
        public const int User2FASessionDurationSeconds = 1800;
        public const int HorseSessionDurationSeconds = 1800;
        
        public static string TermsAndConditionsUrl = "https://www.federation.example/terms-conditions";
        public static string PrivacyPolicyUrl = "https://www.federation.example/privacy-policy";
        
        /// <summary>
        /// Format strings for DateTime.ToString. "d" is the culture's short date pattern, so
        /// AutomaticDateFormat output varies with the current culture, while the other three are
        /// fixed layouts.
        /// </summary>
        public static string DateFormat = "yyyy-MM-dd";
        public static string ReverseDateFormatWithHour = "dd-MM-yyyy - HH:mm:ss";
        public static string ReverseDateFormatDateOnly = "dd-MM-yyyy";
        public static string AutomaticDateFormat = "d";

        /// <summary>
        /// Read once when the class is initialized. The HORSEAPP_S3_URL environment variable wins,
        /// otherwise the built-in bucket address is used; UrlCountriesList is built from this
        /// field.
        /// </summary>
        public static string AmazonS3BucketUrl = Environment.GetEnvironmentVariable("HORSEAPP_S3_URL") ?? "https://s3-eu-west-1.amazonaws.com/example-sportapp";

        public static string RENDARIOCampusBannerUrl = "https://campus.federation.example";
        
        /// <summary>
        /// Built from the integer constants above, so each TimeSpan stays in step with its
        /// constant.
        /// </summary>
        public static readonly TimeSpan ScanReadTimeout = TimeSpan.FromSeconds(ScanReadTimeoutSeconds);
        /// <summary>
        /// 0.001 seconds, which is a one-millisecond update interval.
        /// </summary>
        public static readonly TimeSpan ScanReadTimeoutUpdateInterval = TimeSpan.FromSeconds(0.001);
        public static readonly TimeSpan LocationTimeout = TimeSpan.FromSeconds(LocationTimeoutSeconds);
        public static readonly TimeSpan User2FASessionDuration = TimeSpan.FromSeconds(User2FASessionDurationSeconds);
        public static readonly TimeSpan HorseSessionDuration = TimeSpan.FromSeconds(HorseSessionDurationSeconds);
        
        public static readonly string ObdeTixFirebaseKey = "ObdeTix_Firebase_Key";
        
        /// <summary>
        /// Null until LoadHorseAppConfigFile finds a matching section. IsCacheLocationValid treats
        /// a null LocationAppConfig as having no valid cache.
        /// </summary>
        public static LocationAppConfig LocationAppConfig;
        public static TemperatureAppConfig TemperatureAppConfig;
        
        /// <summary>
        /// Shared mutable list that each LoadHorseAppConfigFile run clears and then refills.
        /// </summary>
        public static List<BluetoothDevice> BtDevices = new List<BluetoothDevice>();

        /// <summary>
        /// Initial and maximum count of one, so only one config load runs at a time.
        /// </summary>
        public static SemaphoreSlim LoadHorseAppConfigFileSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// In-memory copies of the values SetLastLocationRequest writes to SecureStorage. Null
        /// means not loaded yet, and the methods below then read from storage.
        /// </summary>
        public static DateTime? LastLocationRequestDate = null;
        public static ScanLocation LastScanLocation = null;
        
        #region URLs

        /// <summary>
        /// Evaluated on every read, so a HORSEAPP_DATA_URL set later is picked up; without it, the
        /// built-in data address is used.
        /// </summary>
        static string BaseUrlDataRendario
        {
            get
            {
                return Environment.GetEnvironmentVariable("HORSEAPP_DATA_URL") ?? "https://data.federation.example";
            }
        }

        public static string UrlPasswordForgotten
        {
            get
            {
                return BaseUrlDataRendario + @"/User/LostPassword.aspx";
            }
        }
        
        /// <summary>
        /// Appends the current User.Instance.JWT each time the property is read, so the link
        /// carries the token of that moment.
        /// </summary>
        public static string UrlMyProfile => BaseUrlDataRendario + "/Person/Detail.aspx?mobileToken=" + User.Instance.JWT;
        public static string UrlGroomSelfRegistration => BaseUrlDataRendario + "/GroomSelfRegistration";
        
        public static string GoogleAnalyticsTrackingCode => "UA-XXXXXXX-XX";

        #endregion

        /// <summary>
        /// Returns a new en-US culture on each read, for output that must not follow the device
        /// culture.
        /// </summary>
        public static CultureInfo DefaultLocalization
        {
            get
            {
                return new CultureInfo("en-US");
            }
        }
        
        /// <summary>
        /// Explicit numeric values from 0 to 13. GetPersonGroupCode maps each one to its short
        /// code, and MatchAccount receives these values in its groups list.
        /// </summary>
        public enum PersonGroup
        {
            RENDARIOPersonGroupNone = 0,
            RENDARIOPersonGroupRENDARIOAthlete = 1,
            RENDARIOPersonGroupNFMember = 2,
            RENDARIOPersonGroupRENDARIOMember = 3,
            RENDARIOPersonGroupCommitteesBureauTribubal = 4,
            RENDARIOPersonGroupOCMember = 5,
            RENDARIOPersonGroupRENDARIOOfficial = 6,
            RENDARIOPersonGroupRENDARIOEventsOrganiser = 7,
            RENDARIOPersonGroupGroom = 8,
            RENDARIOPersonGroupTrainer = 9,
            RENDARIOPersonGroupOwner = 10,
            RENDARIOPersonGroupPress = 11,
            RENDARIOPersonGroupFan = 12,
            RENDARIOPersonGroupAccountExecutive = 13            
        }
        
        public static string HelpViewData
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string resourceName = "help-en.html";

                // Only the two-letter language of the current UI culture matters, so any French
                // locale loads help-fr.html. Languages other than en, fr and pt fall back to
                // English.
                var languageISOTwoLetter = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

                switch (languageISOTwoLetter)
                {
                    case "en":
                        resourceName = "help-en.html";
                        break;
                    
                    case "fr":
                        resourceName = "help-fr.html";
                        break;
                    
                    case "pt":
                        resourceName = "help-pt.html";
                        break;
                    
                    default:
                        resourceName = "help-en.html";
                        break;
                }
     
                // The embedded resource is opened and read in full on every access, with no
                // caching. The name must match the manifest resource name exactly.
                using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }
        
        [Obsolete("Use DateTimeFormatExtensions.Formatted() instead")]
        public static string FormatDate(DateTime? dateTime, bool reverseDateFormat = false, bool automaticDateFormat = false, bool reverseDateFormatDateOnly = false)
        {
            if (dateTime is null)
            {
                return string.Empty;
            }
            
            // The flags are checked in a fixed order: reverseDateFormatDateOnly first, then
            // automaticDateFormat, then reverseDateFormat, otherwise DateFormat. With automatic
            // and reverse both true, the output uses "d".
            return ((DateTime)dateTime).ToString(reverseDateFormatDateOnly ? ReverseDateFormatDateOnly : automaticDateFormat ? AutomaticDateFormat : reverseDateFormat ? ReverseDateFormatWithHour : DateFormat);
        }
        
        public static string UrlCountriesList
        {
            get
            {
                return AmazonS3BucketUrl + "/countries.json";
            }
        }
        
        /// <summary>
        /// The Personal special folder; every local file path below is this folder plus a fixed
        /// file name.
        /// </summary>
        public static string LocalFolderPath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        public static string LocalLanguagesFile
        {
            get
            {
                return string.Format(LocalFolderPath + "/lang_db.json");
            }
        }
        
        public static string LocalCountriesFile
        {
            get
            {
                return string.Format(LocalFolderPath + "/countries.json");
            }
        }
        
        public static string LocalHorseAppConfigFile
        {
            get
            {
                return string.Format(LocalFolderPath + "/horseapp_config.json");
            }
        }
        
        public static string TempPDFFile
        {
            get
            {
                return string.Format(LocalFolderPath + "/pdf.pdf");
            }
        }
        
        /// <summary>
        /// Maps each defined group to its short code. None gives an empty string, and so does any
        /// value outside 0 to 13, such as (PersonGroup)14, because it matches no case and falls
        /// through to the final return.
        /// </summary>
        public static string GetPersonGroupCode(PersonGroup personGroup)
        {
            switch (personGroup)
            {
                case PersonGroup.RENDARIOPersonGroupNone:
                    return string.Empty;
                
                case PersonGroup.RENDARIOPersonGroupRENDARIOAthlete:
                    return "CMP";
                
                case PersonGroup.RENDARIOPersonGroupNFMember:
                    return "NFM";
                
                case PersonGroup.RENDARIOPersonGroupRENDARIOMember:
                    return "FEIM";
                
                case PersonGroup.RENDARIOPersonGroupCommitteesBureauTribubal:
                    return "CTE";
                
                case PersonGroup.RENDARIOPersonGroupOCMember:
                    return "OCM";
                
                case PersonGroup.RENDARIOPersonGroupRENDARIOOfficial:
                    return "OFF";
                
                case PersonGroup.RENDARIOPersonGroupRENDARIOEventsOrganiser:
                    return "EVO";
                
                case PersonGroup.RENDARIOPersonGroupGroom:
                    return "GRM";
                
                case PersonGroup.RENDARIOPersonGroupTrainer:
                    return "TRN";
                
                case PersonGroup.RENDARIOPersonGroupOwner:
                    return "OWN";
                
                case PersonGroup.RENDARIOPersonGroupPress:
                    return "PRS";
                
                case PersonGroup.RENDARIOPersonGroupFan:
                    return "FAN";
                
                case PersonGroup.RENDARIOPersonGroupAccountExecutive:
                    return "AER";
            }
            return string.Empty;
        }

        /// <summary>
        /// Serialized by LoadHorseAppConfigFileSemaphore so that concurrent calls cannot interleave
        /// clearing and filling BtDevices. The release comes after the try/catch, so it runs
        /// whether loading succeeded or threw; failures are only logged and never rethrown.
        /// </summary>
        public static async Task LoadHorseAppConfigFile()
        {
            try
            {
                // LOCK
                await LoadHorseAppConfigFileSemaphore.WaitAsync();

                // CLEAR EXISTING CONFIGURATION
                BtDevices.Clear();

                // BtDevices has already been cleared by this point. A missing file or invalid JSON
                // therefore leaves it empty, while LocationAppConfig and TemperatureAppConfig keep
                // whatever the previous load set.
                var jObject = JObject.Parse(System.IO.File.ReadAllText(LocalHorseAppConfigFile));

                // HORSEAPP CONFIG - READER LIST
                var readerList = jObject?.Value<JArray>("reader_list");
                
                // Each array element becomes one BluetoothDevice, appended in file order; a
                // missing reader_list key leaves the list empty.
                if (readerList != null)
                    for (int i = 0; i < readerList.Count; i++)
                    {
                        var btDevice = readerList[i].ToObject<BluetoothDevice>();
                        BtDevices.Add(btDevice);
                    }
                
                // LOCATION
                var jLocation = jObject?.Value<JToken>("location");
                // Sections are optional: when a key is absent, the field keeps its previous value
                // instead of being reset to null.
                if (jLocation != null)
                {
                    LocationAppConfig = jLocation.ToObject<LocationAppConfig>();
                }
                
                // TEMPERATURE
                var jTemperature = jObject?.Value<JToken>("temperature");
                if (jTemperature != null)
                {
                    TemperatureAppConfig = jTemperature.ToObject<TemperatureAppConfig>();
                }

                Console.WriteLine("RENDARIO HORSEAPP: HorseAppConfigFile was loaded");
            }
            catch
            {
                Console.WriteLine("RENDARIO HORSEAPP: HorseAppConfigFile Exception");
            }
            
            // UNLOCK
            LoadHorseAppConfigFileSemaphore.Release();
        }

        /// <summary>
        /// Returns true only when location caching is configured and enabled and the last request
        /// is recent enough. Any exception, for example from SecureStorage, yields false.
        /// </summary>
        public static async Task<bool> IsCacheLocationValid()
        {
            try
            {
                if (LocationAppConfig is null)
                    return false;

                if (!LocationAppConfig.EnableCache)
                    return false;

                // After a restart the in-memory date is null, so it is read once from
                // SecureStorage and kept in memory for later calls.
                if (LastLocationRequestDate == null)
                {
                    var lastLocationRequestDateSerialized = await SecureStorage.GetAsync("LastLocationRequestDate");
                    if (!string.IsNullOrWhiteSpace(lastLocationRequestDateSerialized))
                    {
                        LastLocationRequestDate = JsonConvert.DeserializeObject<DateTime>(lastLocationRequestDateSerialized);
                    }
                }
                
                // The cache is valid while now is at or before the last request plus
                // CacheDelayInMinutes. With a request at 10:00 UTC and a delay of 15, a call at
                // 10:15 is still valid and one at 10:16 is not.
                return LastLocationRequestDate != null && DateTime.UtcNow.CompareTo(LastLocationRequestDate?.ToUniversalTime().AddMinutes(LocationAppConfig.CacheDelayInMinutes)) <= 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("RENDARIO HORSEAPP: IsCachLocationValid Exception");
                return false;
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it or see failures. The in-memory fields
        /// change only after both storage writes succeed, so a failed write leaves the previous
        /// values in memory.
        /// </summary>
        public static async void SetLastLocationRequest(ScanLocation scanLocation)
        {
            try
            {
                // The same UTC instant is stored and kept in memory, which pairs the cached
                // location with the time that IsCacheLocationValid checks.
                var date = DateTime.UtcNow;
                var serializedDate = JsonConvert.SerializeObject(date);
                var serializedScanLocation = JsonConvert.SerializeObject(scanLocation);
                await SecureStorage.SetAsync("LastLocationRequestDate", serializedDate);
                await SecureStorage.SetAsync("LastScanLocation", serializedScanLocation);
                LastLocationRequestDate = date;
                LastScanLocation = scanLocation;
            }
            catch (Exception e)
            {
                Console.WriteLine("RENDARIO HORSEAPP: SetLastLocationRequestDate Exception");
            }
        }

        /// <summary>
        /// Prefers the in-memory location, falls back to SecureStorage and keeps whatever it finds
        /// there. Returns null when nothing is stored or on any exception.
        /// </summary>
        public static async Task<ScanLocation> GetLastScanLocationFromCache()
        {
            try
            {
                if (LastScanLocation != null)
                {
                    return LastScanLocation;
                }
                
                var lastScanLocationSerialized = await SecureStorage.GetAsync("LastScanLocation");
                    
                if (!string.IsNullOrWhiteSpace(lastScanLocationSerialized))
                {
                    LastScanLocation = JsonConvert.DeserializeObject<ScanLocation>(lastScanLocationSerialized);
                    return LastScanLocation;
                }
                
                return null;
            }
            catch (Exception e)
            {
                return null;
            }
        }
    }
}
