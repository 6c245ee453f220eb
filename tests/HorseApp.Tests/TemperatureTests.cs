/*
 * Drives the app from a fresh login either to a horse's temperature diary or to an OC member's
 * check of a show, then compares the screen dumps with expected text and colours, and the server's
 * store with what the app sent. Statement reads the store under its lock and returns a deep copy,
 * and Remove deletes only entries numbered above 100000, so seeded data survives. Where a test
 * changes the store, the process-wide unit flag or the TZ variable inside try, its finally block
 * puts them back. One test builds the popup's view model directly against fixed limits.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using DalviZo;
using DorlaDex.ViewModels;
using HorseApp.Host;
using HorseApp.Server;
using ObdeTix.Extensions;
using Xunit;

namespace HorseApp.Tests
{
    // A horse's temperature diary (calendar and days, status colours, °C/°F), recording and editing a half-day in its popup,
    // and the OC member's temperature check of a show, each from the app's start against the server stand-in.
    public class TemperatureTests
    {
        /// <summary>
        /// Colours are written as eight hex digits, the form in which the colours dump prints them.
        /// The diary test expects red on the 38.6 reading, green on 37.9 and grey on a missing
        /// half-day.
        /// </summary>
        const string Green = "#FF89DC12", Red = "#FFD0021B", Grey = "#FFA7A7A7";

        /// <summary>A day of the diary's list, back days before today.</summary>
        static string Day(int back) => DateTime.Today.AddDays(-back).ToAbreviatedDate();

        /// <summary>The athlete's horse's diary, opened from My horses → its profile → Horse health → Temperature.</summary>
        static AppDriver Diary(string horse)
        {
            // LogIn logs the shared user out and starts a new app instance, so every diary opens
            // from the login screen.
            var app = TestEnvironment.LogIn("10000001", "athlete1");
            app.Run("tap tab_myhorses_selector");
            // Waiting for the name first keeps the tap from running before the horse's row is on
            // screen.
            app.Run("wait " + horse);
            app.Run("tap " + horse);
            app.Run("wait Horse health");
            app.Run("tap Horse health");
            app.Run("tap Temperature");
            // Today's date label is what the wait looks for, and the page name in the same dump
            // checks that Temperature led to the diary page.
            Assert.Contains("[page] HorseHealthTemperaturePage", app.Run("wait " + Day(0)));
            return app;
        }

        /// <summary>
        /// A statement matches on its horse uid and on the calendar day of its date, compared with
        /// the day back days before today (back 0 is today, 1 yesterday). A date Store.Date gives
        /// as null compares unequal, so it never matches.
        /// </summary>
        static bool Of(JsonNode statement, int horseUid, int back) =>
            (int)statement["horse_uid"] == horseUid && Store.Date(statement["date"])?.Date == DateTime.Today.AddDays(-back);

        /// <summary>The horse's statement of a day in the server's store (a copy), or null.</summary>
        static JsonObject Statement(int horseUid, int back)
        {
            // The match is deep-cloned while the lock is held, so the test reads its copy without
            // the lock; with no match, FirstOrDefault gives null and so does the method.
            lock (TestEnvironment.Store.Lock)
                return (JsonObject)TestEnvironment.Store["temperatures"].FirstOrDefault(t => Of(t, horseUid, back))?.DeepClone();
        }

        /// <summary>Removes what a test added to the store (ids the store gives, above the seeded ones).</summary>
        static void Remove(string collection, string id, Func<JsonNode, bool> which)
        {
            // Only ids above 100000 are removed, so a seeded entry stays even when which matches
            // it. ToList copies the matches first, since removing from the array while the query
            // still enumerates it would break the enumeration.
            lock (TestEnvironment.Store.Lock)
                foreach (var node in TestEnvironment.Store[collection].Where(n => (int)n[id] > 100000 && which(n)).ToList()) TestEnvironment.Store[collection].Remove(node);
        }

        /// <summary>A horse's row in a list of the screen ("" when it is not listed).</summary>
        static string Row(string screen, string horse) => screen.Split('\n').FirstOrDefault(l => l.Contains($"Label \"{horse}\" | ")) ?? "";

        /// <summary>
        /// Invariant culture makes the expected day and month text independent of the test
        /// machine's culture.
        /// </summary>
        static string Date(DateTime day, string format) => day.ToString(format, CultureInfo.InvariantCulture);

        /// <summary>The OC member's temperature check of the Grand Parquet show: its overview.</summary>
        static AppDriver Overview()
        {
            // The third argument taps the OC role's button on the role screen after the password
            // is accepted.
            var app = TestEnvironment.LogIn("10000003", "oc123456", "actAsOCButton");
            app.Run("tap Temperature check");
            app.Run("wait Grand Parquet");
            app.Run("tap Grand Parquet");
            // The wait looks for today's weekday name as DayOfWeek prints it; the page name checks
            // that the overview opened.
            Assert.Contains("[page] TemperatureCheckOverviewPage", app.Run("wait " + DateTime.Today.DayOfWeek));
            return app;
        }

        [Fact]
        public void DiaryShowsEachDaysReadingsInTheirStatusColoursAndInTheChosenUnit()
        {
            var app = Diary("Bella Luna");
            try
            {
                // The colors option adds bands= and color= to the dump, which the assertions below
                // need.
                var screen = app.Run("screen colors");
                var yesterday = DateTime.Today.AddDays(-1).Day;
                // Each calendar button shows five bands. The seeded readings give yesterday's
                // button a red and a green band and today's button two grey ones.
                Assert.Contains($"CalendarButton \"{yesterday}\" bands=#FFFFFFFF,{Red},#FFFFFFFF,{Green},#FFFFFFFF", screen);
                Assert.Contains($"CalendarButton \"{DateTime.Today.Day}\" bands=#FFFFFFFF,{Grey},#FFFFFFFF,{Grey},#FFFFFFFF", screen);
                Assert.Contains($"Label \"{Day(1)}\"", screen);
                Assert.Contains($" - 38.6 °C\" color={Red}", screen);
                Assert.Contains($" - 37.9 °C\" color={Green}", screen);
                Assert.Contains($"Label \"N/A\" color={Grey}", screen);

                // Switch changes the unit. 38.6 °C shows as 101.5 °F (38.6 × 9/5 + 32 = 101.48, to
                // one decimal) and 37.9 °C as 100.2 °F (100.22). A second tap brings °C back.
                screen = app.Run("tap Switch");
                Assert.Contains(" - 101.5 °F\"", screen);
                Assert.Contains(" - 100.2 °F\"", screen);
                Assert.Contains(" - 38.6 °C\"", app.Run("tap Switch"));
            }
            finally
            {
                // The unit is kept for the whole process, as the app keeps it.
                DalviZo.Services.TemperatureService.ShowTempInCelsius = true;
            }
        }

        [Fact]
        public void TypedTemperaturesArePostedOrPatchedAndTheDiaryShowsTheServersDays()
        {
            var app = Diary("Quintus du Bois");

            // The evening at a morning hour is refused before any popup.
            app.Run("type TimePicker #2 08:00");
            // The second time picker is the evening's. At 08:00 its set button gives a dialog
            // instead of the popup, and OK closes that dialog before a valid time is typed.
            Assert.Contains("[dialog] Please select a valid evening time [OK]", app.Run("tap Set the evening temperature"));
            app.Run("tap OK");

            // An evening temperature pushed past the maximum stays at 45.0, and is posted.
            app.Run("type TimePicker #2 19:30");
            Assert.Contains("[modal] HorseHealthTemperaturePopup", app.Run("tap Set the evening temperature"));
            // Nine integer steps from the popup's 37.5 default would reach 46.5. The value stops
            // at the 45 maximum, so 45.0 is shown and posted.
            for (int i = 0; i < 9; i++) app.Run("tap + #1");
            var screen = app.Run("tap Submit");
            Assert.Contains("Label \"19:30 - 45.0 °C\"", screen);
            // No modal in the dump means Submit closed the popup.
            Assert.DoesNotContain("[modal]", screen);

            // The morning's 37.5 raised to 38.5 is patched into the same statement.
            Assert.Contains("Label \"Update\"", app.Run("tap 37.5 °C"));
            // One integer step takes 37.5 to 38.5, which the diary shows in red.
            app.Run("tap + #1");
            // Both dumps are joined, so the text and its colour can be found in whichever of them
            // carries it.
            Assert.Contains($" - 38.5 °C\" color={Red}", app.Run("tap Update") + app.Run("screen colors"));

            // The uid is the seeded statement's, below the numbers the store gives new entries. So
            // the evening's post and the morning's patch both went into the existing statement.
            var today = Statement(2001, 0);
            Assert.Equal(8002, (int)today["temperature_statement_uid"]);
            Assert.Equal(38.5, (double)today["temperature_am"]["value"]);
            Assert.Equal(45.0, (double)today["temperature_pm"]["value"]);
            // 19:30 local time today is compared in UTC on both sides, so the check holds in any
            // zone.
            Assert.Equal(DateTime.Today.AddHours(19.5).ToUniversalTime(), Store.Date(today["temperature_pm"]["time"])?.ToUniversalTime());
        }

        [Fact]
        public void OcMemberFollowsTheShowsTemperaturesFromTheOverviewToAHorsesProfile()
        {
            // Quintus, examined yesterday, had a high evening then.
            lock (TestEnvironment.Store.Lock) TestEnvironment.Store.Find("temperatures", "temperature_statement_uid", 8001)["temperature_pm"]["value"] = 38.9;
            try
            {
                // The overview opens on the current week, found by today's weekday name.
                var app = Overview();
                var yesterday = DateTime.Today.AddDays(-1);
                // Tapping yesterday's weekday opens the daily view with that day selected.
                var screen = app.Run("tap " + yesterday.DayOfWeek);
                Assert.Contains("[page] TemperatureCheckDailyViewPage", screen);
                Assert.Contains($"Label \"{Date(yesterday, "ddd dd/MM")}\" (selected)", screen);
                // Its row: name, id, examination (and check-out) date, then the AM and PM temperatures of the day.
                Assert.Contains($"Label \"Quintus du Bois\" | Label \"105XY01\" | Label \"{Date(yesterday, "dd/MM/yyyy")}\"", Row(screen, "Quintus du Bois"));
                Assert.Contains("Label \"AM\" | Label \"PM\" | Label \"37.6\" | Label \"38.9\"", Row(screen, "Quintus du Bois"));

                // Row returns "" when the horse is not listed, so the Equal checks that the
                // Missing filter leaves this horse out. All brings the full list back before the
                // unit is switched.
                Assert.Contains("38.9", Row(app.Run("type Picker High"), "Quintus du Bois"));
                Assert.Equal("", Row(app.Run("type Picker Missing"), "Quintus du Bois"));
                app.Run("type Picker All");
                // The second switch on this page is the unit. 37.6 °C becomes 99.68, shown as 99.7
                // °F, and 38.9 °C becomes 102.02, shown as 102.0 °F. Tapping again returns to °C.
                Assert.Contains("Label \"99.7\" | Label \"102.0\"", Row(app.Run("tap Switch #2"), "Quintus du Bois"));
                Assert.Contains("Label \"37.6\" | Label \"38.9\"", Row(app.Run("tap Switch #2"), "Quintus du Bois"));

                // Back returns to the overview, whose ico_view button opens the list of scanned
                // horses.
                app.Run("back");
                screen = app.Run("tap ico_view");
                Assert.Contains("[page] TemperatureCheckScannedHorsesPage", screen);
                Assert.Contains("Label \"105XY01\"", Row(screen, "Quintus du Bois"));
                screen = app.Run("tap Quintus du Bois");
                Assert.Contains("[page] HorseProfilePage", screen);
                // The profile shows the horse's microchip, the same one the vaccination tests read
                // for this horse.
                Assert.Contains("Label \"250259800216710\"", screen);
            }
            finally
            {
                // Puts back 37.8 and the °C unit even when an assertion failed, because the store
                // and the unit flag are shared by the whole run.
                lock (TestEnvironment.Store.Lock) TestEnvironment.Store.Find("temperatures", "temperature_statement_uid", 8001)["temperature_pm"]["value"] = 37.8;
                DalviZo.Services.TemperatureService.ShowTempInCelsius = true;
            }
        }

        [Fact]
        public void PopupKeepsATemperatureWithinTheLimitsOfTheShownUnitAndTurnsRedOnlyAboveTheDangerLevel()
        {
            // Reading App makes sure the app's Application and preferences exist in this process
            // before the view models are built.
            _ = TestEnvironment.App;
            var limits = new TemperatureParams
            {
                TempMinCelcius = 35, TempMaxCelcius = 45, TempDefaultCelcius = 37.5, TempDangerCelcius = 38.4,
                TempMinFahrenheit = 95, TempMaxFahrenheit = 113, TempDefaultFahrenheit = 99.5, TempDangerFahrenheit = 101.2
            };
            // From 37.5 °C, ten integer steps would reach 47.5. The value stops at the 45 maximum,
            // and the decimal step that follows cannot pass 45.0 either.
            var celsius = new TemperatureVM(limits, 37.5, true);
            for (int i = 0; i < 10; i++) celsius.IncreaseIntegerCommand.Execute(null);
            celsius.IncreaseDecimalCommand.Execute(null);
            Assert.Equal(("45", "0", 45.0), (celsius.DisplayedTempInteger, celsius.DisplayedTempDecimal, celsius.TempInCelsius));

            // In °F the steps and the limits are the Fahrenheit ones; the value kept is in °C.
            var fahrenheit = new TemperatureVM(limits, 37.5, false);
            // 37.5 × 9/5 + 32 = 99.5, so the Fahrenheit view starts at 99.5 °F.
            Assert.Equal("99.5 °F", fahrenheit.DisplayedTempWithUnit);
            // Five steps down would reach 94.5 °F. The value stops at the 95 °F minimum, which is
            // kept as 35 °C ((95 − 32) × 5/9).
            for (int i = 0; i < 5; i++) fahrenheit.DecreaseIntegerCommand.Execute(null);
            Assert.Equal("95.0 °F", fahrenheit.DisplayedTempWithUnit);
            Assert.Equal(35.0, fahrenheit.TempInCelsius, 3);
            // A decimal step adds 0.1 °F, so the kept value is 95.1 °F in °C, about 35.056. The
            // precision 3 compares both values rounded to three decimals.
            fahrenheit.IncreaseDecimalCommand.Execute(null);
            Assert.Equal(95.1.ToCelcius(), fahrenheit.TempInCelsius, 3);

            // 38.4 equals the danger level and stays green; 38.5 is above it and turns red.
            Assert.Equal(DorlaDex.CustomColors.HorseAppGreen, new TemperatureVM(limits, 38.4, true).StatusColor);
            Assert.Equal(DorlaDex.CustomColors.HorseAppRed, new TemperatureVM(limits, 38.5, true).StatusColor);
        }

        [Fact]
        public void OnlyTheLastDaysTakeAStatementUnlessTheHorseMayBeBackdated()
        {
            // Without back-dating: the third day back is the last one open.
            var app = Diary("Bella Luna");
            app.Run("tap " + Day(0));
            // Two days back the morning can still be set.
            var screen = app.Run("tap " + Day(2));
            Assert.Contains("placeholder=\"Set the morning temperature\"", screen);
            app.Run("tap " + Day(2));
            screen = app.Run("tap " + Day(3));
            // Three days back only the no-temperature placeholder shows, and tapping it opens no
            // popup.
            Assert.Contains("placeholder=\"No morning temperature\"", screen);
            Assert.DoesNotContain("placeholder=\"Set the", screen);
            Assert.DoesNotContain("[modal]", app.Run("tap No morning temperature"));

            // Until its back-dating date, a statement six days back is taken and stored.
            lock (TestEnvironment.Store.Lock) TestEnvironment.Store.Horse(2002)["allow_temperature_backdating_date"] = Store.Time(DateTime.Today.AddDays(5));
            try
            {
                // A new login loads the horse again from the server with the back-dating date just
                // stored.
                app = Diary("Bella Luna");
                app.Run("tap " + Day(0));
                // Six days back lies outside the open days, yet it is offered while the
                // back-dating date is five days ahead.
                app.Run("tap " + Day(6));
                app.Run("type TimePicker #1 08:00");
                Assert.Contains("[modal] HorseHealthTemperaturePopup", app.Run("tap Set the morning temperature"));
                // Submitting without any step stores the popup's 37.5 default.
                Assert.Contains("Label \"08:00 - 37.5 °C\"", app.Run("tap Submit"));
                Assert.Equal(37.5, (double)Statement(2002, 6)["temperature_am"]["value"]);
            }
            finally
            {
                lock (TestEnvironment.Store.Lock) TestEnvironment.Store.Horse(2002).Remove("allow_temperature_backdating_date");
                // The added statement has a store-given id above 100000, so Remove takes it while
                // the seeded ones stay.
                Remove("temperatures", "temperature_statement_uid", t => Of(t, 2002, 6));
            }
        }

        [Fact]
        public void HalfHourZoneIsSentAndShownWithItsMinutes()
        {
            // TZ is saved so it can be put back. ClearCachedData makes TimeZoneInfo.Local read the
            // zone again, which on Unix follows TZ.
            var zone = Environment.GetEnvironmentVariable("TZ");
            // The chosen zone's offset includes half an hour.
            Environment.SetEnvironmentVariable("TZ", "America/St_Johns");
            TimeZoneInfo.ClearCachedData();
            try
            {
                var app = Diary("Bella Luna");
                // The diary shows the zone's offset with its minutes.
                Assert.Contains("(UTC-03:30)\"", app.Run("screen"));
                app.Run("type TimePicker #1 07:00");
                app.Run("tap Set the morning temperature");
                app.Run("tap Submit");
                // 07:00 local at −3:30 is 10:30 UTC, so the stored time is today plus 10.5 hours
                // and the offset is sent as "-3:30".
                var morning = Statement(2002, 0)["temperature_am"];
                Assert.Equal("-3:30", (string)morning["local_offset"]);
                Assert.Equal(DateTime.Today.AddHours(10.5), Store.Date(morning["time"])?.ToUniversalTime());
            }
            finally
            {
                Remove("temperatures", "temperature_statement_uid", t => Of(t, 2002, 0));
                Environment.SetEnvironmentVariable("TZ", zone);
                // Clearing the cache again brings back the zone that other tests expect.
                TimeZoneInfo.ClearCachedData();
            }
        }

        [Fact]
        public void DailyViewListsAHorseFromItsExaminationToItsCheckOutUnlessCheckedOutHorsesAreHidden()
        {
            // Two scans timed now, an arrival examination and an OC check-out of the same horse at
            // this show, put it into today's daily view only.
            lock (TestEnvironment.Store.Lock)
                foreach (var movement in new[] { "examination_on_arrival", "oc_check_out" })
                    TestEnvironment.Store["scans"].Add(new JsonObject
                    {
                        ["scan_uid"] = TestEnvironment.Store.NextId(), ["horse_uid"] = 2006, ["show_uid"] = 3001, ["microchip"] = "372141400554433",
                        ["movement_type"] = movement, ["scan_date_time_utc"] = Store.Time(DateTime.Now)
                    });
            try
            {
                var app = Overview();
                // Yesterday comes before its examination, so the horse is not listed.
                Assert.DoesNotContain("Rosalind", app.Run("tap " + DateTime.Today.AddDays(-1).DayOfWeek));
                var screen = app.Run("tap " + Date(DateTime.Today, "ddd dd/MM"));
                Assert.Contains($"Label \"Rosalind\" | Label \"105XY06\" | Label \"{Date(DateTime.Today, "dd/MM/yyyy")}\"", screen);
                // The first switch hides checked-out horses, and this horse has a check-out scan;
                // tapping the switch again lists it once more.
                Assert.DoesNotContain("Rosalind", app.Run("tap Switch #1"));
                Assert.Contains("Rosalind", app.Run("tap Switch #1"));
            }
            finally
            {
                // Both added scans have store-given ids above 100000, so Remove deletes them and
                // leaves any seeded scan of the horse.
                Remove("scans", "scan_uid", s => (int)s["horse_uid"] == 2006);
            }
        }
    }
}
