/*
 * Declares three account requests, each reporting its outcome through success and failure
 * callbacks instead of a return value.
 */
using System;
using System.Collections.Generic;

namespace DalviZo
{
    /// <summary>
    /// Account requests behind AccountService.
    /// </summary>
    public interface IAccountRepository
    {
        /// <summary>
        /// onFailed carries no detail, unlike CreateVetAccount's onError, which gets a text.
        /// </summary>
        void MatchAccount(string firstName, string familyName, string email, DateTime dateBirth, Country competingCountry, List<Config.PersonGroup> groups, Action<bool, string> onSuccess, Action onFailed);

        void RequestNewAccountWithJWT(string jwt, Action<bool> onSuccess, Action onFailed);

        void CreateVetAccount(Person person, Action onSuccess, Action<string> onError);
    }
}
