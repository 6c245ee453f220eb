using System.Net;
using System.Threading.Tasks;
using DalviZo;
using Xunit;

namespace HorseApp.Tests
{
    // The app's own UserService against the server stand-in: the password is checked and the JWT it answers logs in.
    public class ServerLoginTests
    {
        static Task<(string Jwt, HttpStatusCode? Code, LoginErrorResponse Error)> Login(string id, string password)
        {
            _ = TestEnvironment.App;
            var done = new TaskCompletionSource<(string, HttpStatusCode?, LoginErrorResponse)>(TaskCreationOptions.RunContinuationsAsynchronously);
            new UserService().Login(id, password, jwt => done.TrySetResult((jwt, null, null)), (code, error) => done.TrySetResult((null, code, error)));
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
            Assert.Equal(LoginErrorResponse.ErrorCode.HorseAppAthleteAllowLogin, error.MyErrorCode);
            Assert.NotNull(error.MyDateTime);
        }
    }
}
