using System;

namespace DalviZo
{
    /// <summary>
    /// Global static settings, applying to all platforms (Android, iOS)
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// If this setting is active, the user will be logged in automatically,
        /// using the default login credentials specified in LoginDefaultFeidId and LoginDefaultPassword
        /// </summary>
        public const bool AutoLogin = false;
        /// <summary>
        /// Null means "not specified", while an empty string is passed through as an empty value.
        /// </summary>
        public const string LoginDefaultFeidId = null; //null is handled as "not specified"; if empty => empty
        public const string LoginDefaultPassword = null;


        /// <summary>
        /// If true, the connection will be performed with the "veterinary" privilege
        /// </summary>
        public const bool AutoActAsVet = false;
        /// <summary>
        /// If true, the connection will be performed with the "OC Member" privilege
        /// </summary>
        public const bool AutoActAsOCMember = false;
        /// <summary>
        /// If true, the user will automatically be shown its first Recent Horse in all cases; it may be handy for testing specific horses
        /// </summary>
        public const bool AutoShowFirstRecentHorse = false;





        /// <summary>
        /// If true, after the initial login, the created TransportationPage will automatically be shown
        /// </summary>
        public const bool AutoShowHorseTransportations = false;
        /// <summary>
        /// If true, the first horse's transportation will be shown when on the first HorseDetail page 
        /// </summary>
        public const bool AutoShowFirstTransportation = false;
        /// <summary>
        /// If true, the TransportationDetailsPage of the first transportation will be automatically shown when on the first TransportationPage
        /// </summary>
        public const bool AutoShowTransportationDetails = false;
        /// <summary>
        /// If true, the AddTransportationPage will be shown when on the first TransportationPage
        /// </summary>
        public const bool AutoShowAddTransportation = false;



        /// <summary>
        /// If true, the created VaccinationPage will automatically be shown when on the first HorseDetail page
        /// </summary>
        public const bool AutoShowHorseVaccinations = false;
        /// <summary>
        /// If true, the LatestVaccinationPage of the first vaccine will be shown instead of its list of logs, when on the VaccinationPage
        /// </summary>
        public const bool AutoShowFirstVaccination = false;
        /// <summary>
        /// If true, the first Vaccination's Log Page will be shown when on the LatestVaccinationPage
        /// </summary>
        public const bool AutoShowFirstVaccinationLog = false;
        /// <summary>
        /// If true, the AddVaccinationPage will be shown when on the VaccinationPage
        /// </summary>
        public const bool AutoShowAddVaccination = false;


        /// <summary>
        /// If true, the manual scans list will be shown when on the first HorseDetail page
        /// </summary>
        public const bool AutoShowHorseScans = false;
        /// <summary>
        /// If true, the vet's account creation page will be shown on login validation
        /// </summary>
        public const bool AutoShowVetAccountCreationPage = false;


        /// <summary>
        /// Lets users without the vet or OC member privilege scan a microchip too.
        /// </summary>
        public const bool AllowScanMicrochipForAllUsers = true;
        /// <summary>
        /// If true, when the user is connected, it will be automatically asked to scan a microchip to create a session or get some information
        /// </summary>
        public const bool AutoScanMicrochip = false;
        /// <summary>
        /// When AutoScanMicrochip is active, this value is sent in all scanning calls; it may be empty or null
        /// </summary>
        public const string FakeMicrochip = "250259800216710"; //Ready-to-use value: 250259800216710
        /// <summary>
        /// When AutoScanMicrochip is active, this value is sent in all scanning calls; it may be empty or null if the microchip is associated with an Omni reader
        /// </summary>
        public const string FakeDeviceName = "Fake device"; //Omni: "HM0001093"; Fake: "Fake device"; When null or of size less than MinimalDeviceNameSize (8), device_name/device_label will not be sent (in the situation where the microchip is associated to a reader)


        /// <summary>
        /// If activated, this forces the MainPage to automatically go the the Vaccination page of the first horse found as Horse Detail
        /// </summary>
        public const bool Notifications_GoToVaccinationEnabled = false;




        /// <summary>
        /// The biometrics and two-factor switches below are compile-time constants, so changing one
        /// needs a rebuild.
        /// </summary>
        public const bool AutoSelectFingerprintRecognition = true;
        public const bool SkipBiometrics = true;
        /// <summary>
        /// When true, the email code "0000" is accepted as a valid two-factor code.
        /// </summary>
        public const bool Accept2FAEmailCode0000 = true;
        public const bool Use2FA_Email = false;
        public const bool Use2FA_FingerprintRecognition = true;

        public const bool CanCreateAVeterinarianAccount = true;

        /// <summary>
        /// Defaults used only until the user has stored their own sound and vibration preference.
        /// </summary>
        public const bool IsSoundActive_DefaultValue = true;
        public const bool AreVibrationsActive_DefaultValue = true;

        /// <summary>
        /// If true, pony measurements won't be available when there is no valid session
        /// </summary>
        public const bool BlockPonyMeasurementIfThereIsNoSession = true;

        /// <summary>
        /// The maximum width/height of the uploaded pictures (before following a resized ratio), in pixels
        /// </summary>
        public const int UploadedPicturesMaxSize = 1500;
        /// <summary>
        /// The quality of the uploaded picture, used only for certain picture formats (such as JPEG)
        /// </summary>
        public const int UploadedPicturesQuality = 75;


        /// <summary>
        /// Static mutable fields rather than constants; 15 days each, and a change affects every
        /// later cache check in the process.
        /// </summary>
        public static TimeSpan VaccineCoursesCacheDuration = new TimeSpan(15, 0, 0, 0);
        public static TimeSpan VaccineBrandsCacheDuration = new TimeSpan(15, 0, 0, 0);
    }
}
