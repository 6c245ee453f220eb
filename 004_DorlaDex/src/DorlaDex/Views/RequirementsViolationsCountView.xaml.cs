namespace DorlaDex.Views
{
    using DorlaDex.ViewModels;
    using DorlaDex.Views.Base;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RequirementsViolationsCountView : BaseContentView
	{
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RequirementsViolationsCountView" /> class.
        /// </summary>
        public RequirementsViolationsCountView()
        {
            // Builds the XAML; the transparent Button overlays the same grid cell, so any tap on
            // the panel runs its command.
            this.InitializeComponent();
        }
        #endregion
    }
}
