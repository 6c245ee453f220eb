/*
 * Defines the known vaccines as static Vaccine objects and maps VaccineType values to them.
 * Influenza is the default selection and the only vaccine offered, and extension methods resolve a
 * VaccineType to its Vaccine or name.
 */
using DalviZo;
using DalviZo.Enums;
using System.Collections.Generic;

namespace ObdeTix.Helpers
{
    public abstract class VaccineHelper
    {
        /// <summary>
        /// Public static mutable fields: every lookup returns this same instance, so changing it
        /// affects all callers.
        /// </summary>
        public static Vaccine Influenza = new Vaccine
        {
            Name = "Influenza",
            Uid = 1,
            Code = "INF"
        };

        public static Vaccine Vaccine2 = new Vaccine
        {
            Name = "Vaccine 2",
            Uid = 2,
            Code = "VA2"
        };

        public static VaccineType DefaultSelectedVaccine
        {
            get
            {
                return VaccineType.Influenza;
            }
        }

        /// <summary>
        /// Builds a new list on each access, so callers can change it without affecting others.
        /// </summary>
        public static List<VaccineType> AvailableVaccines
        {
            get
            {
                return new List<VaccineType>
                {
                    VaccineType.Influenza
                };
            }
        }

    }

    public static class VaccineExtensions
    {
        public static string Name(this VaccineType vaccine)
        {
            return vaccine.Vaccine().Name;
        }

        /// <summary>
        /// Any unmapped VaccineType returns null, and Name() reads Name from this result, so it
        /// expects a mapped value.
        /// </summary>
        public static Vaccine Vaccine(this VaccineType vaccine)
        {
            switch (vaccine)
            {
                case VaccineType.Influenza:
                    return VaccineHelper.Influenza;
                case VaccineType.Vacc2:
                    return VaccineHelper.Vaccine2;
                default:
                    return null;
            }
        }
    }
}
