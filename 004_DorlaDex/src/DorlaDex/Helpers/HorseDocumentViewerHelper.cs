/*
 * Shows a horse document part or a vaccination photo through services resolved from
 * DependencyService. For a part, a refused status shows an explanation and stops. Otherwise the
 * loader is shown, the part is downloaded, and the bytes are routed by extension to the picture or
 * PDF viewer. Any failed download, empty result or unknown extension ends in an "unable to load"
 * alert. The loader is hidden afterwards.
 */
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorlaDex.Helpers
{
    public static class HorseDocumentViewerHelper
    {
        /// <summary>
        /// These properties call DependencyService.Get on every access rather than caching one
        /// instance.
        /// </summary>
        static INativeFeaturesService _nativeFeaturesService => DependencyService.Get<INativeFeaturesService>();
        static IHorseDocumentViewerService _horseDocumentViewerService => DependencyService.Get<IHorseDocumentViewerService>();

        public static async Task ShowHorseDocument(HorseDocumentPart documentPart)
        {
            if (documentPart != null)
            {
                // A refused part returns before the loader is shown, so no matching hide call is
                // needed.
                if (documentPart.Status == DocumentPartStatus.Refused)
                {
                    string refusedMessage = "refused_document_add_new_file_explain".t();

                    if (!string.IsNullOrWhiteSpace(documentPart.Comment))
                    {
                        // For a comment "Blurred photo", the message becomes "Blurred photo", a
                        // blank line, then the translated explanation.
                        refusedMessage = $"{documentPart.Comment}\n\n{refusedMessage}";
                    }

                    _nativeFeaturesService.ShowAlertView(null, refusedMessage);

                    return;
                }

                // The translated gender label is preferred; DocName is used only when
                // HorseIdentityGender is null.
                string title = documentPart.HorseIdentityGender?.LocalizedKeyLabel().t() ?? documentPart.DocName;

                _nativeFeaturesService.ShowLoaderOnMainThread();

                var result = await API.Instance.DownloadHorseDocumentPart(documentPart);

                if (result.Success && result.Result != null && result.Result.Any())
                {
                    // Matching is exact and upper-case, so "jpg" or "Pdf" falls through to the
                    // unable-to-load alert.
                    switch (documentPart.DocumentExtension)
                    {
                        case "JPG":
                        case "JPEG":
                        case "PNG":
                        case "BMP":
                        case "GIF":
                            _horseDocumentViewerService.ShowPicture(title, result.Result);
                            break;
                        case "PDF":
                            _horseDocumentViewerService.ShowPDF(title, result.Result, documentPart.DocumentMimeType);
                            break;
                        default:
                            ShowAlertViewUnableLoadFile();
                            break;
                    }
                }

                else
                {
                    ShowAlertViewUnableLoadFile();
                }

                _nativeFeaturesService.HideLoaderOnMainThread();
            }
        }

        public static void ShowVaccinationPhoto(VaccinationPhoto vaccinationPhoto)
        {
            // A null photo, null data or zero-length data shows nothing and raises no alert.
            if (vaccinationPhoto != null && vaccinationPhoto.Data != null && vaccinationPhoto.Data.Any())
            {
               _horseDocumentViewerService.ShowPicture(vaccinationPhoto.Name, vaccinationPhoto.Data);
            }
        }

        static void ShowAlertViewUnableLoadFile()
        {
            _nativeFeaturesService.ShowAlertView(null, "unable_load_file".t());
        }
    }
}
