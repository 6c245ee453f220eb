/*
 * Code-behind for a second resource dictionary whose entries come from XAML.
 */
using Xamarin.Forms;

namespace DorlaDex.ResourceDictionaries
{
    public partial class DataTemplates : ResourceDictionary
    {
        public DataTemplates()
        {
            // Without this call, the resources declared in the companion XAML never get added.
            InitializeComponent();
        }
    }
}
