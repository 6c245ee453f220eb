// Stand-in for MuPDF's document viewer activity: shows the PDF its intent names: its file name, then one text view per page.
using System.IO;
using Android.App;
using Android.OS;
using Android.Widget;
using UglyToad.PdfPig;

namespace Com.Artifex.Mupdf.Viewer
{
    public class DocumentActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var path = Intent.Data.Path;
            var pages = new LinearLayout(this) { Orientation = Orientation.Vertical };
            pages.AddView(new TextView(this) { Text = Path.GetFileName(path) });
            using (var document = PdfDocument.Open(path))
            {
                foreach (var page in document.GetPages())
                    pages.AddView(new TextView(this) { Text = $"Page {page.Number}/{document.NumberOfPages}: {page.Text}" });
            }
            var scroll = new ScrollView(this);
            scroll.AddView(pages);
            SetContentView(scroll);
        }
    }
}
