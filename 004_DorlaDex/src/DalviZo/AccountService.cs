/*
 * Wraps an IAccountRepository to run a two-step account flow. MatchAccount looks up a person and
 * remembers the JWT that the repository returns; RequestNewAccount then sends that stored JWT to
 * request the account. The token lives in a private field of this instance, so both calls must go
 * through the same AccountService object and in that order. Vet account creation is passed
 * straight through.
 */
using System;
using System.Collections.Generic;
using DalviZo.RENDARIO;

namespace DalviZo
{
    // ==================== CLASS AccountService ==================== //
    
    public class AccountService
    {
        #region My Private Members

        private IAccountRepository AccountRepository;

        #endregion

        #region Constructor
        
        public AccountService(IAccountRepository accountRepository)
        {
            this.AccountRepository = accountRepository;
        }
        
        #endregion 
        
        #region Public Methods

        public void MatchAccount(
            string firstName,
            string familyName,
            string email,
            DateTime dateBirth,
            Country competingCountry,
            List<Config.PersonGroup> groups,
            Action<bool> onSuccess,
            Action onFailed)
        {
            // Cleared first so that a failed or unfinished match cannot leave an older token for
            // RequestNewAccount to use.
            lastJwtMatchAccount = null;
            
            AccountRepository.MatchAccount(
                firstName,
                familyName,
                email,
                dateBirth,
                competingCountry,
                groups,
                (success, jwt) =>
                {
                    // The token is stored whether success is true or false; callers only see the
                    // bool.
                    lastJwtMatchAccount = jwt;
                    onSuccess(success);
                },
                onFailed);
        }

        private string lastJwtMatchAccount;
        public void RequestNewAccount(Action<bool> onSuccess, Action onFailed)
        {
            // With no earlier match callback there is no token, so onFailed runs synchronously and
            // the repository is never called.
            if(lastJwtMatchAccount == null)
            {
                onFailed();
                return;
            }
            AccountRepository.RequestNewAccountWithJWT(lastJwtMatchAccount, onSuccess, onFailed);
        }

        public void CreateVetAccount(Person person, Action onSuccess, Action<string> onError)
        {
            AccountRepository.CreateVetAccount(person, onSuccess, onError);
        }
        
        #endregion
    }
}
