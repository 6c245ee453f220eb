/*
 * Process-wide session state for the signed-in user, built once as a singleton. At startup it
 * reads the stored JWT and password: a still-valid token is parsed directly, and an expired one
 * triggers a fresh login with the stored id and password. ParseJWT decodes the token body into
 * name, id, flags and a role-to-authorizations map, which HasRole, HasAuthorization and
 * HasMultipleRoles then query. LoginWithJWT can persist the credentials, and Logout wipes memory,
 * persisted credentials and cached scan and vaccine data.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ObdeTix.Helpers;
using VallaVel;
using DalviZo.Services;
using Newtonsoft.Json.Linq;
using HttpStatusCode = System.Net.HttpStatusCode;

namespace DalviZo
{
    public class User
    {
        /// <summary>
        /// ParseJWT strips this prefix, so "Bearer abc.def.ghi" and the bare token are handled
        /// alike.
        /// </summary>
        public static string AUTHORIZATION_HEADER_BEARER_TOKEN_PREFIX = "Bearer ";

        public static User Instance { get; private set; } = new User();

		#region Properties

		/// <summary>
		/// HasAuthorization checks only this role's list; Logout resets it to Default.
		/// </summary>
		public UserRole CurrentUserRole;

		/// <summary>
		/// Family name only gives the family name, both give "Family First", and only a first name
		/// gives the first name.
		/// </summary>
		public string FullName { get {

                if (FamilyName != null && FirstName == null)
                    return FamilyName;

                if (FamilyName != null || FirstName == null)
                    return string.Format("{0} {1}", FamilyName, FirstName);

                return FirstName;

            } }

		public string FamilyName { get; private set; }

		public string FirstName { get; private set; }

		public string AdmNfNOC { get; private set; }

		public int? RendarioId { get; private set; }

		/// <summary>
		/// Gets or sets the JWT containing connection infos.
		/// </summary>
		/// <value>The JWT.</value>
		public string JWT { get; private set; }

        public bool Use2FA { get; private set; }

		public bool IsLogged { get; private set; }
		
		public bool IsAthleteWithoutOtherRoles { get; private set; }
		
		private string _password;
		/// <summary>
		/// Filled by ParseJWT; after a successful parse it always holds a Default entry, possibly
		/// with an empty list.
		/// </summary>
		private Dictionary<UserRole, List<UserAuthorization>> _rolesAndAuthorizations
			= new Dictionary<UserRole, List<UserAuthorization>>();

		#endregion

		#region Init

		private User()
		{
			string jwt = null;

			jwt = Config_And.LocalUserJWT;
			_password = Config_And.LocalUserPassword;

            // An unexpired token is re-parsed and persisted again. An expired one can't be used,
            // so the id is taken from its payload and ReloadSession logs in again with the stored
            // password.
            if (jwt != null && !IsJwtExpired(jwt))
                LoginWithJWT(jwt, _password, true);
            else if (jwt != null)
            {
                System.Console.WriteLine("Relogin");

                JToken envelop = this.JwtPayload(jwt)["request"];
                RendarioId = (int)envelop["rendarioId"];
                ReloadSession(null, null);
            }
	    }

        #endregion

		#region Methods

		public bool HasMultipleRoles()
        {
            // Because ParseJWT always adds Default, a token granting only VET yields Veterinarian
            // plus Default, and this returns true.
            return (_rolesAndAuthorizations.Count > 1);
		}

		public bool HasRole(UserRole role)
        {
            return _rolesAndAuthorizations.ContainsKey(role);
		}

        public bool HasAuthorization(UserAuthorization authorization)
        {
			// A role with no entry, for example before any login, has no authorizations.
			if(!_rolesAndAuthorizations.ContainsKey(CurrentUserRole))
				return false;

            return _rolesAndAuthorizations[CurrentUserRole].Contains(authorization);
		}

        public void ReloadSession(Action onSuccess, Action onFailed)
        {
            // Both the id and the stored password are needed to log in again; otherwise only
            // onFailed runs.
            if (RendarioId != null && _password != null)
            {
                API.Instance.LoginSync(RendarioId.ToString(), _password,
                    (jwt) => 
                    {
                        System.Console.WriteLine("Relogin success");
                        // A returned token that fails to parse is handled like a failed login:
                        // Logout clears the session before onFailed runs.
                        if (!LoginWithJWT(jwt, _password, true))
                        {
                            Logout();
                            onFailed?.Invoke();
                        }
                        else
                            onSuccess?.Invoke();
                            
                    },
                    (HttpStatusCode statusCode, LoginErrorResponse response) => 
                    {
                        System.Console.WriteLine("Relogin Failed");
                        // For security concern, if the relogin fails, we logout the user
                        Logout();
                        onFailed?.Invoke();
                    });
            }
            else
                onFailed?.Invoke();
        }

		/// <summary>
		/// Parses first and records the password only on success. With rememberMe it persists JWT,
		/// which is the parsed token without any Bearer prefix, along with the password for the
		/// next startup.
		/// </summary>
		public bool LoginWithJWT(string jwt, string password, bool rememberMe)
		{
			IsLogged = ParseJWT(jwt);

			if (IsLogged)
			{
				_password = password;

				if (rememberMe)
				{
					Config_And.LocalUserJWT = JWT;
					Config_And.LocalUserPassword = _password;
				}
			}

			return IsLogged;
		}

		public void Logout()
		{
			IsLogged = false;
			FirstName = null;
			FamilyName = null;
			RendarioId = null;
			JWT = null;
            AdmNfNOC = null;
			_password = null;
            IsAthleteWithoutOtherRoles = false;
            Use2FA = false;
			
            _rolesAndAuthorizations.Clear();
			CurrentUserRole = UserRole.Default;

            // Besides in-memory fields, cached Bluetooth scan logs and vaccine data are cleared,
            // and the persisted credentials are removed so the next startup finds no token.
            BluetoothHelper.ClearBTScanLogs();
            HorseVaccinationService.ClearVaccineCoursesFromSecureStorage();
            HorseVaccinationService.ClearVaccineBrandsFromSecureStorage();

            Config_And.LocalUserJWT = null;
            Config_And.LocalUserPassword = null;
		}

		/// <summary>
		/// Returns the decoded JSON body of a JWT, or null for a null token, a token without
		/// exactly three dot-separated parts, or any decode or parse failure. For "h.p.s" only "p"
		/// is base64url-decoded and read as UTF-8 JSON.
		/// </summary>
		JObject JwtPayload(string jwt)
		{
		    if (jwt == null)
		        return null;
            
            try
		    {
            string[] splitedToken = jwt.Split('.'); // spliting the three parts of the token (we just need to access the body)
            
            if(splitedToken.Length != 3)
                return null;
            
		        byte[] base64UrlJsonBytes = Utils.Base64UrlDecode(splitedToken[1]);
		        return JObject.Parse(System.Text.Encoding.UTF8.GetString(base64UrlJsonBytes));
		    }
            catch
		    {
		        return null;
            }
        }
		
		private bool ParseJWT(string jwt)
		{
		    if (jwt == null)
                return false;

		    // Removes a leading Bearer prefix before decoding.
		    if (jwt.Length >= AUTHORIZATION_HEADER_BEARER_TOKEN_PREFIX.Length && jwt.Substring(0, AUTHORIZATION_HEADER_BEARER_TOKEN_PREFIX.Length) ==AUTHORIZATION_HEADER_BEARER_TOKEN_PREFIX)
		        jwt = jwt.Substring(AUTHORIZATION_HEADER_BEARER_TOKEN_PREFIX.Length);

		    try
		    {
                JObject payload = JwtPayload(jwt);

                if (payload == null)
                    return false;

                // All user claims sit under the "request" object of the payload.
                JToken envelop = payload["request"];

                RendarioId = (int)envelop["rendarioId"];
                FamilyName = (string)envelop["familyName"];
                FirstName = (string)envelop["firstName"];
                AdmNfNOC = (string)envelop["admNF"];
                Use2FA = envelop.Value<bool>("is2FAActive");
                IsAthleteWithoutOtherRoles = envelop.Value<bool>("onlyAth");

                // Earlier roles are discarded so the new token fully replaces them.
                _rolesAndAuthorizations.Clear();

                // Get of roles
                JObject roles = envelop.Value<JObject>("rolesAndAuthorizations");
                if (roles != null && roles.HasValues)
                {
                    foreach (var roleAndAuthorization in roles)
                    {
                        // Get role
                        UserRole? role = null;

                        // Unknown role keys map to null and are skipped together with their
                        // authorizations.
                        switch (roleAndAuthorization.Key)
                        {
                            case "VET": role = UserRole.Veterinarian; break;
                            case "OC": role = UserRole.OCMember; break;
                            case "OFF": role = UserRole.RENDARIOOfficial; break;
                            case "DEFAULT": role = UserRole.Default; break;
                            default: role = null; break;
                        }

                        if (role != null)
                        {
                            _rolesAndAuthorizations.Add(role.Value, new List<UserAuthorization>());

							// Get authorization
                            JArray roleJson = roleAndAuthorization.Value as JArray ?? new JArray();

                            // A value that is not a JSON array counts as empty, and unknown
                            // authorization names are ignored. Example: "VET": ["canVaccinate",
                            // "x"] gives Veterinarian with only CanVaccinate.
                            foreach (string authorization in roleJson)
                            {
                                UserAuthorization? auth;

                                switch(authorization)
                                {
                                    case "canVaccinate": auth = UserAuthorization.CanVaccinate;break;
                                    case "canMeasurePony": auth = UserAuthorization.CanMeasurePony; break;
                                    case "canExaminateHorses": auth = UserAuthorization.CanExaminateHorses; break;
                                    case "canCheckTemperature": auth = UserAuthorization.CanCheckTemperature; break;
                                    case "canDownloadShowDocument": auth = UserAuthorization.CanDownloadShowDocument; break;
                                    default: auth = null; break;
                                }

                                if (auth != null)
                                    _rolesAndAuthorizations[role.Value].Add(auth.Value);
                            }
						}
                    }
				}

                if(!_rolesAndAuthorizations.ContainsKey(UserRole.Default))
                    _rolesAndAuthorizations.Add(UserRole.Default, new List<UserAuthorization>()); // We add an empty default right to all user

				// The token is stored only after every claim was read; an exception anywhere above
				// returns false instead.
				JWT = jwt;
		    }
            catch (Exception)
		    {
		        return false;
            }

            return true;
		}

        /// <summary>
        /// An unreadable token counts as expired. exp is seconds since the Unix epoch: 86400 means
        /// 1970-01-02 00:00 UTC, and the token is expired from that instant onward.
        /// </summary>
        bool IsJwtExpired(string jwt)
        {
            JObject parsedToken = JwtPayload(jwt);

            if (parsedToken == null)
                return true;
                    
            int exp = (int)parsedToken["exp"];
            System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            dt = dt.AddSeconds(exp).ToLocalTime();

            return System.DateTime.UtcNow.ToLocalTime() >= dt;
        }
    }

    #endregion
}
