/*
 * Calls the app's own UserService and API against the server store and checks what comes back.
 * Login turns the callback-based UserService.Login into an awaitable result: either a JWT or a
 * status code with its error. One test logs in with a JWT and reads the user's claims. Another
 * posts an association, reads it back in the user's horses, and then sees a second post refused as
 * a conflict.
 */
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DalviZo;
using DalviZo.Enums;
using DalviZo.Payloads;
using Xunit;

namespace HorseApp.Tests
{
    // The app's own services against the server stand-in: the password is checked, the JWT it answers logs in, and
    // what a POST stores a later GET returns.
    public class ServerTests
    {
        /// <summary>
        /// Only one callback fires per call: success fills the JWT, failure fills the code and
        /// error. TrySetResult ignores any later result.
        /// </summary>
        static Task<(string Jwt, HttpStatusCode? Code, LoginErrorResponse Error)> Login(string id, string password)
        {
            // Reading TestEnvironment.App runs its getter before UserService is created.
            _ = TestEnvironment.App;
            // RunContinuationsAsynchronously keeps the awaiting test code from running inside the
            // service's callback.
            var done = new TaskCompletionSource<(string, HttpStatusCode?, LoginErrorResponse)>(TaskCreationOptions.RunContinuationsAsynchronously);
            new UserService().Login(id, password, jwt => done.TrySetResult((jwt, null, null)), (code, error) => done.TrySetResult((null, code, error)));
            // The task fails with a TimeoutException if neither callback fires within 20 seconds.
            return done.Task.WaitAsync(System.TimeSpan.FromSeconds(20));
        }

        [Fact]
        public async Task RightPasswordLogsInWithTheServersClaims()
        {
            var (jwt, code, _) = await Login("10000004", "multi123");
            Assert.Null(code);
            Assert.True(new UserService().LoginWithJWT(jwt, "multi123", false));
            Assert.Equal(10000004, User.Instance.RendarioId);
            Assert.True(User.Instance.Use2FA);
            // A single account carries all three roles.
            Assert.True(User.Instance.HasRole(UserRole.Veterinarian) && User.Instance.HasRole(UserRole.OCMember) && User.Instance.HasRole(UserRole.RENDARIOOfficial));
        }

        [Fact]
        public async Task WrongPasswordAndExpiredAccountAreRefused()
        {
            var (jwt, code, _) = await Login("10000002", "wrong");
            Assert.Null(jwt);
            Assert.Equal(HttpStatusCode.Unauthorized, code);

            var (_, expiredCode, error) = await Login("10000005", "expired1");
            Assert.Equal(HttpStatusCode.Forbidden, expiredCode);
            // The expired account is refused with Forbidden and an error code, together with a
            // non-null date.
            Assert.Equal(LoginErrorResponse.ErrorCode.HorseAppAthleteAllowLogin, error.MyErrorCode);
            Assert.NotNull(error.MyDateTime);
        }

        [Fact]
        public async Task AssociationPostedIsInMyHorsesAndCannotBePostedTwice()
        {
            var (jwt, _, _) = await Login("10000002", "vet12345");
            // API.Instance is used below, so the user must be logged in with the JWT first.
            Assert.True(new UserService().LoginWithJWT(jwt, "vet12345", false));
            var payload = new PostMyHorsesAssociationPayload { HorseUid = 2003, RelationshipEnum = MyHorsesRelationship.Groom, Comment = "stable 4" };
            API.APIError error = null;
            await API.Instance.PostMyHorsesAssociation(payload, () => { }, e => error = e);
            Assert.Null(error);

            var mine = await API.Instance.GetMyHorses();
            Assert.Contains(mine.Result, h => h.HorseUid == 2003);
            await API.Instance.PostMyHorsesAssociation(payload, () => { }, e => error = e);
            // The same payload posted twice gets Conflict, along with the message key the server
            // sends.
            Assert.Equal(HttpStatusCode.Conflict, error.StatusCode);
            Assert.Equal("api_alreadyAssociated", error.MessageKey);

            // The vet has no horse of his own for the tests after this one.
            lock (TestEnvironment.Store.Lock)
                foreach (var a in TestEnvironment.Store["associations"].Where(a => (int)a["horse_uid"] == 2003 && (int)a["person_rendario_id"] == 10000002).ToList())
                    TestEnvironment.Store["associations"].Remove(a);
        }
    }
}
