/*
 * View models for veterinary PCR test documents. A document holds its parts and builds its preview
 * from the part with the lowest uid. Each part builds its own download URL and a numbered display
 * name. A valid-test item pairs a test date with a document and a command that downloads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObdeTix.Extensions;
using DalviZo;
using DalviZo.Services;
using DorlaDex.Helpers;
using DorlaDex.Pages;
using ObdeTix.Enums;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
	public class VetExamDocumentVM : BaseViewModel
	{
		public VetExamDocumentVM()
		{
		}

		public int HorseUid {get; set;}
		public int DocumentUid {get; set;}

		public DateTime ExamDate { get; set;}
		public string ExamDateStr => ExamDate.ToFormattedDateTimeUTC();

		public DateTime UploadDate { get; set;}
		public string UploadDateStr => UploadDate.ToFormattedDateTimeUTC();

		public List<VetExamDocumentPartVM> DocumentParts { get; set; } = new List<VetExamDocumentPartVM>();

		private DocumentStatus _PCRTestStatus;
		public DocumentStatus PCRTestStatus {
			get { return _PCRTestStatus; }
			// The name and color are derived from the status, so their notifications are raised
			// whenever it is set.
			set { SetProperty(ref _PCRTestStatus, value); OnPropertyChanged(nameof(PCRTestStatusName)); OnPropertyChanged(nameof(PCRTestStatusColor)); }
		}
		public string PCRTestStatusName => PCRTestStatus.GetName().ToUpper();
		public Color PCRTestStatusColor => PCRTestStatus.GetColor();

		/// <summary>
		/// Picks the part with the lowest uid, not the first in the list, and falls back to 0 when
		/// there are no parts. For example, parts 7 and 3 give 3.
		/// </summary>
		public int FirstDocumentPartUid => DocumentParts?.OrderBy(a => a.DocumentPartUid)?.FirstOrDefault()?.DocumentPartUid ?? 0;

		public string FirstDocumentPartName => DocumentParts?.OrderBy(a => a.DocumentPartUid)?.FirstOrDefault()?.DocumentName;

		/// <summary>
		/// With no parts, the path ends in document_part/0.
		/// </summary>
		public string PreviewUrl => API.Instance.GetFullUrlForPath_HorseAppAPI($"/horse/{HorseUid}/pcr_tests/document_part/{FirstDocumentPartUid}");

		public ImageSource Preview => ImageSource.FromUri(new Uri(PreviewUrl));
	}

	public class VetExamDocumentPartVM : BaseViewModel
	{
		public HorseDocumentPart DocumentPart { get; set; }

		public int HorseUid {get; set;}
		public int DocumentPartUid {get; set;}
		public string DocumentName {get; set;}
		public int Number {get; set;}
		public string DocumentPartUrl => API.Instance.GetFullUrlForPath_HorseAppAPI($"/horse/{HorseUid}/pcr_tests/document_part/{DocumentPartUid}");
		/// <summary>
		/// For example, Number 2 with name "Scan" gives "#2 Scan".
		/// </summary>
		public string DocumentFullName => $"#{Number} {DocumentName}";
	}

	public class VetExamValidTestVM : BaseViewModel
	{
		public string TestDateLabel => "test_date".t();
		public DateTime TestDate { get; set; }
		public string TestDateStr => TestDate.ToFormattedDateTimeUTC();

		public VetExamDocumentVM VetExamDocumentVM { get; set; }
		/// <summary>
		/// Each read builds a new Command that passes the bound document to the download helper.
		/// </summary>
		public Command<VetExamDocumentVM> DownloadCommand =>
		new Command<VetExamDocumentVM>(async (doc) => { await DownloadDocumentHelper.DownloadDocument(doc);});
	}
}
