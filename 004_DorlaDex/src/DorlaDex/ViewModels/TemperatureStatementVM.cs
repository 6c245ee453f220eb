/*
 * Wraps one daily temperature statement of a horse as a pair of half-day view models, AM and PM,
 * built from the same statement date, uid, time zone and callbacks.
 */
using ObdeTix.Extensions;
using DalviZo;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorlaDex.ViewModels
{
    public class TemperatureStatementVM : BaseViewModel
    {
        public DateTime? DateTime { get; set; }
        public string Date { get; set; }
        public int Uid { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsEditable { get => !IsReadOnly; }

        public HorseHealthTemperatureHalfDayVM TemperatureAM { get; set; }
        public HorseHealthTemperatureHalfDayVM TemperaturePM { get; set; }

        public TemperatureStatementVM(
            bool showTempInCelsius,
            bool isReadOnly,
            TemperatureParams tempParams,
            HorseTemperature tempStatement,
            int horseUid,
            Action<DateTime> updateTheCurrentDate,
            Func<HorseHealthTemperatureHalfDayVM, Task> submit,
            Func<HorseHealthTemperatureHalfDayVM, Task> update,
            Action<Rg.Plugins.Popup.Pages.PopupPage> showPopup,
            Action closePopup,
            string timeZoneId)
        {
            IsReadOnly = isReadOnly;
            DateTime = tempStatement.Date;
            // Null when the statement has no date, in which case DateTime also stays null.
            Date = tempStatement.Date?.ToAbreviatedDate();
            // A statement without a uid yields 0, both here and in both half-days.
            Uid = tempStatement.TemperatureStatementUid.GetValueOrDefault();
            // The picture key and the isAM flag are the only inputs that differ between the two
            // half-days. A null TemperatureAM or TemperaturePM produces a half-day with no value.
            TemperatureAM = new HorseHealthTemperatureHalfDayVM(tempStatement.TemperatureAM, tempParams, showTempInCelsius, "am", tempStatement.TemperatureStatementUid.GetValueOrDefault(), tempStatement.Date, horseUid, true, submit, update, updateTheCurrentDate, showPopup, closePopup, isReadOnly, timeZoneId);
            TemperaturePM = new HorseHealthTemperatureHalfDayVM(tempStatement.TemperaturePM, tempParams, showTempInCelsius, "pm", tempStatement.TemperatureStatementUid.GetValueOrDefault(), tempStatement.Date, horseUid, false, submit, update, updateTheCurrentDate, showPopup, closePopup, isReadOnly, timeZoneId);
        }
    }
}
