/*
 * Maps Scan.MovementTypeEnum values to localized display names through the t() extension, and
 * converts them to and from the snake_case keys used for movement types. ToKey and ToMovementType
 * are inverses for the four known values, with Unknown standing for anything unrecognized.
 */
using ObdeTix.Extensions;

namespace DalviZo
{
    public static class ScanExtensions
    {
        /// <summary>
        /// Each known type is localized from its own movement_type_ string key; Unknown and
        /// unmatched values give null rather than text.
        /// </summary>
        public static string LocalizedName(this Scan.MovementTypeEnum movementType)
        {
            switch (movementType)
            {
                case Scan.MovementTypeEnum.SelfCheckIn:
                    return "movement_type_self_check_in".t();
                case Scan.MovementTypeEnum.CheckOut:
                    return "movement_type_check_out".t();
                case Scan.MovementTypeEnum.ExamOnArrival:
                    return "movement_type_exam_on_arrival".t();
                case Scan.MovementTypeEnum.OCCheckOut:
                    return "movement_type_oc_check_out".t();
                case Scan.MovementTypeEnum.Unknown:
                default:
                    return null;
            }
        }

        /// <summary>
        /// These keys differ from the localization keys; for example, ExamOnArrival maps to
        /// examination_on_arrival. Unknown yields null.
        /// </summary>
        public static string ToKey(this Scan.MovementTypeEnum movementType)
        {
            switch (movementType)
            {
                case Scan.MovementTypeEnum.SelfCheckIn:
                    return "self_check_in";
                case Scan.MovementTypeEnum.CheckOut:
                    return "check_out";
                case Scan.MovementTypeEnum.ExamOnArrival:
                    return "examination_on_arrival";
                case Scan.MovementTypeEnum.OCCheckOut:
                    return "oc_check_out";
                case Scan.MovementTypeEnum.Unknown:
                default:
                    return null;
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "Check_Out", null or an empty string all become
        /// Unknown; Unknown.ToKey() gives null, which maps back to Unknown.
        /// </summary>
        public static Scan.MovementTypeEnum ToMovementType(this string movementTypeKey)
        {
            switch (movementTypeKey)
            {
                case "self_check_in":
                    return Scan.MovementTypeEnum.SelfCheckIn;
                case "check_out":
                    return Scan.MovementTypeEnum.CheckOut;
                case "examination_on_arrival":
                    return Scan.MovementTypeEnum.ExamOnArrival;
                case "oc_check_out":
                    return Scan.MovementTypeEnum.OCCheckOut;
                default:
                    return Scan.MovementTypeEnum.Unknown;
            }
        }
    }
}
