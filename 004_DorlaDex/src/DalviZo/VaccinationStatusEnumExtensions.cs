/*
 * Maps each vaccination status to its display attributes: an icon name, a string key for its
 * label, a packed RGB colour and the matching Xamarin.Forms colour. All four methods switch over
 * the same four statuses, so a status without a case in one of them gets that method's empty or
 * default value.
 */
using DorlaDex;
using Xamarin.Forms;

namespace DalviZo
{
    public static class VaccinationStatusEnumExtensions
    {
        public static string PictoName(this VaccinationStatusEnum status)
        {
            switch (status)
            {
                case VaccinationStatusEnum.Draft: return "ico_expired"; //Blue circle 23 with "?" symbol
                case VaccinationStatusEnum.Pending: return "ico_time"; //Blue circle 23 with clock symbol
                case VaccinationStatusEnum.Accepted: return "ico_completed"; //Green circle Ok
                case VaccinationStatusEnum.Refused: return "ico_cancelled"; //Red circle cross
                default: return "";
            }
        }

        /// <summary>
        /// Returns a label key, not the label text; unmatched statuses give an empty key.
        /// </summary>
        public static string StatusNameStringKey(this VaccinationStatusEnum status)
        {
            switch (status)
            {
                case VaccinationStatusEnum.Draft: return "vaccination_status_draft";
                case VaccinationStatusEnum.Pending: return "vaccination_status_pending";
                case VaccinationStatusEnum.Accepted: return "vaccination_status_accepted";
                case VaccinationStatusEnum.Refused: return "vaccination_status_refused";
                default: return "";
            }
        }

        /// <summary>
        /// Each value packs the channels as R × 65536 + G × 256 + B; for Draft, 245 × 65536 + 166 ×
        /// 256 + 35 = 16098851. Unmatched statuses return 0, which decodes to black.
        /// </summary>
        public static uint StatusNameColor(this VaccinationStatusEnum status)
        {
            //Beware: we don't take alpha in account
            switch (status)
            {
                case VaccinationStatusEnum.Draft: return 16098851;          //R: 245; G: 166; B: 35 (HorseAppOrangeRendario)
                case VaccinationStatusEnum.Pending: return 4886754;         //R: 74; G: 144; B: 226 (HorseAppSkyBlue)
                case VaccinationStatusEnum.Accepted: return 6474301;        //R: 98; G: 202; B: 61 (HorseAppValidatedGreen)
                case VaccinationStatusEnum.Refused: return 16711680;        //R: 255; G: 0; B: 0 (HorseAppRefusedRed)
                default: return 0;
            }
        }

        /// <summary>
        /// Covers the same statuses as StatusNameColor but returns CustomColors values; an
        /// unmatched status falls back to the text colour instead of black.
        /// </summary>
        public static Color StatusNameXamFormsColor(this VaccinationStatusEnum status)
        {
            switch (status)
            {
                case VaccinationStatusEnum.Draft: return CustomColors.HorseAppOrangeRendario;
                case VaccinationStatusEnum.Pending: return CustomColors.HorseAppSkyBlue;
                case VaccinationStatusEnum.Accepted: return CustomColors.HorseAppValidatedGreen;
                case VaccinationStatusEnum.Refused: return CustomColors.HorseAppRefusedRed;
                default: return CustomColors.HorseAppTextColor;
            }
        }
    }
}
