/*
 * Code-behind for a resource dictionary whose entries are declared in XAML.
 */
using Xamarin.Forms;

namespace DorlaDex.ResourceDictionaries
{   
    public partial class CustomStyles: ResourceDictionary
    {
        public CustomStyles()
        {
            // Loads the XAML-declared resources into this dictionary when it is constructed.
            InitializeComponent();
        }
    }
}
