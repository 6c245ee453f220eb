/*
 * Converts self-certification contact types and confirmation steps between wire strings, enum
 * values and display text, and steps through the confirmations in order. Each parse method falls
 * back to Other for any string it does not know, null included. Other turns back into an empty
 * string, so it round-trips through "" to Other. GetNext walks from ContactInfo through
 * Confirmation_1 to Confirmation_4 and then ends on Other.
 */
using System;
using ObdeTix;
using ObdeTix.Extensions;

namespace DalviZo.Enums
{
    public static class SelfCertificationEnumsExtensions
    {
        /// <summary>
        /// The three known names are lowercase and matched exactly, so "Groom" gives Other.
        /// </summary>
        public static SelfCertificationContactType GetSelfCertificationContactType(this String name)
        {
            switch (name)
            {
                case "responsible":
                    return SelfCertificationContactType.Responsible;
                case "groom":
                    return SelfCertificationContactType.Groom;
                case "veterinarian":
                    return SelfCertificationContactType.Veterinarian;
                default:
                    return SelfCertificationContactType.Other;
            }
        }

        public static String GetSelfCertificationContactTypeAsString(this SelfCertificationContactType type)
        {
            switch (type)
            {
                case SelfCertificationContactType.Responsible:
                    return "responsible";
                case SelfCertificationContactType.Groom:
                    return "groom";
                case SelfCertificationContactType.Veterinarian:
                    return "veterinarian";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Only Responsible uses a display key that differs from its wire string. Other has no
        /// display text and returns an empty string instead of passing a key to t().
        /// </summary>
        public static String GetSelfCertificationContactDisplayName(this SelfCertificationContactType type)
        {
            switch (type)
            {
                case SelfCertificationContactType.Responsible:
                    return "self_certification_person_responsible".t();
                case SelfCertificationContactType.Groom:
                    return "groom".t();
                case SelfCertificationContactType.Veterinarian:
                    return "veterinarian".t();
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Confirmation steps are numbered 1 to 4 in both the strings and the enum names;
        /// "confirmation_5" gives Other.
        /// </summary>
        public static SelfCertificationConfirmationType GetSelfCertificationConfirmationType(this String name)
        {
            switch (name)
            {
                case "contact_info":
                    return SelfCertificationConfirmationType.ContactInfo;
                case "confirmation_1":
                    return SelfCertificationConfirmationType.Confirmation_1;
                case "confirmation_2":
                    return SelfCertificationConfirmationType.Confirmation_2;
                case "confirmation_3":
                    return SelfCertificationConfirmationType.Confirmation_3;
                case "confirmation_4":
                    return SelfCertificationConfirmationType.Confirmation_4;
                default:
                    return SelfCertificationConfirmationType.Other;
            }
        }

        public static String GetSelfCertificationConfirmationTypeAsString(this SelfCertificationConfirmationType type)
        {
            switch (type)
            {
                case SelfCertificationConfirmationType.ContactInfo:
                    return "contact_info";
                case SelfCertificationConfirmationType.Confirmation_1:
                    return "confirmation_1";
                case SelfCertificationConfirmationType.Confirmation_2:
                    return "confirmation_2";
                case SelfCertificationConfirmationType.Confirmation_3:
                    return "confirmation_3";
                case SelfCertificationConfirmationType.Confirmation_4:
                    return "confirmation_4";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Trace: ContactInfo gives Confirmation_1, then each step moves up by one until
        /// Confirmation_3 gives Confirmation_4, and Confirmation_4 gives Other. Other also gives
        /// Other, so a loop from ContactInfo that stops on Other visits five values and then ends.
        /// </summary>
        public static SelfCertificationConfirmationType GetNext(this SelfCertificationConfirmationType current)
        {
            switch (current)
            {
                case SelfCertificationConfirmationType.ContactInfo:
                    return SelfCertificationConfirmationType.Confirmation_1;
                case SelfCertificationConfirmationType.Confirmation_1:
                    return SelfCertificationConfirmationType.Confirmation_2;
                case SelfCertificationConfirmationType.Confirmation_2:
                    return SelfCertificationConfirmationType.Confirmation_3;
                case SelfCertificationConfirmationType.Confirmation_3:
                    return SelfCertificationConfirmationType.Confirmation_4;
                // Confirmation_4 lands here, so Other marks the end of the sequence rather than a
                // step of its own.
                default:
                    return SelfCertificationConfirmationType.Other;
            }
        }
    }
}
