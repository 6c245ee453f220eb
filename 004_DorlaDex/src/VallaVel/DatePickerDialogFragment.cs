/*
 * Dialog fragment that opens a platform DatePickerDialog preset to a given date, sends the chosen
 * date to the supplied listener, and raises DismissDialog when it closes.
 */
using System;
using Android.App;
using Android.OS;

namespace VallaVel
{
    public class DatePickerDialogFragment : AndroidX.AppCompat.App.AppCompatDialogFragment
    {
        public event EventHandler DismissDialog;

        readonly Android.Content.Context _context;
        DateTime _date;
        readonly Android.App.DatePickerDialog.IOnDateSetListener _listener;

        public DatePickerDialogFragment(Android.Content.Context context, DateTime date, Android.App.DatePickerDialog.IOnDateSetListener listener)
        {
            _context = context;
            _date = date;
            _listener = listener;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // DatePickerDialog counts months from zero while DateTime counts from one, so March
            // (Month 3) is passed as 2.
            var dialog = new DatePickerDialog(_context, _listener, _date.Year, _date.Month - 1, _date.Day);
            return dialog;
        }

        public override void OnDismiss(Android.Content.IDialogInterface dialog)
        {
            base.OnDismiss(dialog);
            // Raised after the base dismissal with null EventArgs, so handlers must not rely on
            // the argument.
            OnDismissDialog(null);
        }

        protected virtual void OnDismissDialog(EventArgs e)
        {
            DismissDialog?.Invoke(this, e);
        }
    }
}
