/*
 * Turns nullable scan enums into lowercase snake-case key strings, one method for why a scan could
 * not be done and one for how a horse was located. A null argument, or any value without a case,
 * falls through the switch to null, so callers must handle a null key.
 */
namespace DalviZo.Enums
{
    public static class ScanExtensions
    {
        public static string ToKeyString(this UnableToScanEnum? unableToScan)
        {
            switch (unableToScan)
            {
                case UnableToScanEnum.NoMicrochip: return "no_microchip";
                case UnableToScanEnum.UnableToFindMicrochip: return "unable_to_find_microchip";
                case UnableToScanEnum.ChipNotMatch: return "chip_not_match";
                case UnableToScanEnum.ChipReaderUnavailable: return "chip_reader_unavailable";
                case UnableToScanEnum.Other: return "other";
            }

            return null;
        }

        public static string ToKeyString(this LocationMethodEnum? locationMethod)
        {
            switch (locationMethod)
            {
                case LocationMethodEnum.Scan: return "scan";
                case LocationMethodEnum.PassportScan: return "passport_scan";
                case LocationMethodEnum.Search: return "search";
                case LocationMethodEnum.MyHorses: return "my_horses";
                case LocationMethodEnum.VetExam: return "vet_exam";
            }

            return null;
        }
    }
}
