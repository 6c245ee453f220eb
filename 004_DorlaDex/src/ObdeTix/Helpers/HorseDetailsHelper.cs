namespace ObdeTix.Helpers
{
    public static class HorseDetailsHelper
    {
        /// <summary>
        /// How the horse shown last was chosen (search, scan, notification...), kept for the
        /// screens opened from its profile.
        /// </summary>
        public static HorseSelectionMethod LastHorseSelectionMethod { get; set; }
    }
}
