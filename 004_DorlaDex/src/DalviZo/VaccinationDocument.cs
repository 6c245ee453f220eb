using System.Collections.Generic;
using Xamarin.Forms;

namespace DalviZo
{
    /// <summary>
    /// Represents the vaccination documents
    /// </summary>
    public class VaccinationDocument
    {
        /// <summary>
        /// The list of existing documents for this particular vaccination
        /// </summary>
        public List<VaccinationPhoto> ExistingDocuments = new List<VaccinationPhoto>();

        /// <summary>
        /// Includes the new documents added after scanning documents for a vaccination/vaccine. 
        /// Some vaccination/vaccine could already have a bunch of photos saved ( <see cref="ExistingDocuments"/>) and then we add new ones (<see cref="NewDocuments"/>)
        /// </summary>
        public List<VaccinationPhoto> NewDocuments = new List<VaccinationPhoto>();
    }
}
