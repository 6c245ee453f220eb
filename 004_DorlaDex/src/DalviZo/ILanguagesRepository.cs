using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalviZo
{
    /// <summary>
    /// Language list source behind LanguagesService.
    /// </summary>
    public interface ILanguagesRepository
    {
        Task<TaskResult<List<Language>>> GetLanguages();

        void InitLanguages();
    }
}
