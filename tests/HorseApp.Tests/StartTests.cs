/*
 * Runs the host as a separate process on a script of commands and checks the screen text it
 * prints. A new data folder starts on the login screen, while a folder where a login with the
 * stay-logged-in switch completed opens the horse details activity on the next start.
 */
using Xunit;

namespace HorseApp.Tests
{
    // The app starts as Android starts it, from ObdeTix_Application through MainActivity, on its own layouts and strings.
    public class StartTests
    {
        [Fact]
        public void LoggedOutStartShowsTheLoginScreen()
        {
            var screen = TestEnvironment.RunHost(TestEnvironment.NewDataDir(), "screen");
            Assert.Contains("[activity] LoginActivity", screen);
            Assert.Contains("#rendarioIdTextInput EditText \"\" hint=\"RENDARIO ID\"", screen);
            Assert.Contains("#passwordTextInput", screen);
            Assert.Contains("#loginButton AppCompatButton \"Log in\"", screen);
            Assert.Contains("\"Stay logged in\" [ ]", screen);
        }

        [Fact]
        public void StoredSessionOpensHomeOnTheNextStart()
        {
            // Both runs get the same folder, so the second start reads what the first run stored
            // there; waiting for the post-login text keeps the first run going until the login has
            // finished.
            var data = TestEnvironment.NewDataDir();
            TestEnvironment.RunHost(data, "type rendarioIdTextInput 10000001", "type passwordTextInput athlete1",
                "tap stayLoggedInSwitch", "tap loginButton", "wait Scan a microchip");

            var restart = TestEnvironment.RunHost(data, "screen");
            Assert.Contains("[activity] HorseDetailsAndDocumentListActivity", restart);
            Assert.DoesNotContain("LoginActivity", restart);
        }
    }
}
