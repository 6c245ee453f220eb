/*
 * Popup view model for one global message: the constructor copies the current translation's texts
 * and, for informative messages only, shows the buttons and picks the visual state for the ignore
 * choice. The Ok and Ignore commands record ignores through GlobalMessage, invoke its callbacks,
 * then run the optional close action.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using PribeNia.Essentials.Bases;

namespace PribeNia.Essentials.GlobalMessage.Popups
{
	[Preserve(AllMembers = true)]
	class AlertPageVM : BaseVM
	{
		#region private fields
		bool _isIgnoreChecked;
		/// <summary>
		/// Bound visual state name; stays "Default" for non-informative messages.
		/// </summary>
		string _buttonsCurrentState = "Default";
		readonly Action _closePopupAction;
		readonly GlobalMessageEntity _globalMessageEntity;
		#endregion

		#region public fields
		public string MessageLabelText { get; set; }
		public string OkButtonText { get; set; }
		public string IgnoreButtonText { get; set; }
		public bool ButtonsStackLayoutIsVisible { get; set; }

		public bool IsIgnoreChecked
		{
			get { return _isIgnoreChecked; }
			set
			{
				SetProperty(ref _isIgnoreChecked, value);
			}
		}

		/// <summary>
		/// NewAsyncCommand is called again on every read of these properties.
		/// </summary>
		public ICommand OkButtonClickedCommand => NewAsyncCommand(OkButtonClickedTask);

		public ICommand IgnoreButtonClickedCommand => NewAsyncCommand(IgnoreButtonClickedTask);

		/// <summary>
		/// Toggles the checkbox when its label is tapped; a new Command is built on each read.
		/// </summary>
		public ICommand IgnoreLabelCommand => new Command(() => { IsIgnoreChecked = !IsIgnoreChecked; });
		#endregion

		#region VisualStates
		public string ButtonsCurrentState
		{
			get { return _buttonsCurrentState; }
			set
			{
				SetProperty(ref _buttonsCurrentState, value);
			}
		}

		public string IgnoreDefaultState => "Default";
		public string IgnoreCheckboxState => "Checkbox";
		#endregion

		/// <summary>
		/// With a null closePopupAction the commands leave the popup open.
		/// </summary>
		public AlertPageVM(GlobalMessageEntity globalMessageEntity, Action closePopupAction = null)
		{
			_globalMessageEntity = globalMessageEntity;
			_closePopupAction = closePopupAction;

			var messageTranslation = globalMessageEntity.CurrentTranslation;
			MessageLabelText = messageTranslation?.Message;

			// if the message is informative, we have a button to OK, and optionnal button to ignore this message
			if (globalMessageEntity.MessageType == GlobalMessageEntity.MessageTypeEnum.Informative)
			{
				ButtonsStackLayoutIsVisible = true;

				OkButtonText = messageTranslation?.Ok;
				IgnoreButtonText = messageTranslation?.Ignore;

				var ignoreType = globalMessageEntity.IgnoreType;
				if (ignoreType == GlobalMessageEntity.IgnoreTypeEnum.Checkbox)
					ButtonsCurrentState = IgnoreCheckboxState;
				else
					ButtonsCurrentState = IgnoreDefaultState;
			}
		}

		#region Methods
		/// <summary>
		/// The ignore is recorded only for checkbox-style messages with the box ticked, and the
		/// ignore callback runs before the file is written; the Ok callback then runs and the close
		/// action comes last.
		/// </summary>
		Task OkButtonClickedTask()
		{
			if (_globalMessageEntity.IgnoreType == GlobalMessageEntity.IgnoreTypeEnum.Checkbox && IsIgnoreChecked)
			{
				GlobalMessage.InformativeIgnoreAction?.Invoke(_globalMessageEntity);
				GlobalMessage.IgnoreGlobalMessage(_globalMessageEntity);
			}
			GlobalMessage.InformativeOkAction?.Invoke(_globalMessageEntity);
			_closePopupAction?.Invoke();

			return Task.CompletedTask;
		}

		/// <summary>
		/// Always records the ignore regardless of IgnoreType, then closes.
		/// </summary>
		Task IgnoreButtonClickedTask()
		{
			GlobalMessage.InformativeIgnoreAction?.Invoke(_globalMessageEntity);
			GlobalMessage.IgnoreGlobalMessage(_globalMessageEntity);
			_closePopupAction?.Invoke();

			return Task.CompletedTask;
		}
		#endregion
	}
}
