/*
 * Wraps one HorseDocument for a list row. The constructor computes the localized title, formatted
 * date, badge colour and a parts caption once, so they do not follow later changes to the
 * document.
 */
using System;
using DalviZo;
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels.HorseDocuments
{
    public class HorseDocumentVM
    {
        public string DocumentTitle { get; set; }

        public string DocumentDate { get; set; }

        public Color BadgeColor { get; set; }
    
        public string NumberOfPartUploaded { get; set; }
    
        public HorseDocument HorseDocument { get; set; }
    
        public HorseDocumentVM(HorseDocument horseDocument)
        {
            HorseDocument = horseDocument;
	        DocumentTitle = GetDocumentLabelFromCode(horseDocument.Code);
            this.DocumentDate = horseDocument.Date.ToFormattedFullDateTime();
            // The badge is red when the document blocks the horse from entries, green otherwise.
            this.BadgeColor = horseDocument.IsHorseBlockedForEntries ? CustomColors.HorseAppRedRENDARIO : CustomColors.HorseAppGreenRENDARIO;
            if(!horseDocument.IsRequired)
            {
                NumberOfPartUploaded = "file_status_optional".t();
            }
            else
            {
                var nbrUploaded = horseDocument.NumberPartsRequiredUploaded;
                // Only a count above 1 uses the plural format, so 0 and 1 both use
                // document_n_file; for example, 3 fills document_n_files with 3.
                NumberOfPartUploaded = nbrUploaded > 1 ? string.Format("document_n_files".t(), nbrUploaded) : string.Format("document_n_file".t(), nbrUploaded);
            }
        }
        
        private string GetDocumentLabelFromCode(string genderCode, bool part = false)
		{
			// A translation is used only if its text no longer contains the key prefix; one that
			// still does is treated as untranslated and gives other_document. With part true, the
			// document_part_label_ key is tried instead.
			return !part && !$"document_label_{genderCode}".t().Contains("document_label") ? $"document_label_{genderCode}".t() :
				part && !$"document_part_label_{genderCode}".t().Contains("document_part") ? $"document_part_label_{genderCode}".t() : "other_document".t();
		}
    }
}
