/*
 * Lets the user open one part of a vet exam document, then hands it to HorseDocumentViewerHelper.
 * With several parts, an action sheet of part names picks one. With exactly one part, that part is
 * used directly. With none, nothing happens. Before showing the part, its download URL is rebuilt
 * and its extension and MIME type fields are filled in.
 */
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorlaDex.Helpers
{
    public static class DownloadDocumentHelper
    {
        public static async Task DownloadDocument(VetExamDocumentVM document)
        {
            if (!document.DocumentParts.Any())
                return;

            HorseDocumentPart documentPart = null;

            // If the sheet is cancelled, it returns the cancel text or null, which matches no part
            // name, so documentPart stays null and nothing is shown; if two parts share a name,
            // the first one wins.
            if (document.DocumentParts.Count > 1)
            {
                string[] partsNames = document.DocumentParts.Select(a => a.DocumentFullName).ToArray();

                string chosenDocumentPart =
                    await Application.Current.MainPage.DisplayActionSheet(
                        "choose_document".t(),
                        "cancel".t(),
                        null,
                        partsNames);
                documentPart = document.DocumentParts
                    .Where(a => a.DocumentFullName == chosenDocumentPart)
                    .Select(docPart => docPart.DocumentPart)
                    .FirstOrDefault();
            }
            else if (document.DocumentParts.Count == 1)
            {
                documentPart = document.DocumentParts
                    ?.Select(docPart => docPart.DocumentPart)
                    .FirstOrDefault();
            }

            if (documentPart != null)
            {
                // HorseDocumentPartUid.Value throws if the part has no uid.
                documentPart.Url = API.Instance.GetPCRTestDownloadUrl(
                    documentPart.HorseUid, documentPart.HorseDocumentPartUid.Value);

                // DocumentExtension and DocumentMimeType are overwritten only by non-blank values;
                // the viewer switches on DocumentExtension.
                if (!string.IsNullOrWhiteSpace(documentPart.DocExtension))
                {
                    documentPart.DocumentExtension = documentPart.DocExtension;
                }
                if (!string.IsNullOrWhiteSpace(documentPart.DocMimeType))
                {
                    documentPart.DocumentMimeType = documentPart.DocMimeType;
                }

                await HorseDocumentViewerHelper.ShowHorseDocument(documentPart);
            }
        }
    }
}
