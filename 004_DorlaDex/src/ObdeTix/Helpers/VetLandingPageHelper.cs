namespace ObdeTix.Helpers
{
	public static class VetLandingPageHelper
	{
		/// <summary>
		/// These are constant flags; the callers' disabled branches are never taken.
		/// </summary>
		public static bool EnableAdvancedSearchAction
		{
			get
			{
				return true; //this feature is now always enabled
			}
		}

        public static bool EnableBarcodeScanAction
        {
            get
            {
                return true; //this feature is now always enabled
            }
        }
    }
}
