/*
 * Builds unsigned JWTs whose payload carries an exp and a request object, and passes them to the
 * process's User singleton. The tests check which tokens it accepts and what it reads from the
 * claims: the id, the full name with family name first, the 2FA flag, the known roles plus the
 * default role, and each role's rights. Test parallelisation is turned off for the whole assembly,
 * since these tests and the others share one app, one user and one server.
 */
using System;
using System.Text;
using DalviZo;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HorseApp.Tests
{
    // The JWT that login hands to User: its claims decide names, 2FA and the roles the user may act as.
    public class UserJwtTests
    {
        internal static string Jwt(JObject request, long exp)
        {
            // Base64url without padding, as JWT segments use it: trailing '=' is trimmed, and '+'
            // and '/' become '-' and '_'.
            string Part(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            // A header with alg none, the payload, and an empty signature after the last dot give
            // the three parts the token needs.
            return Part("{\"alg\":\"none\"}") + "." + Part(new JObject { ["exp"] = exp, ["request"] = request }.ToString()) + ".";
        }

        [Fact]
        public void ClaimsGiveNamesRolesAndAuthorizations()
        {
            var request = new JObject
            {
                ["rendarioId"] = 10021, ["firstName"] = "Anna", ["familyName"] = "Berg", ["is2FAActive"] = true, ["onlyAth"] = false,
                ["rolesAndAuthorizations"] = new JObject { ["VET"] = new JArray("canVaccinate", "canExaminateHorses", "unknownRight"), ["XYZ"] = new JArray() }
            };
            _ = TestEnvironment.App;
            var user = User.Instance;
            // The token goes behind the bearer prefix and expires one hour from now.
            Assert.True(user.LoginWithJWT(User.AUTHORIZATION_HEADER_BEARER_TOKEN_PREFIX + Jwt(request, DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds()), "secret", false));

            Assert.Equal(10021, user.RendarioId);
            Assert.Equal("Berg Anna", user.FullName);
            Assert.True(user.Use2FA);
            // VET plus the DEFAULT role every user gets; the unknown role is dropped.
            Assert.True(user.HasRole(UserRole.Veterinarian) && user.HasRole(UserRole.Default) && user.HasMultipleRoles());
            Assert.False(user.HasRole(UserRole.OCMember));
            user.CurrentUserRole = UserRole.Veterinarian;
            Assert.True(user.HasAuthorization(UserAuthorization.CanVaccinate));
            Assert.False(user.HasAuthorization(UserAuthorization.CanMeasurePony));
            user.CurrentUserRole = UserRole.Default;
            Assert.False(user.HasAuthorization(UserAuthorization.CanVaccinate));
        }

        [Fact]
        public void TokenWithoutRendarioIdOrThreePartsIsRefused()
        {
            _ = TestEnvironment.App;
            var user = User.Instance;
            // A token without rendarioId and with exp 0 is refused, and so is a two-part string;
            // neither logs the user in.
            Assert.False(user.LoginWithJWT(Jwt(new JObject { ["firstName"] = "Anna" }, 0), "secret", false));
            Assert.False(user.LoginWithJWT("abc.def", "secret", false));
            Assert.False(user.IsLogged);
        }
    }
}
