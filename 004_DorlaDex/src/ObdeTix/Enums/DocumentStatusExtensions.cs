/*
 * Converts document status strings into DocumentStatus and then into what the UI shows: a
 * translated label, a short code and a colour. Parsing is exact, so only the four listed
 * upper-case strings are recognised and everything else, null included, becomes UNKNOWN. NA and
 * UNKNOWN differ on screen: NA gets the translated missing-file label, while UNKNOWN shows a
 * literal N/A.
 */
using ObdeTix.Extensions;
using DorlaDex;
using Xamarin.Forms;

namespace ObdeTix.Enums
{
    public static class DocumentStatusExtensions
    {
        public static DocumentStatus GetDocumentStatus(this string documentStatus)
        {
            switch (documentStatus)
            {
                case "ACCEPTED":
                    return DocumentStatus.ACCEPTED;
                case "REFUSED":
                    return DocumentStatus.REFUSED;
                case "EXPIRED":
                    return DocumentStatus.EXPIRED;
                // The literal "N/A" is the only input mapped to NA; "NA" or "n/a" fall to UNKNOWN.
                case "N/A":
                    return DocumentStatus.NA;
                default:
                    return DocumentStatus.UNKNOWN;
            }
        }

        public static string GetName(this DocumentStatus documentStatus)
        {
            switch (documentStatus)
            {
                case DocumentStatus.ACCEPTED:
                    // ACCEPTED is shown with the validated label, not an accepted one.
                    return "file_status_validated".t();
                case DocumentStatus.REFUSED:
                    return "file_status_refused".t();
                case DocumentStatus.EXPIRED:
                    return "file_status_expired".t();
                case DocumentStatus.NA:
                    return "file_status_missing".t();
                case DocumentStatus.UNKNOWN:
                    return "N/A";
                default:
                    return "N/A";
            }
        }

        public static string GetShortName(this DocumentStatus documentStatus)
        {
            switch (documentStatus)
            {
                case DocumentStatus.ACCEPTED:
                    return "OK";
                case DocumentStatus.REFUSED:
                    return "REF";
                case DocumentStatus.EXPIRED:
                    return "EXP";
                case DocumentStatus.NA:
                    // NA and UNKNOWN share the short code N/A, so the short code alone cannot tell
                    // them apart; GetColor still does, orange versus black.
                    return "N/A";
                case DocumentStatus.UNKNOWN:
                    return "N/A";
                default:
                    return "N/A";
            }
        }

        public static Color GetColor(this DocumentStatus documentStatus)
        {
            switch (documentStatus)
            {
                case DocumentStatus.ACCEPTED:
                    return CustomColors.HorseAppValidate;
                case DocumentStatus.REFUSED:
                    return CustomColors.HorseAppRed;
                case DocumentStatus.EXPIRED:
                    return CustomColors.HorseAppOrange;
                case DocumentStatus.NA:
                    // A missing document is coloured like an expired one, orange, while REFUSED is
                    // red.
                    return CustomColors.HorseAppOrange;
                case DocumentStatus.UNKNOWN:
                    return Color.Black;
                default:
                    return Color.Black;
            }
        }
    }
}
