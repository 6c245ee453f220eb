/*
 * Fetches a horse's sanctions from the shared API instance, grouped under string keys.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalviZo.Services
{
    public class SanctionsService
    {
        public Task<TaskResult<Dictionary<string, List<Sanction>>>> GetSanctions(int horseUid)
        {
            return API.Instance.GetSanctions(horseUid);
        }
    }
}
