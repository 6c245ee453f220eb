/*
 * Shows a title, a subtitle and a separator defined in XAML. Each property forwards straight to
 * one of those named controls. None of them are bindable properties, so they only work once the
 * constructor has built the controls.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorlaDex
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PonyMeasurementSummaryItem : Views.Base.BaseContentView
    {
        #region --- Public Properties ---

        /// <summary>
        /// Reads and writes TitleLabel directly, so the label itself holds the value and nothing is
        /// cached here.
        /// </summary>
        public string TitleLabelText { get { return TitleLabel.Text; } set { TitleLabel.Text = value; } }
        public double TitleLabelFontSize { get { return TitleLabel.FontSize; } set { TitleLabel.FontSize = value; } }

        public string SubtitleLabelText { get { return SubtitleLabel.Text; } set { SubtitleLabel.Text = value; } }
        public Color SubtitleLabelTextColor { get { return SubtitleLabel.TextColor; } set { SubtitleLabel.TextColor = value; } }
        public double SubtitleLabelFontSize { get { return SubtitleLabel.FontSize; } set { SubtitleLabel.FontSize = value; } }

        public bool SeparatorIsVisible { get { return SeparatorView.IsVisible; } set { SeparatorView.IsVisible = value; } }
        #endregion
        public PonyMeasurementSummaryItem()
        {
            // Builds TitleLabel, SubtitleLabel and SeparatorView from the XAML. The forwarding
            // properties would find null controls before this call.
            InitializeComponent();
        }
    }
}
