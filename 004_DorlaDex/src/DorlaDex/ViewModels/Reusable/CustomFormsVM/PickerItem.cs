/*
 * Holds one key and value string pair, set by the constructor and changeable later through public
 * setters.
 */
namespace DorlaDex.ViewModels.Reusable.CustomFormsVM
{
    public class PickerItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Stores both arguments as given, with no null or empty checks.
        /// </summary>
        public PickerItem (string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
