/*
 * Passes language loading and initialization through to the injected repository and adds a
 * blocking lookup of one language by code.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalviZo
{
    public class LanguagesService
    {
        private ILanguagesRepository LanguagesRepository;

        public LanguagesService(ILanguagesRepository languagesRepository)
        {
            LanguagesRepository = languagesRepository;
        }

        public Task<TaskResult<List<Language>>> GetLanguages() => LanguagesRepository.GetLanguages();

        public void LanguagesInitialization() => LanguagesRepository.InitLanguages();

        public Language GetLanguageForCode(string code)
        {
            // Task.Run puts the await on the thread pool before Result blocks the caller; the
            // lookup returns null when no language has the code.
            Task<Language> task = Task.Run(async () =>
            {
                return (await LanguagesRepository.GetLanguages()).Result.Find(language => language.Code.Equals(code));
            });
            return task?.Result;
        }

    }
}
