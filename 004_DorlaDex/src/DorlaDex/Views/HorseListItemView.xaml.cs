/*
 * Code-behind for a compiled XAML view deriving from BaseContentView; its only logic is building
 * the markup-defined layout when constructed.
 */
using DorlaDex.Views.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex.Views
{
    /// <summary>
    /// HorseListItemView
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HorseListItemView : BaseContentView
    {
        /// <summary>
        /// HorseListItemView constructor
        /// </summary>
        public HorseListItemView()
        {
            // Builds the elements declared in the paired XAML; named elements stay null until this
            // call returns.
            InitializeComponent();
        }
    }
}
