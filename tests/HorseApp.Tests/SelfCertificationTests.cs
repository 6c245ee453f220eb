/*
 * Drives the app through a horse's self-certification forms and checks both its screens and the
 * shared server store. Tests log in, seed or change store records under Store.Lock, run text
 * commands through an AppDriver, and assert on the screen dumps those commands return. Forms and
 * Store.Show edits are then read back as deep copies or restored, so later tests start from the
 * same data. Dispose runs after every test and removes each form except SeededForm, along with the
 * vet's association with Bella Luna.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using HorseApp.Host;
using HorseApp.Server;
using Xunit;

namespace HorseApp.Tests
{
    // A horse's self-certifications from the app's start: the list of its forms with what each allows, a deletion, and a
    // new form from the show checked on the server through its contacts and legal texts to the post.
    public class SelfCertificationTests : IDisposable
    {
        /// <summary>
        /// Dispose keeps this form and removes every other one, so the forms a test adds never
        /// carry over to the next test.
        /// </summary>
        const int SeededForm = 9501;

        /// <summary>
        /// One store is shared by all tests, and every read or write here takes Store.Lock first.
        /// </summary>
        static Store Store => TestEnvironment.Store;

        /// <summary>The forms a test added go, and the vet's association with Bella Luna.</summary>
        public void Dispose()
        {
            lock (Store.Lock)
            {
                // ToList copies the matches before anything is removed, because removing from a
                // JsonArray while it is being enumerated would throw.
                foreach (var form in Store["self_certifications"].OfType<JsonObject>().Where(f => (int)f["self_certification_uid"] != SeededForm).ToList())
                    Store["self_certifications"].Remove(form);
                // Matches the association the vet test creates through the Associate dialog, so
                // the next run gets the not-associated dialog again.
                foreach (var association in Store["associations"].OfType<JsonObject>()
                    .Where(a => (int)a["horse_uid"] == 2002 && (int)a["person_rendario_id"] == 10000002).ToList())
                    Store["associations"].Remove(association);
            }
        }

        /// <summary>A form of the horse for the show, signed at that time by the athlete, as the server keeps it.</summary>
        static JsonObject AddForm(int horseUid, int showUid, string signed = "2025-03-03T12:05:00Z")
        {
            // Builds one contact entry in the shape the server keeps: a name, a number and a role
            // type.
            static JsonNode Contact(string name, string number, string type) => new JsonObject { ["name"] = name, ["contact_number"] = number, ["type"] = type };
            lock (Store.Lock)
            {
                // Three contacts, one per role, and the five confirmation types the new-form test
                // expects the app to post, each dated at the signing time; the signer is the
                // athlete account 10000001.
                var form = new JsonObject
                {
                    ["self_certification_uid"] = Store.NextId(), ["horse_uid"] = horseUid, ["show_uid"] = showUid, ["date"] = signed,
                    ["contacts"] = new JsonArray(Contact("Paula Costa", "+351 900 000 001", "responsible"), Contact("Tom Weber", "+49 170 0000002", "groom"),
                        Contact("Dr Ines Roth", "+49 170 0000003", "veterinarian")),
                    ["confirmations"] = new JsonArray(new[] { "contact_info", "confirmation_1", "confirmation_2", "confirmation_3", "confirmation_4" }
                        .Select(type => (JsonNode)new JsonObject { ["date"] = signed, ["type"] = type }).ToArray()),
                    ["person_confirmations"] = new JsonObject { ["person_display_name"] = "Alice Martin", ["person_rendario_id"] = 10000001 }
                };
                // The stored node itself is returned, not a copy, so callers can append contacts
                // to it or later remove exactly this form by reference.
                Store["self_certifications"].Add(form);
                return form;
            }
        }

        /// <summary>
        /// Returns deep copies so callers can read the forms after the lock is released without
        /// touching the live store.
        /// </summary>
        static JsonObject[] Forms(int horseUid, int showUid)
        {
            lock (Store.Lock)
                return Store["self_certifications"].OfType<JsonObject>()
                    .Where(f => (int)f["horse_uid"] == horseUid && (int)f["show_uid"] == showUid).Select(f => (JsonObject)f.DeepClone()).ToArray();
        }

        /// <summary>The horse found with the search page, its health actions open.</summary>
        static AppDriver OnHorseHealth(AppDriver app, string id, string name)
        {
            app.Run("tap Search a horse");
            app.Run("type HorseSearchBar " + id);
            // Waits for the search result to appear before tapping it.
            app.Run("wait " + name);
            app.Run("tap " + name);
            app.Run("tap Horse health");
            return app;
        }

        /// <summary>The athlete, who owns Quintus du Bois, on its health actions.</summary>
        static AppDriver AthleteOnQuintusForms() => OnHorseHealth(TestEnvironment.LogIn("10000001", "athlete1"), "105XY01", "Quintus du Bois");

        /// <summary>The new form of Quintus du Bois for Soers Aachen, its contacts filled in: the user as person responsible and
        /// groom, a veterinarian typed in the popup.</summary>
        static void FillContacts(AppDriver app)
        {
            // Turns on the first switch, which fills the person responsible with the user; the
            // number is then typed into the first ContactNumberEntry.
            app.Run("tap Switch");
            app.Run("type ContactNumberEntry +33 6 11 11 11 11");
            // The second switch does the same for the groom; "#2" and "#3" pick the second and
            // third entry with that id.
            app.Run("tap Switch #2");
            app.Run("type ContactNumberEntry #2 +33 6 22 22 22 22");
            app.Run("tap Enter a name");
            // The type command finds its entry by current text or placeholder, here the popup's
            // "Enter a name".
            app.Run("type \"Enter a name\" Dr Hugo Blanc");
            app.Run("tap OK");
            app.Run("type ContactNumberEntry #3 +33 6 33 33 33 33");
        }

        [Fact]
        public void TheListShowsWhatEachFormAllowsWhenItWasSignedInLocalTimeAndADeletionTakesItOffTheCount()
        {
            // Gives Quintus du Bois a Soers Aachen form on top of the one it already has, so the
            // list counts 2.
            AddForm(2001, 3002);
            var app = AthleteOnQuintusForms();
            var list = app.Run("tap Self-certification form");
            Assert.Contains("Label \"Forms: 2\"", list);
            // A show not started yet may lose its form; a started or past one's is only seen.
            Assert.Matches("Label \"Soers Aachen \\(GER\\)\"[^\\n]*<delete>\\n", list);
            Assert.Matches("Label \"RDS Showgrounds Dublin \\(IRL\\)\"[^\\n]*<eye>\\n", list);

            // TZ is saved so the finally block can put it back even when an assertion fails.
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Asia/Kolkata");
            // Clears the cached local zone so the page converts times with the new TZ; 12:05 UTC
            // plus 5:30 gives the 17:35 shown.
            TimeZoneInfo.ClearCachedData();
            try
            {
                var form = app.Run("tap Soers Aachen (GER)");
                Assert.Contains("[page] SelfCertificationFormContactInfoPage", form);
                // A saved form opens read-only: its entries are disabled and the step dots are not
                // shown.
                Assert.Contains("Entry \"Dr Ines Roth\" placeholder=\"Enter a name\" (disabled)", form);
                Assert.Contains("Label \"03/03/2025\\n17:35 (UTC+05:30)\"", form);
                Assert.Contains("Label \"Submitted by Alice Martin (10000001)\"", form);
                Assert.DoesNotContain("Dots", form);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }

            app.Run("tap OK");
            // Only the Aachen row carries the delete icon, so this tap targets that form.
            Assert.Contains("[dialog] Warning | Delete this self-certification? [Yes] [Cancel]", app.Run("tap delete"));
            var after = app.Run("tap Yes");
            Assert.Contains("Label \"Forms: 1\"", after);
            Assert.DoesNotContain("Soers Aachen", after);
            // Checks that the store no longer has the form, not only that the list stopped showing
            // it.
            Assert.Empty(Forms(2001, 3002));
        }

        [Fact]
        public void AVetNotAssociatedAssociatesThenFillsInANewFormWhichTheListShowsUntilItIsDeleted()
        {
            // The third argument picks the button that opens the app in the vet's role.
            var app = TestEnvironment.LogIn("10000002", "vet12345", "actAsVetButton");
            app.Run("tap tab_horsesearch_selector");
            OnHorseHealth(app, "105XY02", "Bella Luna");
            // Without an association the list is not opened; the dialog offers to create one
            // first.
            Assert.Contains("[dialog] You are not associated with this horse. Associate with it first. [Associate] [Cancel]", app.Run("tap Self-certification form"));
            app.Run("tap Associate");
            app.Run("type \"Select one option\" Veterinarian");
            var list = app.Run("tap Swipe to confirm");
            Assert.Contains("[page] SelfCertificationListPage", list);
            Assert.Contains("Label \"No self-certification yet\"", list);
            app.Run("tap OK");

            app.Run("tap Create a new self-certification");
            var form = app.Run("tap Soers Aachen (GER)");
            // Five dots, one per step of the form; the first is filled on the contacts step.
            Assert.Contains("Dots ●○○○○", form);
            // This vet has signed no earlier form, so the popup has no one to offer.
            Assert.Contains("Label \"No previous persons\"", app.Run("tap Enter a name"));
            app.Run("type \"Enter a name\" Marc Dubois");
            app.Run("tap OK");
            app.Run("type ContactNumberEntry +32 470 00 00 01");
            // The groom switch fills in the logged-in vet's own name, family name first.
            Assert.Contains("Entry \"Leclerc Victor\"", app.Run("tap Switch #2"));
            app.Run("type ContactNumberEntry #2 +32 470 00 00 02");
            app.Run("tap Enter a name");
            app.Run("type \"Enter a name\" Dr Anna Verbeek");
            app.Run("tap OK");
            // The veterinarian's number is left empty.
            Assert.Contains("[dialog] Please fill in all fields [OK]", app.Run("tap Swipe to confirm"));
            app.Run("tap OK");
            app.Run("type ContactNumberEntry #3 +32 470 00 00 03");

            // With all numbers given, the swipe moves on to the first legal text, which names the
            // horse and its passport number.
            var text = app.Run("tap Swipe to confirm");
            Assert.Contains("[page] SelfCertificationFormTextPage", text);
            Assert.Contains("Dots ●●○○○", text);
            Assert.Contains("Label \"I certify that Bella Luna (105XY02) has shown no sign of disease.\"", text);
            // Each of these three swipes advances one step, filling the third, fourth and fifth
            // dot.
            foreach (var dots in new[] { "●●●○○", "●●●●○", "●●●●●" })
                Assert.Contains("Dots " + dots, app.Run("tap Swipe to confirm"));
            // The swipe on the fifth step posts the form; the success popup is awaited because it
            // appears only after the server answers.
            app.Run("tap Swipe to confirm");
            var done = app.Run("wait Successfully submitted for");
            Assert.Contains("[modal] SelfCertificationFormSuccessPopupPage", done);
            Assert.Contains("Label \"Bella Luna - 105XY02\"", done);

            // Exactly one form must now be stored for Bella Luna at Soers Aachen.
            var sent = Assert.Single(Forms(2002, 3002));
            // The contacts are stored in role order, each with the name and number typed.
            Assert.Equal(new[] { "responsible Marc Dubois +32 470 00 00 01", "groom Leclerc Victor +32 470 00 00 02", "veterinarian Dr Anna Verbeek +32 470 00 00 03" },
                sent["contacts"].AsArray().Select(c => $"{c["type"]} {c["name"]} {c["contact_number"]}"));
            Assert.Equal(new[] { "contact_info", "confirmation_1", "confirmation_2", "confirmation_3", "confirmation_4" }, sent["confirmations"].AsArray().Select(c => (string)c["type"]));
            // The signer recorded on the form is the vet who filled it in.
            Assert.Equal(10000002, (int)sent["person_confirmations"]["person_rendario_id"]);

            list = app.Run("tap OK");
            Assert.Contains("Label \"Forms: 1\"", list);
            // "[0]" marks the first row of the list.
            Assert.Contains("[0] Label \"Soers Aachen (GER)\"", list);
            app.Run("tap delete");
            var empty = app.Run("tap Yes");
            Assert.Contains("Label \"No self-certification yet\"", empty);
            // An empty list shows its message and hides the count label.
            Assert.DoesNotContain("Forms:", empty);
        }

        [Fact]
        public void ThePersonsEnteredBeforeAreOfferedForTheirRoleAndFilteredAndTheIAmSwitchFollowsTheName()
        {
            // An earlier form's person with no role is offered for every role.
            lock (Store.Lock) AddForm(2001, 3001)["contacts"].AsArray().Add(new JsonObject { ["name"] = "Lena Vogt", ["contact_number"] = "+49 170 0000004" });
            var app = AthleteOnQuintusForms();
            app.Run("tap Self-certification form");
            app.Run("tap Create a new self-certification");
            // Checks the screen dump of the new-form page for this view id.
            Assert.Contains("#myHorsesIndicatorImageView", app.Run("screen"));
            app.Run("tap Soers Aachen (GER)");

            // Jean Petit was Quintus du Bois's groom: he is not offered as person responsible.
            var responsible = app.Run("tap Enter a name");
            Assert.Contains("[modal] SelfCertificationFormAutocompletePopupPage", responsible);
            Assert.Contains("[0] Label \"Alice Martin\"", responsible);
            Assert.DoesNotContain("Jean Petit", responsible);
            // The filter ignores letter case and matches inside a name, so "mART" still finds
            // Alice Martin.
            Assert.Contains("[0] Label \"Alice Martin\"", app.Run("type \"Enter a name\" mART"));
            // Targets the entry by its current text "mART" and replaces it.
            var none = app.Run("type mART Zoe");
            Assert.Contains("Label \"No matching person\"", none);
            Assert.DoesNotContain("Alice Martin", none);
            app.Run("tap Cancel");
            app.Run("tap Enter a name");
            var picked = app.Run("tap Alice Martin");
            Assert.Contains("Entry \"Alice Martin\" placeholder=\"Enter a name\"", picked);
            // Picking a person also fills in the number kept from the earlier form.
            Assert.Contains("#ContactNumberEntry Entry \"+33 6 00 00 00 01\"", picked);
            // The groom's popup offers the person who was groom before.
            Assert.Contains("[0] Label \"Jean Petit\"", app.Run("tap Enter a name"));
            app.Run("tap Cancel");
            // Picked for the groom, the person with no role fills the groom's fields.
            app.Run("tap Enter a name");
            // (?s) lets ".*" cross lines, so the pattern can pass the responsible's fields and
            // reach the groom's name and number.
            Assert.Matches("(?s)Entry \"Alice Martin\".*Entry \"Lena Vogt\" placeholder=\"Enter a name\"\n *#ContactNumberEntry Entry \"\\+49 170 0000004\"", app.Run("tap Lena Vogt"));

            // The user is the person responsible: his own name, a number to give; switched off, the name goes.
            var me = app.Run("tap Switch");
            Assert.Contains("Switch [x]", me);
            // With the switch on, the user's name is written family name first and the number
            // entry is left empty.
            Assert.Contains("Entry \"Martin Alice\" placeholder=\"Enter a name\"\n    #ContactNumberEntry Entry \"\"", me);
            var notMe = app.Run("tap Switch");
            Assert.DoesNotContain("Martin Alice", notMe);
            // His name typed in the popup in another letter case turns the switch on, and stays as typed.
            app.Run("tap Enter a name");
            app.Run("type \"Enter a name\" martin alice");
            var typed = app.Run("tap OK");
            Assert.Contains("Switch [x]", typed);
            Assert.Contains("Entry \"martin alice\"", typed);
        }

        [Fact]
        public void AShowTheServerRefusesIsSaidAndAPostRefusedLeavesTheLastStepToSwipeAgain()
        {
            // A form already on file for Grand Parquet makes the app refuse that show.
            AddForm(2001, 3001);
            string end;
            lock (Store.Lock)
            {
                // The end date is saved first so the finally block can restore it even if an
                // assertion fails.
                end = (string)Store.Show(3005)["show_date_end"];
                // Setting the end to midnight yesterday makes Paddock Hall Namur a finished show.
                Store.Show(3005)["show_date_end"] = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd'T'00:00:00");
            }
            try
            {
                var app = AthleteOnQuintusForms();
                app.Run("tap Self-certification form");
                app.Run("tap Create a new self-certification");
                Assert.Contains("[dialog] This show is already finished. [OK]", app.Run("tap Paddock Hall Namur (BEL)"));
                app.Run("tap OK");
                Assert.Contains("[dialog] A self-certification already exists for this show. [OK]", app.Run("tap Grand Parquet Fontainebleau (FRA)"));
                app.Run("tap OK");

                app.Run("tap Soers Aachen (GER)");
                FillContacts(app);
                // Four swipes lead from the contacts through the texts to the fifth step without
                // posting anything.
                for (int i = 0; i < 4; i++) app.Run("tap Swipe to confirm");
                // Meanwhile another phone has certified the horse for the show.
                var other = AddForm(2001, 3002);
                // The form just added under it makes the server refuse the post, and the page
                // stays on the fifth step.
                var refused = app.Run("tap Swipe to confirm");
                // The error dialog comes only after the server's answer, so it is waited for.
                Assert.Contains("[dialog] An error occurred [OK]", app.Run("wait An error occurred"));
                Assert.Contains("Dots ●●●●●", refused);
                // Removing the conflicting form by reference lets the retried swipe go through.
                lock (Store.Lock) Store["self_certifications"].Remove(other);
                app.Run("tap OK");
                app.Run("tap Swipe to confirm");
                Assert.Contains("[modal] SelfCertificationFormSuccessPopupPage", app.Run("wait Successfully submitted for"));
                var sent = Assert.Single(Forms(2001, 3002));
                Assert.Equal(5, sent["confirmations"].AsArray().Count);
                // The groom is the user, filled in by the switch, with the name written family
                // name first.
                Assert.Contains(sent["contacts"].AsArray(), c => (string)c["type"] == "groom" && (string)c["name"] == "Martin Alice");
            }
            finally
            {
                lock (Store.Lock) Store.Show(3005)["show_date_end"] = end;
            }
        }
    }
}
