/*
 * Implements IAccountRepository by passing every call and its callbacks unchanged to the
 * API.Instance singleton. That object decides when, and whether, onSuccess, onFailed or onError
 * run.
 */
using DalviZo.RENDARIO;
using System;
using System.Collections.Generic;

namespace DalviZo
{
    public class AccountRepository : IAccountRepository
    {
        /// <summary>
        /// onSuccess receives a success flag and a string. AccountService keeps that string as the
        /// JWT it later passes to RequestNewAccountWithJWT.
        /// </summary>
        public void MatchAccount(string firstName, string familyName, string email, DateTime dateBirth, Country competingCountry, List<Config.PersonGroup> groups, Action<bool, string> onSuccess, Action onFailed)
        {
            API.Instance.MatchAccount(firstName, familyName, email, dateBirth, competingCountry, groups, onSuccess, onFailed);
        }

        public void RequestNewAccountWithJWT(string jwt, Action<bool> onSuccess, Action onFailed)
        {
            API.Instance.RequestNewAccountWithJWT(jwt, onSuccess, onFailed);
        }

        public void CreateVetAccount(Person person, Action onSuccess, Action<string> onError)
        {
            API.Instance.CreateVetAccount(person, onSuccess, onError);
        }
    }
}
