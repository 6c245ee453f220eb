/*
 * Maps the JSON fields token and refresh_token of an auth API response to properties.
 */
using Newtonsoft.Json;
using System;

namespace PribeNia.Essentials.Auth
{
    [Serializable]
    public class ApiResponseModel
    {
        [JsonProperty("token")]
        public string Token { get; set; }
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }
    }
}
