using Newtonsoft.Json;
using ObdeTix.Helpers;
using DalviZo.Enums;

namespace DalviZo 
{
    /// <summary>
    /// A Vaccination whose constructor presets Vaccine to the influenza vaccine.
    /// </summary>
    public class Vaccination_Influenza : Vaccination
    {
        public Vaccination_Influenza() : base()
		{
			Vaccine = VaccineExtensions.Vaccine(VaccineType.Influenza);
		}
    }
}
