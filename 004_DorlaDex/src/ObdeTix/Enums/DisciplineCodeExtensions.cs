/*
 * Maps discipline codes between three forms: the short code string, the DisciplineCode enum, and
 * two display strings, an English name and an image name. Parsing is exact and case-sensitive, so
 * "s", " S" or null all become Unknown, and Unknown then yields empty strings from both name
 * methods.
 */
using ObdeTix.Extensions;
using DorlaDex;
using Xamarin.Forms;

namespace ObdeTix.Enums
{
    public static class DisciplineCodeExtensions
    {
        public static DisciplineCode GetDisciplineCode(this string disciplineCode)
        {
            switch (disciplineCode)
            {
                case "S": return DisciplineCode.S;
                case "D": return DisciplineCode.D;
                case "C": return DisciplineCode.C;
                case "A": return DisciplineCode.A;
                case "E": return DisciplineCode.E;
                case "R": return DisciplineCode.R;
                case "V": return DisciplineCode.V;
                case "PED": return DisciplineCode.PED;
                case "PEA": return DisciplineCode.PEA;
            }

            return DisciplineCode.Unknown;
        }

        public static string GetName(this DisciplineCode disciplineCode)
        {
            switch (disciplineCode)
            {
                // Names are literal English text; unlike other display strings in these helpers,
                // they are not passed through t() for translation.
                case DisciplineCode.S: return "Jumping";
                case DisciplineCode.D: return "Dressage";
                case DisciplineCode.C: return "Eventing";
                case DisciplineCode.A: return "Driving";
                case DisciplineCode.E: return "Endurance";
                case DisciplineCode.R: return "Reining";
                case DisciplineCode.V: return "Vaulting";
                case DisciplineCode.PED: return "Para Dressage";
                case DisciplineCode.PEA: return "Para Driving";
                case DisciplineCode.Unknown: return string.Empty;
            }

            // Reached only for enum values without a case, such as a number cast to
            // DisciplineCode.
            return string.Empty;

        }

        public static string GetPictureName(this DisciplineCode disciplineCode)
        {
            switch (disciplineCode)
            {
                case DisciplineCode.S: return "jumping";
                case DisciplineCode.D: return "dressage";
                case DisciplineCode.C: return "eventing";
                case DisciplineCode.A: return "driving";
                case DisciplineCode.E: return "endurance";
                case DisciplineCode.R: return "reining";
                case DisciplineCode.V: return "vaulting";
                // The para disciplines reuse other images: PED gives "dressage" and PEA gives
                // "driving", so they share pictures with D and A.
                case DisciplineCode.PED: return "dressage";
                case DisciplineCode.PEA: return "driving";
                case DisciplineCode.Unknown: return string.Empty;
            }

            return string.Empty;
        }
    }
}
