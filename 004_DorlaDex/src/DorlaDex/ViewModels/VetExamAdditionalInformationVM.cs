/*
 * A view model for the additional-information section of a vet exam for one horse at one show.
 * Setting HorseTemperaturesStatus or HorseSelfCertificationStatus rebuilds the Irregularities list
 * and derives a colour and a translated text for that status through extension helpers.
 * UpdateHorse swaps in a new horse, takes its temperature status and rebuilds the
 * requirements-violations count. The two commands open the temperature page or, when
 * self-certification is Ok, the stored form for this show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ObdeTix.Extensions;
using DalviZo;
using DorlaDex.Pages;
using Xamarin.Forms;
using DalviZo.Enums;

namespace DorlaDex.ViewModels
{
    public class VetExamAdditionalInformationVM : BaseViewModel
    {
        public string AdditionalInformationTitle => "additional_information".t();
        public string HorseTemperaturesLabel => "horse_temperatures".t();
        public string SelfCertificationFormLabel => "self_certification_form".t();
        Horse _horse;
        readonly Show _show;
        /// <summary>
        /// This is a plain List with no change notification. UpdateIrregularities clears and
        /// refills it in place, so a bound view sees new lines only when it reads the list again.
        /// </summary>
        public List<string> Irregularities { get; private set; } = new List<string>();
        Color _temperaturesColor;
        public Color TemperaturesColor
        {
            get => _temperaturesColor;
            set => SetProperty(ref _temperaturesColor, value);
        }

        string _temperaturesStatus;
        public string TemperaturesStatus
        {
            get => _temperaturesStatus;
            set => SetProperty(ref _temperaturesStatus, value);
        }

        Color _selfCertificationColor;
        public Color SelfCertificationColor
        {
            get => _selfCertificationColor;
            set => SetProperty(ref _selfCertificationColor, value);
        }

        string _selfCertificationStatus;
        public string SelfCertificationStatus
        {
            get => _selfCertificationStatus;
            set => SetProperty(ref _selfCertificationStatus, value);
        }

        HorseTemperatureStatus _horseTemperaturesStatus;
        public HorseTemperatureStatus HorseTemperaturesStatus
        {
            get => _horseTemperaturesStatus;
            set
            {
                // The field is stored first, because UpdateIrregularities and the two helpers read
                // the new value back through the getter.
                SetProperty(ref _horseTemperaturesStatus, value);
                UpdateIrregularities();
                TemperaturesColor = HorseTemperatureStatusExtensions.GetHorseTemperatureStatusColor(HorseTemperaturesStatus);
                // The translation also depends on _horse. UpdateHorse therefore assigns the horse
                // before setting this status.
                TemperaturesStatus = HorseTemperatureStatusExtensions.GetHorseTemperatureStatusTranslation(HorseTemperaturesStatus, _horse);
                OnPropertyChanged(nameof(TemperaturesColor));
                OnPropertyChanged(nameof(TemperaturesStatus));
            }
        }

        HorseSelfCertificationStatus _horseSelfCertificationStatus;
        public HorseSelfCertificationStatus HorseSelfCertificationStatus
        {
            get => _horseSelfCertificationStatus;
            set
            {
                // Same order as the temperature setter: store the value, rebuild the
                // irregularities, then derive the colour and text.
                SetProperty(ref _horseSelfCertificationStatus, value);
                UpdateIrregularities();
                SelfCertificationColor = HorseSelfCertificaitonStatusExtensions.GetHorseSelfCertificationStatusColor(HorseSelfCertificationStatus);
                SelfCertificationStatus = HorseSelfCertificaitonStatusExtensions.GetHorseSelfCertificationStatusTranslation(HorseSelfCertificationStatus);
                OnPropertyChanged(nameof(SelfCertificationColor));
                OnPropertyChanged(nameof(SelfCertificationStatus));
            }
        }

        RequirementsViolationsCountVM _requirementsViolationsCountVM;
        public RequirementsViolationsCountVM RequirementsViolationsCountVM
        {
            get => _requirementsViolationsCountVM;
            set => SetProperty(ref _requirementsViolationsCountVM, value);
        }

        /// <summary>
        /// A new Command is built on every read of these properties.
        /// </summary>
        public ICommand ShowTemperaturesCommand => new Command(ShowTemperatures);
        public ICommand ShowSelfCertificationCommand => new Command(ShowSelfCertification);

        /// <summary>
        /// No status is set here, so the colours, status texts and irregularities keep their
        /// defaults until one of the status setters runs.
        /// </summary>
        public VetExamAdditionalInformationVM(Horse horse, Show show)
        {
            _horse = horse;
            _show = show;
            RequirementsViolationsCountVM = new RequirementsViolationsCountVM(_horse, RequirementsViolationsMode.VetExam);
        }

        /// <summary>
        /// The horse is assigned before the status so that the status translation uses the new
        /// horse. Only the temperature status is refreshed; the self-certification status is left
        /// unchanged.
        /// </summary>
        public void UpdateHorse(Horse horse)
        {
            _horse = horse;
            HorseTemperaturesStatus = _horse.TemperatureStatus;
            RequirementsViolationsCountVM = new RequirementsViolationsCountVM(_horse, RequirementsViolationsMode.VetExam);
        }

        /// <summary>
        /// The page is pushed only after the refresh is awaited, so it opens with its data already
        /// loaded.
        /// </summary>
        public async void ShowTemperatures()
        {
            HorseHealthTemperatureVM horseHealthTemperatureViewModel = new HorseHealthTemperatureVM(_horse, true);
            await horseHealthTemperatureViewModel.RefreshPageShowingLoaderAsync();
            _nativeNavigationService.PushPage(new HorseHealthTemperaturePage(horseHealthTemperatureViewModel), _horse.Name);
        }

        /// <summary>
        /// Does nothing unless the self-certification status is Ok.
        /// </summary>
        public async void ShowSelfCertification()
        {
            if (HorseSelfCertificationStatus == HorseSelfCertificationStatus.Ok)
            {
                ShowLoaderOnMainThread();
                TaskResult<List<SelfCertification>> currentSelfCertificationsForHorse = await _selfCertificationService.GetSelfCertificationsForHorse(_horse.HorseUid);
                HideLoaderOnMainThread();

                if (currentSelfCertificationsForHorse.Success)
                {
                    // Picks the first certification whose show has the same ShowUid as this view
                    // model's show. If there is no match, the method logs the ShowUid and shows a
                    // generic error alert.
                    var selfCertification = currentSelfCertificationsForHorse.Result.FirstOrDefault(selfCertification => selfCertification.Show.ShowUid == _show.ShowUid);
                    if (selfCertification != null)
                    {
                        var viewModel = new SelfCertificationFormContactInfoPageVM(SelfCertificationFormContactInfoPageVM.DisplayType.Consultation, _horse, selfCertification);
                        _nativeNavigationService.PushPage(new SelfCertificationFormContactInfoPage(viewModel), _horse.Name);
                    }
                    else
                    {
                        System.Console.WriteLine($"Self-certification not found for show {_show.ShowUid}");
                        await Application.Current.MainPage.DisplayAlert(null, "error_occurred".t(), "ok".t());
                    }
                }
                else
                {
                    // When the fetch fails, the service's own message is shown instead.
                    await Application.Current.MainPage.DisplayAlert(null, currentSelfCertificationsForHorse.Message, "ok".t());
                }
            }
        }

        /// <summary>
        /// Rebuilds the list from scratch on every call. For example, a NotComplete temperature
        /// status with a Missing self-certification gives two entries, "- " plus each translated
        /// message. Any other combination of statuses adds fewer entries or none.
        /// </summary>
        void UpdateIrregularities()
        {
            Irregularities.Clear();

            // Only NotComplete and NotFound count as a temperature irregularity.
            switch (HorseTemperaturesStatus)
            {
                case HorseTemperatureStatus.NotComplete:
                case HorseTemperatureStatus.NotFound:
                    Irregularities.Add("- " + "temperature_irregularity".t());
                    break;
                default:
                    break;
            }

            switch (HorseSelfCertificationStatus)
            {
                case HorseSelfCertificationStatus.Missing:
                    Irregularities.Add("- " + "self_certification_irregularity".t());
                    break;
            }
        }
    }


}
