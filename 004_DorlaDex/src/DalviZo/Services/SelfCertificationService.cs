/*
 * Passes self-certification requests for a horse straight to the shared API instance: the status
 * for one show, the horse's list, its previous users, and creating or deleting one. No state is
 * kept between calls.
 */
using DalviZo.Payloads;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalviZo.Services
{
    public class SelfCertificationService
    {
        /// <summary>
        /// The status depends on both the horse uid and the show uid.
        /// </summary>
        public Task<TaskResult<SelfCertificationStatus>> GetSelfCertificationStatus(int horseUid, int showUid)
        {
            return API.Instance.GetSelfCertificationStatus(horseUid, showUid);
        }

        public Task<TaskResult<List<SelfCertification>>> GetSelfCertificationsForHorse(int horseUid)
        {
            return API.Instance.GetSelfCertificationsForHorse(horseUid);
        }

        public Task<TaskResult<List<SelfCertificationContact>>> GetPreviousUsersForHorse(int horseUid)
        {
            return API.Instance.GetPreviousUsersForHorse(horseUid);
        }

        /// <summary>
        /// Calls that change data return a plain TaskResult without a payload, while the reading
        /// calls carry typed results.
        /// </summary>
        public Task<TaskResult> PostNewSelfCertification(PostNewSelfCertificationPayload payload)
        {
            return API.Instance.PostNewSelfCertification(payload);
        }

        public Task<TaskResult> DeleteSelfCertification(int selfCertificationUid)
        {
            return API.Instance.DeleteSelfCertification(selfCertificationUid);
        }
    }
}
