/*
 * Holds one entry of an unable-to-scan list: a localized title to display and the enum value that
 * identifies the entry, both set by the constructor and raising change notifications through
 * SetProperty.
 */
using DalviZo.Enums;

namespace DorlaDex.ViewModels
{
    public class UnableToScanItemVM : BaseViewModel
    {
        private string _localizedTitle;
        public string LocalizedTitle
        {
            get { return _localizedTitle; }
            set { SetProperty(ref _localizedTitle, value); }
        }

        private UnableToScanEnum _unableToScanEnum;
        public UnableToScanEnum UnableToScanEnum
        {
            get { return _unableToScanEnum; }
            set { SetProperty(ref _unableToScanEnum, value); }
        }

        public UnableToScanItemVM(string localizedTitle, UnableToScanEnum unableToScanEnum)
        {
            LocalizedTitle = localizedTitle;
            UnableToScanEnum = unableToScanEnum;
        }
    }
}
