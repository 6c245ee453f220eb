/*
 * Fetches global messages, keeps those valid now and shows them as popups: a maintenance message
 * takes priority, otherwise informative messages appear one after another. CheckForMessages
 * throttles itself with a static last-query time, and ShowAllInformativeMessages chains popups
 * through a close action given to each view model. Ignored ids are stored as a JSON integer list
 * in a local application data file.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using PribeNia.Essentials.GlobalMessage.Popups;
using PribeNia.Essentials.Extensions;

namespace PribeNia.Essentials.GlobalMessage
{
	public class GlobalMessage
	{
		public static string ApiUrl;
		public static string ApiGetMessagesRoute = "/essentials/messages?lang={0}";
		/// <summary>
		/// Called by the popup view model with the shown message: this one when the user ignores
		/// it, InformativeOkAction when Ok is pressed.
		/// </summary>
		public static Action<GlobalMessageEntity> InformativeIgnoreAction;
		public static Action<GlobalMessageEntity> InformativeOkAction;
        public static Dictionary<string, string> CustomHTTPHeader;
        /// <summary>
        /// Negative values fall back to DefaultDelay; zero disables the throttle.
        /// </summary>
        public static int SearchDelayBeforeAnotherCheckInMinutes = 10;

        #region private internal fields
        const string IgnoredGlobalMessageFileName = "IgnoredGlobalMessage.txt";
		const int DefaultDelay = 10;
		/// <summary>
		/// Null until the first query, and reset to null when a popup cannot be pushed, so the next
		/// check runs at once.
		/// </summary>
		static DateTime? _lastSearchQueryDate;
        #endregion

        public static async Task CheckForMessages()
		{
			var delay = SearchDelayBeforeAnotherCheckInMinutes >= 0
				? SearchDelayBeforeAnotherCheckInMinutes
				: DefaultDelay;

			// Comparing with a null lifted value is false, so the first call proceeds; with a
			// 10-minute delay and a last query at 12:00, calls before 12:10 return here.
			if (DateTime.UtcNow < _lastSearchQueryDate?.AddMinutes(delay))
			{
				ConsoleWriteLine($"The last sarch query is under the delay of {delay}");
				return;
			};
            // Stamped before the fetch, so a failed or empty fetch still blocks checks until the
            // delay passes.
            _lastSearchQueryDate = DateTime.UtcNow;
            
            // Search for Messages
            var messages = (await API.GetGlobalMessagesEntity())
				?.OrderByDescending(globalMessage => globalMessage.Id);

			// Messages missing either bound are dropped; both bounds are inclusive.
			var currentlyValidMessages = messages?.Where(gm =>
				gm.ValidFrom != null && gm.ValidFrom <= DateTime.UtcNow &&
				gm.ValidTo != null && gm.ValidTo >= DateTime.UtcNow
			);

			if (currentlyValidMessages != null && currentlyValidMessages.Any())
			{
                // Search for a Maintenance message in priority
                GlobalMessageEntity maintenanceMessage = currentlyValidMessages?.FirstOrDefault(globalMessage => globalMessage.MessageType == GlobalMessageEntity.MessageTypeEnum.Maintenance);
                // Messages are sorted by descending Id, so the maintenance message with the
                // highest Id is chosen; it gets no close action and its view model shows no
                // buttons.
                if (maintenanceMessage != null)
				{
					var alertModel = new AlertPageVM(maintenanceMessage);
					await PopupNavigation.Instance.PushAsync(new AlertPage(alertModel));
				}
				else
				{
					// check for all informative messages
					var informativeMessages = currentlyValidMessages?.OrderBy(globalMessage => globalMessage.Id)
						.Where(globalMessage => globalMessage.MessageType == GlobalMessageEntity.MessageTypeEnum.Informative)
						.ToList();

					await ShowAllInformativeMessages(informativeMessages, 0);
				}
			}
		}

		/// <summary>
		/// Recursion ends once currentIndex reaches Count; an empty list shows nothing.
		/// </summary>
		static async Task ShowAllInformativeMessages(List<GlobalMessageEntity> informativeMessages, int currentIndex)
		{
			if (currentIndex < informativeMessages.Count)
			{
				// The close action pops this popup before showing the next, so messages appear one
				// at a time in ascending Id order.
				var popupViewModel = new AlertPageVM(informativeMessages[currentIndex], async () =>
				{
					await PopupNavigation.Instance.PopAsync();
					await ShowAllInformativeMessages(informativeMessages, currentIndex + 1);
				});

				try
				{
					await PopupNavigation.Instance.PushAsync(new AlertPage(popupViewModel));
				}
				catch (Exception e)
				{
					ConsoleWriteLine(e.Message != null ? $"Error: push popup {e.Message.TruncatedAt(Math.Min(e.Message.Length, 150))}" : "Error: The popup can not be shown");
					_lastSearchQueryDate = null;
				}
			}
		}
        #region internal used methods
        /// <summary>
        /// Reads the existing id list if the file exists, appends this message's Id and rewrites
        /// the whole file; any exception is only logged.
        /// </summary>
        internal static void IgnoreGlobalMessage(GlobalMessageEntity messageToIgnore)
		{
			try
			{
				string filePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), IgnoredGlobalMessageFileName);
				var isFileExists = File.Exists(filePath);

				var idsToIgnore = new List<int>();
				if (isFileExists)
				{
					ConsoleWriteLine("read the txt file which contains the globalmessages id to ignore");
					idsToIgnore = JsonConvert.DeserializeObject<List<int>>(File.ReadAllText(filePath));
					ConsoleWriteLine($"ID's ignored: {string.Join("\t", idsToIgnore)}");
				}

				// add the current id to ignore
				idsToIgnore.Add(messageToIgnore.Id);
				ConsoleWriteLine($"ID's ignored with the new ID: {string.Join("\t", idsToIgnore)}");

				// save the new file
				string result = JsonConvert.SerializeObject(idsToIgnore);
				File.WriteAllText(filePath, result, Encoding.UTF8);
				ConsoleWriteLine("New ID's to ignore was write into a local file");
			}
			catch (Exception e)
			{
				ConsoleWriteLine(e.Message != null ? $"Error: ID's to ignore was not saved {e.Message.TruncatedAt(Math.Min(e.Message.Length, 150))}" : "Error: ID's to ignore was not saved");
			}
		}

		internal static List<int> IgnoredGlobalMessageIds()
		{
			try
			{
				string filePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), IgnoredGlobalMessageFileName);
				var isFileExists = File.Exists(filePath);

				var idsToIgnore = new List<int>();
				if (isFileExists)
				{
					ConsoleWriteLine("read the txt file and write the new globalmessage id to ignore");

					idsToIgnore = JsonConvert.DeserializeObject<List<int>>(File.ReadAllText(filePath));
					ConsoleWriteLine($"ID's ignored: {string.Join("\t", idsToIgnore)}");
				}
				else
					ConsoleWriteLine("there is no message to ignore");

				return idsToIgnore;
			}
			catch (Exception e)
			{
				ConsoleWriteLine(e.Message != null ? $"Error: message ID's can not be retrieved from the local file: {e.Message.Substring(0, Math.Min(e.Message.Length, 150))}" : $"Error: message ID's can not be retrieved from the local file");

				return new List<int>();
			}
		}

		/// <summary>
		/// Null becomes an empty string and text is cut to 1024 characters before being prefixed
		/// and written to the console.
		/// </summary>
		internal static void ConsoleWriteLine(object message)
		{
			string strTruncatedMessage = message?.ToString() ?? "";

			Console.WriteLine($"[PribeNia.Essentials.GlobalMessage] {strTruncatedMessage.Substring(0, Math.Min(1024, strTruncatedMessage.Length))}");
		}
		#endregion
	}
}
