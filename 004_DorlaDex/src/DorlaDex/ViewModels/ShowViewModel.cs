/*
 * Wraps a Show record in a bindable view model. The constructor copies the record's fields once,
 * turning missing counts into zero and missing flags into false, and maps its discipline code
 * strings to DisciplineCode values. HorseIsRegisteredOnADiscipline then checks those values
 * against a horse's current-year registration flags. Display properties such as FullName, Picture
 * and the formatted dates are worked out on each read from the copied fields. A second view model
 * drives a swipe-to-confirm button whose colour follows its enabled state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObdeTix.Enums;
using DalviZo;
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class ShowViewModel : BaseViewModel
    {
        /// <summary>
        /// These are plain auto-properties filled in by the constructor, so later changes to the
        /// Show object are not reflected, and setting them raises no change notification.
        /// </summary>
        public Show Show { get; set; }
        public int ShowUid { get; set; }
        public string ShowCode { get; set; }
        public string VenueName { get; set; }
        public string VenueComplement { get; set; }
        public string NFNocCode { get; set; }
        public string Events { get; set; }
        public DisciplineCode DisciplineCode { get; set; }
        public DateTime? ShowDateStart { get; set; }
        public DateTime? ShowDateEnd { get; set; }
        public int TotalScannedHorses { get; set; }
        public int TotalUserScannedHorses { get; set; }
        public bool IsAssigned { get; set; }
        public bool IsOCOnShow { get; set; }
        public bool TestPcrRequired { get; set; }
        public int OCCheckoutUserScannedHorses { get; set; }
        public int OCCheckoutScannedHorses { get; set; }
        public Command<ShowViewModel> CustomActionCommand { get; set; }
        public bool HasCustomAction => CustomActionCommand != null;
        public string CustomActionPicture { get; set; }
        /// <summary>
        /// Joins the three parts with spaces. For example, Arena, North and FRA give "Arena North
        /// (FRA)". An empty complement leaves a double space between the name and the bracket.
        /// </summary>
        public string FullName => $"{VenueName} {VenueComplement} ({NFNocCode})";
        /// <summary>
        /// A null date gives an empty string instead of a formatted value. The three date
        /// properties below follow the same rule.
        /// </summary>
        public string ShowDateStartFormatted => ShowDateStart.HasValue ? ShowDateStart.Value.ToFormattedDate() : string.Empty;
        public string ShowDateEndFormatted => ShowDateEnd.HasValue ? ShowDateEnd.Value.ToFormattedDate() : string.Empty;
        public string ShowDateStartFormattedAndCollapsed => ShowDateStart.HasValue ? ShowDateStart.Value.ToCollapsedFormattedDate() : string.Empty;
        public string ShowDateEndFormattedAndCollapsed => ShowDateEnd.HasValue ? ShowDateEnd.Value.ToCollapsedFormattedDate() : string.Empty;
        public string Picture => DisciplineCode.GetPictureName();
        public List<DisciplineCode> DisciplinesCodes { get; set; }
        
        public ShowViewModel(Show show)
        {
            Show = show;

            ShowUid = show.ShowUid;
            ShowCode = show.ShowCode;
            VenueName = show.VenueName;
            VenueComplement = show.VenueComplement;
            NFNocCode = show.NfNocCode;
            Events = show.Events;
            DisciplineCode = show.DisciplineCode.GetDisciplineCode();
            ShowDateStart = show.ShowDateStart;
            ShowDateEnd = show.ShowDateEnd;
            TotalScannedHorses = show.TotalScannedHorses ?? 0;
            TotalUserScannedHorses = show.TotalUserScannedHorses ?? 0;
            IsAssigned = show.IsAssigned ?? false;
            IsOCOnShow = show.IsOCOnShow ?? false;
            TestPcrRequired = show.TestPcrRequired ?? false;
            OCCheckoutUserScannedHorses = show.OCCheckoutUserScannedHorses ?? 0;
            OCCheckoutScannedHorses = show.OCCheckoutScannedHorses ?? 0;

            // Matching ignores case because of ToUpper, so "ped" becomes PED. Null entries and
            // unrecognised codes become Unknown, and a null source list leaves DisciplinesCodes
            // null.
            DisciplinesCodes = show.DisciplinesCodes?.Select(code => code?.ToUpper() switch
            {
                "S" => DisciplineCode.S,
                "D" => DisciplineCode.D,
                "C" => DisciplineCode.C,
                "A" => DisciplineCode.A,
                "E" => DisciplineCode.E,
                "R" => DisciplineCode.R,
                "V" => DisciplineCode.V,
                "PED" => DisciplineCode.PED,
                "PEA" => DisciplineCode.PEA,
                _ => DisciplineCode.Unknown
            }).ToList();
        }

        /// <summary>
        /// Returns true as soon as one listed discipline has a true current-year registration flag
        /// on the horse. For example, [Unknown, D] with only the D flag set gives true. An empty
        /// list gives false, and Unknown never matches.
        /// </summary>
        public bool HorseIsRegisteredOnADiscipline(Horse horse)
        {
            return DisciplinesCodes.Any(discipline => {
                return discipline switch
                {
                    DisciplineCode.S => horse.IsRegisteredCurrentYearInS,
                    DisciplineCode.D => horse.IsRegisteredCurrentYearInD,
                    DisciplineCode.C => horse.IsRegisteredCurrentYearInC,
                    DisciplineCode.A => horse.IsRegisteredCurrentYearInA,
                    DisciplineCode.E => horse.IsRegisteredCurrentYearInE,
                    DisciplineCode.R => horse.IsRegisteredCurrentYearInR,
                    DisciplineCode.V => horse.IsRegisteredCurrentYearInV,
                    DisciplineCode.PED => horse.IsRegisteredCurrentYearInPED,
                    DisciplineCode.PEA => horse.IsRegisteredCurrentYearInPEA,
                    DisciplineCode.Unknown => false,
                    _ => false
                };
            });
        }
    }

    /// <summary>
    /// Backs a swipe-to-confirm control whose ConfirmedCommand is assigned by its owner.
    /// SwipeDirectionCurrentState is "RightToLeft" only when the device flow direction is
    /// right-to-left, and "LeftToRight" otherwise.
    /// </summary>
    public class SwipeToConfirmButtonVM : BaseViewModel
    {
        private bool _isEnabled;
        private Color _enabledColor = Color.FromHex("4DD28A");
        private Color _disabledColor = Color.FromHex("C7F8DD");

        public string SwipeToConfirmLabel => "swipe_to_confirm".t();
        public string SwipeDirectionCurrentState => Device.FlowDirection == FlowDirection.RightToLeft ? "RightToLeft" : "LeftToRight";
        public System.Windows.Input.ICommand ConfirmedCommand { get; set; }
        public Color ButtonColor { get; set; }
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                // ButtonColor has no change notification of its own, so after storing the flag the
                // setter picks the enabled or disabled colour and raises the change for
                // ButtonColor by hand. Without that step a bound button would keep showing its old
                // colour.
                SetProperty(ref _isEnabled, value);
                ButtonColor = _isEnabled ? _enabledColor : _disabledColor;
                OnPropertyChanged(nameof(ButtonColor));
            }
        }
    }
}
