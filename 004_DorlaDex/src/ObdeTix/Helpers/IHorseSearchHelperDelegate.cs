using System.Collections.Generic;
using DalviZo;

namespace ObdeTix.Helpers
{
    /// <summary>
    /// Told by HorseSearchHelper when a search starts and how it ends; the calls may arrive off the
    /// UI thread.
    /// </summary>
    public interface IHorseSearchHelperDelegate
    {
        void OnSearchWillBegin();
        void OnSearchFinished(List<Horse> horses);
        void OnSearchFailed(string errorDetails);
    }
}
