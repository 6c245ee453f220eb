/*
 * Asks the shared API instance to email a show's report to a recipient, passing acceptType
 * unchanged.
 */
using System.Threading.Tasks;

namespace DalviZo.Services
{
    public class ShowService
    {
        public Task<TaskResult> SendShowReportEmail(int showUid, string recipient, string acceptType)
        {
            return API.Instance.SendShowReportEmail(showUid, recipient, acceptType);
        }
    }
}
