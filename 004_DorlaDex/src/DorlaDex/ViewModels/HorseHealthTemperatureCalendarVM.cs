/*
 * Builds calendar markers that show AM and PM temperature status for the last NbDaysToDisplay
 * days, ending today. The caller must fill HorseTemperaturesFromApi before RefreshPageAsync runs.
 * That method builds one striped SpecialDate per day and replaces Temperatures in a single step.
 * DateChosen passes the tapped date on to the command given to the constructor.
 */
using ObdeTix.Extensions;
using DalviZo;
using static DalviZo.Config;
using DorlaDex.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using XamForms.Controls;

namespace DorlaDex.ViewModels
{
    public class HorseHealthTemperatureCalendarVM : BaseViewModel
    {
        private readonly TemperatureParams _tempParams;
        private readonly ICommand _dateChosen;
        /// <summary>
        /// A plain field with no change notice. It must be set before RefreshPageAsync, because
        /// LINQ Where throws on a null source.
        /// </summary>
        public List<HorseTemperature> HorseTemperaturesFromApi;

        DateTime _currentDate = DateTime.Now;
        public DateTime CurrentDate
        {
            get => _currentDate;
            set
            {
                SetProperty(ref _currentDate, value);
            }
        }

        /// <summary>
        /// MaxDate and MinDate are recomputed from the clock on each read, so the window moves as
        /// the day changes.
        /// </summary>
        public DateTime MaxDate => DateTime.Now;
        public DateTime MinDate => DateTime.Now.AddDays(-TemperatureAppConfig.NbDaysToDisplay);

        public Action RefreshSpecialDates { get; set; }

        ObservableCollection<SpecialDate> _temperatures;
        public ObservableCollection<SpecialDate> Temperatures
        {
            get => _temperatures;
            set
            {
                SetProperty(ref _temperatures, value);
            }
        }

        public ICommand DateChosen
        {
            get
            {
                return new Command(
                     (chosenDate) =>
                     {
                         // Any parameter that is not a DateTime reaches the inner command as null.
                         // Nothing runs when no command was supplied.
                         _dateChosen?.Execute(chosenDate as DateTime?);
                     }
                    );
            }
        }


        public HorseHealthTemperatureCalendarVM(TemperatureParams tempParams, ICommand dateChosen)
        {
            _tempParams = tempParams;
            _dateChosen = dateChosen;
        }

        public override Task RefreshPageAsync()
        {
            // The list is built on a thread pool thread, and Temperatures is assigned from that
            // thread.
            return Task.Run(() => 
            {
                int count = TemperatureAppConfig.NbDaysToDisplay;
                // Days are matched by exact equality, so a reading only counts when its Date is
                // exactly 12:00:00 on that day. With a count of 3 the loop checks today, yesterday
                // and the day before, each at noon.
                DateTime date = new DateTime(
                            DateTime.Now.Year,
                            DateTime.Now.Month,
                            DateTime.Now.Day,
                            12, 0, 0);

                List<SpecialDate> specialDatesList = new List<SpecialDate>();

                for (int i = 0; i < count; i++)
                {
                    // When no reading matches the day, temp is null and both of that day's lines
                    // come out grey.
                    HorseTemperature temp = HorseTemperaturesFromApi.Where(x => x.Date == date).FirstOrDefault();

                    specialDatesList.Add(new SpecialDate(date)
                    {
                        Selectable = true,
                        BorderColor = Color.White,
                        BackgroundColor = Color.White,
                        BorderWidth = 2,
                        Date = date,
                        BackgroundPattern = new BackgroundPattern(1)
                        {
                            Pattern = new List<Pattern>() {
                                new Pattern(){
                                    // The five stripes stack top to bottom: 0.68 white, then 0.08
                                    // each for the AM line, a white gap, the PM line and a white
                                    // bottom strip, which adds up to the full height of 1.
                                    WidthPercent = 1,
                                    HightPercent = 0.68f,
                                    Color = Color.White
                                },
                                new Pattern(){
                                    WidthPercent = 1,
                                    HightPercent = 0.08f,
                                    Color = GetCalendarLineColor(temp?.TemperatureAM, _tempParams)
                                },
                                new Pattern(){
                                    WidthPercent = 1,
                                    HightPercent = 0.08f,
                                    Color = Color.White
                                },
                                new Pattern(){
                                    WidthPercent = 1,
                                    HightPercent = 0.08f,
                                    Color = GetCalendarLineColor(temp?.TemperaturePM, _tempParams)
                                },
                                new Pattern(){
                                    WidthPercent = 1,
                                    HightPercent = 0.08f,
                                    Color = Color.White
                                },
                            }
                        }
                    });
                    // The loop walks backward, so the list runs from today to the oldest day.
                    date = date.AddDays(-1);
                }

                // The collection is replaced as a whole, so bindings get one notice instead of one
                // per day.
                Temperatures = new ObservableCollection<SpecialDate>(specialDatesList);
            });

        }

        /// <summary>
        /// Grey when there is no reading, red only when the value is strictly above
        /// TempDangerCelcius, green otherwise. With a threshold of 38.5, a reading of 38.5 is green
        /// and 38.6 is red.
        /// </summary>
        private Color GetCalendarLineColor(HorseTemperatureHalfDay temp, TemperatureParams tempParams)
        {
            if (temp == null)
            {
                return CustomColors.HorseAppTextColorGrey;
            }
            else if (temp != null && temp.Value > tempParams.TempDangerCelcius)
            {
                return CustomColors.HorseAppRed;
            }
            else
            {
                return CustomColors.HorseAppGreen;
            }
        }
    }
}
