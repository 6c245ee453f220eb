/*
 * Drives the app through account creation by sending text commands to an AppDriver, then checks
 * the screen text each command returns and the records left in the server's store. Register resets
 * the session and opens the role page. AthleteForm and VetForm build on Register to fill each
 * form, and both use PickBirthDate for the date dialog. Stored reads matching records from the
 * shared store under its lock and returns deep copies. Fields turns chosen keys into strings, so a
 * whole record is compared in one assertion. Each test uses its own e-mail addresses, since Stored
 * filters the shared store by address.
 */
using System.Linq;
using System.Text.Json.Nodes;
using HorseApp.Host;
using Xunit;

namespace HorseApp.Tests
{
    // Creating an account from the login screen's "Create an account": the athlete's match and request, the vet's form, the
    // groom's web page, the form's checks and the server's refusals as the app shows them, and the way back.
    public class AccountTests
    {
        /// <summary>The app started afresh, logged out, on the role page that the login screen's "Create an account" opens.</summary>
        static AppDriver Register()
        {
            // Reading App first brings up the shared test environment. The user singleton is then
            // logged out, so the app starts without a session and the login screen's
            // registerButton is there to tap.
            _ = TestEnvironment.App;
            DalviZo.User.Instance.Logout();
            var app = TestEnvironment.StartApp();
            Assert.Contains("[page] IntermediateWarningPage", app.Run("tap registerButton"));
            return app;
        }

        /// <summary>The birth date picked in the date dialog the date row opens.</summary>
        static void PickBirthDate(AppDriver app, string date)
        {
            // The date is typed into the dialog. After OK, the row must show the same yyyy-MM-dd
            // text, which proves the picker kept the chosen day.
            Assert.Contains("[dialog] ", app.Run("tap Entry"));
            app.Run("type date " + date);
            Assert.Contains($"#Entry WithoutUnderlineEntry \"{date}\"", app.Run("tap OK"));
        }

        /// <summary>
        /// The records are filtered and deep-cloned while the store's lock is held, so a request
        /// the server handles meanwhile cannot change them during the asserts. An address with no
        /// records gives an empty array, which the refusal checks rely on.
        /// </summary>
        static JsonObject[] Stored(string collection, string email)
        {
            lock (TestEnvironment.Store.Lock)
                return TestEnvironment.Store[collection].OfType<JsonObject>().Where(r => (string)r["email"] == email).Select(r => (JsonObject)r.DeepClone()).ToArray();
        }

        /// <summary>
        /// A scalar gives its plain text, an array or object gives its compact JSON, and a missing
        /// key gives null. For example, groups ["CMP"] becomes the text ["CMP"], while dateBirth
        /// 1994-03-17 stays 1994-03-17.
        /// </summary>
        static string[] Fields(JsonObject o, params string[] keys) => keys.Select(k => o[k] is JsonValue v ? v.ToString() : o[k]?.ToJsonString()).ToArray();

        /// <summary>
        /// Rows 1 to 3 are first name, last name and e-mail, and the date comes from the dialog.
        /// Row 4 opens the "Competing for" list, and the Sweden choice must come back into that
        /// row.
        /// </summary>
        static AppDriver AthleteForm(string first, string last, string email, string birthDate)
        {
            var app = Register();
            app.Run("tap I am an athlete");
            app.Run("type InlineEntry #1 " + first);
            app.Run("type InlineEntry #2 " + last);
            app.Run("type InlineEntry #3 " + email);
            PickBirthDate(app, birthDate);
            Assert.Contains("[toolbar] \"Competing for\"", app.Run("tap InlineEntry #4"));
            Assert.Contains("#InlineEntry WithoutUnderlineEntry \"Sweden\"", app.Run("tap Sweden"));
            return app;
        }

