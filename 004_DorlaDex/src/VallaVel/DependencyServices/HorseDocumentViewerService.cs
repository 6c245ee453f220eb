/*
 * Opens byte content in separate viewer screens: pictures reach PhotoViewerActivity through shared
 * preferences, and PDFs are written to a temporary file that the MuPDF DocumentActivity opens by
 * file Uri. CurrentActivity must be assigned before either method is called, because both start
 * their activity from it.
 */
using Com.Artifex.Mupdf.Viewer;
using Java.IO;
using File = Java.IO.File;
using DalviZo;
using DalviZo.Interfaces;
using DorlaDex.Interfaces;
using AndroidX.Fragment.App;
using Uri = Android.Net.Uri;
using Android.Content;

[assembly: Xamarin.Forms.Dependency(typeof(VallaVel.DependencyServices.HorseDocumentViewerService))]
namespace VallaVel.DependencyServices
{
    public class HorseDocumentViewerService : IHorseDocumentViewerService
    {
        public FragmentActivity CurrentActivity;
        public void ShowPicture(string title, byte[] data)
        {
            // The title and bytes are passed through shared preferences under keys that the photo
            // viewer defines, so both must be stored before the activity starts.
            Config_And.SharedPreferences_SetString(PhotoViewerActivity.SharedPreferencesKey_Title, title);
            Config_And.SharedPreferences_SetBytes(PhotoViewerActivity.SharedPreferencesKey_Data, data);
            CurrentActivity.StartActivity(new Intent(CurrentActivity, typeof(PhotoViewerActivity)));
        }

        public void ShowPDF(string title, byte[] documentBytes, string documentMimeType)
        {
            // Every call overwrites the same temporary file.
            System.IO.File.WriteAllBytes(Config.TempPDFFile, documentBytes);

            Uri uri = Uri.FromFile(new File(Config.TempPDFFile));
            var intent = new Intent(CurrentActivity, typeof(DocumentActivity));
            intent.SetAction(Intent.ActionView);
            intent.SetData(uri);
            CurrentActivity.StartActivity(intent);
        }
    }
}
