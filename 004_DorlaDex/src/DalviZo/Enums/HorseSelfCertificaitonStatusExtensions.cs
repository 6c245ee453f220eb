/*
 * Maps the horse self-certification status between its wire strings, the enum, a display colour
 * and a text looked up through t(). Ok and Missing each have a fixed string and convert both ways.
 * Any other string parses to Unknown, and Unknown turns back into an empty string, which parses to
 * Unknown again, so a round trip stays on Unknown.
 */
using System;
using ObdeTix;
using ObdeTix.Extensions;
using DorlaDex;
using Xamarin.Forms;

namespace DalviZo.Enums
{
    public static class HorseSelfCertificaitonStatusExtensions
    {
        /// <summary>
        /// Matching is exact and case-sensitive: "Self_Certification_OK" or null gives Unknown.
        /// </summary>
        public static HorseSelfCertificationStatus GetHorseSelfCertificationStatus(this String status)
        {
            switch (status)
            {
                case "self_certification_ok":
                    return HorseSelfCertificationStatus.Ok;
                case "self_certification_missing":
                    return HorseSelfCertificationStatus.Missing;
                default:
                    return HorseSelfCertificationStatus.Unknown;
            }
        }

        public static String GetHorseSelfCertificationStatusAsString(this HorseSelfCertificationStatus status)
        {
            switch (status)
            {
                case HorseSelfCertificationStatus.Ok:
                    return "self_certification_ok";
                case HorseSelfCertificationStatus.Missing:
                    return "self_certification_missing";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Every value other than Ok and Missing, Unknown included, is shown in gray.
        /// </summary>
        public static Color GetHorseSelfCertificationStatusColor(this HorseSelfCertificationStatus status)
        {
            switch (status)
            {
                case HorseSelfCertificationStatus.Ok:
                    return CustomColors.HorseAppGreen;
                case HorseSelfCertificationStatus.Missing:
                    return CustomColors.HorseAppRed;
                default:
                    return Color.Gray;
            }
        }

        /// <summary>
        /// The keys given to t() are short words, not the wire strings used above.
        /// </summary>
        public static String GetHorseSelfCertificationStatusTranslation(this HorseSelfCertificationStatus status)
        {
            switch (status)
            {
                case HorseSelfCertificationStatus.Ok:
                    return "ok".t();
                case HorseSelfCertificationStatus.Missing:
                    return "missing".t();
                default:
                    return "unknown".t();
            }
        }
    }
}