        [Fact]
        public void AthleteUnknownToTheServerRequestsAnAccountAndReturnsToTheRolePage()
        {
            var app = AthleteForm("Anna", "Lindqvist", "anna.lindqvist@mail.example", "1994-03-17");
            // Submit first asks the server for a match. When there is none, OK sends a request,
            // and the second OK closes the form back to the role page.
            Assert.Contains("[dialog] No matching account was found. [OK] [Cancel]", app.Run("tap Submit"));
            Assert.Contains("[dialog] Your information has been sent. [OK]", app.Run("tap OK"));
            Assert.Contains("[page] IntermediateWarningPage", app.Run("tap OK"));

            var request = Assert.Single(Stored("account_requests", "anna.lindqvist@mail.example"));
            // The request stores Sweden as SWE and the athlete role as the groups array ["CMP"].
            Assert.Equal(new[] { "Anna", "Lindqvist", "1994-03-17", "SWE", "[\"CMP\"]" }, Fields(request, "firstName", "familyName", "dateBirth", "competingCountry", "groups"));
            // Back from the role page leaves the registration flow and returns to the login
            // activity.
            Assert.StartsWith("[activity] LoginActivity", app.Run("back"));
        }

        [Fact]
        public void AthleteFormChecksItsFieldsAndShowsTheServersAnswers()
        {
            // The last name left empty: nothing is sent.
            var app = Register();
            app.Run("tap I am an athlete");
            app.Run("type InlineEntry #1 Jonas");
            app.Run("type InlineEntry #3 jonas.ek@mail.example");
            PickBirthDate(app, "1999-07-01");
            app.Run("tap InlineEntry #4");
            app.Run("tap Sweden");
            Assert.Contains("[dialog] Please complete all fields [OK]", app.Run("tap Submit"));
            // The empty last name is caught in the app, so the server records no match attempt for
            // this address.
            Assert.Empty(Stored("account_matches", "jonas.ek@mail.example"));

            // The server refuses an e-mail address that is not one.
            app.Run("tap OK");
            app.Run("type InlineEntry #2 Ek");
            app.Run("type InlineEntry #3 jonas.ek(at)mail.example");
            // Unlike the empty field, a malformed address reaches the server: one match record is
            // stored for it, and the refusal shows as a dialog.
            Assert.Contains("[dialog] Your account could not be matched. [OK]", app.Run("tap Submit"));
            Assert.Single(Stored("account_matches", "jonas.ek(at)mail.example"));

            // A user declining the request sends none.
            app.Run("tap OK");
            app.Run("type InlineEntry #3 jonas.ek@mail.example");
            Assert.Contains("[dialog] No matching account was found.", app.Run("tap Submit"));
            // Cancel keeps the form and its entries. The next step therefore retypes only names,
            // e-mail and date, and the Sweden choice carries over.
            Assert.Contains("[page] AccountCreationPage", app.Run("tap Cancel"));
            Assert.Empty(Stored("account_requests", "jonas.ek@mail.example"));

            // A seeded athlete is matched: no request, and the form closes.
            app.Run("type InlineEntry #1 Alice");
            app.Run("type InlineEntry #2 Martin");
            app.Run("type InlineEntry #3 alice.m@mail.example");
            PickBirthDate(app, "1992-04-12");
            // These names, e-mail and birth date must match a seeded athlete. A match stores a
            // match record but no account request.
            Assert.Contains("[dialog] Your account has been matched. [OK]", app.Run("tap Submit"));
            Assert.Contains("[page] IntermediateWarningPage", app.Run("tap OK"));
            Assert.Single(Stored("account_matches", "alice.m@mail.example"));
            Assert.Empty(Stored("account_requests", "alice.m@mail.example"));
        }

        /// <summary>
        /// Takes the path for a vet without an existing ID, then fills every field. The year is
        /// passed quoted, so an empty year is typed as an empty quoted argument.
        /// </summary>
        static AppDriver VetForm(string email, string year)
        {
            var app = Register();
            Assert.Contains("[page] VetPreAccountCreationPage", app.Run("tap I am a veterinarian"));
            Assert.Contains("Label \"Veterinarian information\"", app.Run("tap I don't have a RENDARIO ID"));
            // The gender picker is a dialog, not a page. Female is stored as gender_code F.
            Assert.Contains("[dialog] Required [Male] [Female] [Cancel]", app.Run("tap InlinePicker"));
            app.Run("tap Female");
            app.Run("type InlineEntry #1 Greta");
            app.Run("type InlineEntry #2 Holm");
            app.Run("type InlineEntry #3 " + email);
            PickBirthDate(app, "1986-11-02");
            // Each list under the title of its own field.
            foreach (var (row, choice, title) in new[] { (4, "Sweden", "Nationality(ies)"), (5, "English", "Spoken language(s)"), (6, "Ireland", "Country of residence"),
                (9, "Sweden", "Country of the school") })
            {
                // Rows 4, 5, 6 and 9 each open a list page titled for that field. Checking the
                // toolbar title confirms the tap reached the intended row before the choice is
                // made.
                Assert.Contains($"[toolbar] \"{title}\"", app.Run($"tap InlineEntry #{row}"));
                app.Run("tap " + choice);
            }
            // Rows 7, 8 and 10 to 12 are free-text entries, typed directly.
            app.Run("type InlineEntry #7 +46 70 555 0134");
            app.Run("type InlineEntry #8 Swedish University of Agricultural Sciences");
            app.Run($"type InlineEntry #10 \"{year}\"");
            app.Run("type InlineEntry #11 Swedish Board of Agriculture");
            app.Run("type InlineEntry #12 SE-VET-4471");
            return app;
        }

        [Fact]
        public void VetSendsTheFormAndReturnsToTheRolePage()
        {
            var app = VetForm("greta.holm@vetmail.example", "2012");
            Assert.Contains("[dialog] Your veterinarian account has been created. [OK]", app.Run("tap Submit"));
            Assert.Contains("[page] IntermediateWarningPage", app.Run("tap OK"));

            var person = Assert.Single(Stored("vet_requests", "greta.holm@vetmail.example"));
            // The birth date is stored with a time part, 1986-11-02T00:00:00, unlike the athlete's
            // date-only dateBirth. English is stored as the language array ["en"].
            Assert.Equal(new[] { "F", "Greta", "Holm", "1986-11-02T00:00:00", "+46 70 555 0134", "SWE", "[\"en\"]", "IRL",
                    "Swedish University of Agricultural Sciences", "SWE", "2012", "Swedish Board of Agriculture", "SE-VET-4471" },
                Fields(person, "gender_code", "firstname", "familyname", "birth_date", "phone_number", "nationality", "spoken_languages", "country_of_residence",
                    "vet_school", "vet_school_country", "vet_year_of_graduation", "vet_licensing_body_txt", "vet_registration_number"));
        }

        [Fact]
        public void VetFormChecksItsFieldsAndShowsTheServersRefusal()
        {
            // A graduation year left empty is a missing field, not a crash.
            var app = VetForm("greta.h@vetmail.example", "");
            // The screen text is kept so the one response can be checked both for the dialog and
            // for the absence of a crash marker.
            var screen = app.Run("tap Submit");
            Assert.Contains("[dialog] Please fill in all mandatory fields [OK]", screen);
            Assert.DoesNotContain("[crash]", screen);

            app.Run("tap OK");
            app.Run("type InlineEntry #10 2012");
            app.Run("type InlineEntry #3 greta.h(at)vetmail.example");
            // The vet form's e-mail refusal has its own dialog, and OK returns to the form.
            // Afterwards no vet request exists under either address.
            Assert.Contains("[dialog] The e-mail address is not valid [OK]", app.Run("tap Submit"));
            Assert.Contains("[page] AccountCreationPage", app.Run("tap OK"));
            Assert.Empty(Stored("vet_requests", "greta.h@vetmail.example"));
            Assert.Empty(Stored("vet_requests", "greta.h(at)vetmail.example"));
        }

        [Fact]
        public void GroomOpensTheSelfRegistrationPageOutsideTheApp()
        {
            // The groom has no in-app form: the device is asked to open the server's
            // self-registration page, and the app stays on the role page.
            var screen = Register().Run("tap I am a groom");
            Assert.Contains($"[device] open {TestEnvironment.ServerUrl}/data/GroomSelfRegistration", screen);
            Assert.Contains("[page] IntermediateWarningPage", screen);
        }

        [Fact]
        public void BackAndTheToolbarArrowStepBackOnePageThenLeaveForTheLoginScreen()
        {
            // Each back step removes one page: the country list returns to the form, the toolbar
            // arrow returns to the role page, and one more tap returns to the login activity.
            var app = Register();
            app.Run("tap I am an athlete");
            Assert.Contains("[page] SingleChoiceListPage", app.Run("tap InlineEntry #4"));
            Assert.Contains("[page] AccountCreationPage", app.Run("back"));
            Assert.Contains("[page] IntermediateWarningPage", app.Run("tap nav"));
            Assert.StartsWith("[activity] LoginActivity", app.Run("tap nav"));
        }
    }
}
