/*
 * Collects static helpers for the Android app: reading the device API level, showing AlertDialogs
 * with one to three buttons, storing strings, Base64-encoded byte arrays, a token and an encrypted
 * password in one private SharedPreferences file, and styling a substring of a TextView as a
 * clickable link. Apart from the two barcode scanner fields, the class keeps no state of its own.
 * Every preference member fetches the preference file again from ObdeTix_Application.Instance, so
 * that instance must exist before any of them is used. The dialog helpers build the dialog on the
 * calling thread and post only Show to the activity's UI thread.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Net.Http;
using Newtonsoft.Json;
using Android.Content;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using System.Net.NetworkInformation;
using Android.Webkit;
using Android.Locations;
using DalviZo;
using Android.Runtime;
using Android.Views;
using VallaVel.Usefull_Class;
using Android.Content.Res;
using PribeNia.Extensions;

namespace VallaVel
{
    public class Config_And
    {
        // Scan bar codes
        public static string BarcodeScannerID = "BARCODE_SCANNER_ID_PLACEHOLDER";
        public static string BarcodeScannerKey = "BARCODE_SCANNER_KEY_PLACEHOLDER";

        #region Version 
        /// <summary>
        /// Returns the API level of the device the app runs on, read from Build.VERSION.SdkInt, so
        /// callers can compare it with BuildVersionCodes values.
        /// </summary>
        public static Android.OS.BuildVersionCodes SDKVersion()
        {
            var sdkInt = Build.VERSION.SdkInt;
            return sdkInt;
        }

        #endregion

        #region Alert View

        /// <summary>
        /// A null title or message is left out, and the button text falls back to the ok string
        /// resource. onDismiss is wired only to that button, so it does not run when a cancelable
        /// dialog is closed by back or an outside touch.
        /// </summary>
        public static void ShowAlertView(string title, string message, Activity activity, Action onDismiss = null, bool cancelable = true, string buttonTitle = null)
        {
            AlertDialog.Builder ad = new AlertDialog.Builder(activity);
            if (title != null)
            {
                ad.SetTitle(title);
            }
            if (message != null)
            {
                ad.SetMessage(message);
            }
            ad.SetCancelable(cancelable);
            ad.SetPositiveButton(buttonTitle ?? activity.GetString(Resource.String.ok), (objet, argument) =>
            {
                onDismiss?.Invoke();
                ad.Dispose();
            });
            // Show is posted through RunOnUiThread so the dialog appears on the activity's UI
            // thread whatever thread called this helper.
            activity.RunOnUiThread(() => { ad.Show(); });

        }

        /// <summary>
        /// Unlike ShowAlertView, title and message are set even when null, and the dialog is not
        /// cancelable unless asked. Each of the three buttons runs its own action before the
        /// builder is disposed.
        /// </summary>
        public static void ShowAlertViewWithButtons(Activity activity, string title, string message, string positiveButtonText, Action positiveButtonAction, string negativeButtonText = null, Action negativeButtonAction = null, string neutralButtonText = null, Action neutralButtonAction = null, bool cancellable = false)
        {
            AlertDialog.Builder ad = new AlertDialog.Builder(activity);
            ad.SetTitle(title);
            ad.SetMessage(message);
            ad.SetCancelable(cancellable);
            ad.SetPositiveButton(positiveButtonText, (objet, argument) =>
            {
                positiveButtonAction?.Invoke();
                ad.Dispose();
            });
            ad.SetNegativeButton(negativeButtonText, (objet, argument) =>
            {
                negativeButtonAction?.Invoke();
                ad.Dispose();
            });
            ad.SetNeutralButton(neutralButtonText, (objet, argument) =>
            {
                neutralButtonAction?.Invoke();
                ad.Dispose();
            });
            activity.RunOnUiThread(() => { ad.Show(); });

        }

        /// <summary>
        /// The dialog is always cancelable. When the IsNullOrWhiteSpace extension reports a button
        /// title as blank, the ok or otherUse_cancel string resource is used instead.
        /// </summary>
        public static void ShowFullAlertView(string title, string message, Activity context, string positiveTitle = null, Action positiveAction = null, string neutralTitle = null, Action neutralAction = null)
        {
            AlertDialog.Builder ad = new AlertDialog.Builder(context);
            if (title != null)
            {
                ad.SetTitle(title);
            }

            if (message != null)
            {
                ad.SetMessage(message);
            }

            ad.SetCancelable(true);
            ad.SetPositiveButton(positiveTitle.IsNullOrWhiteSpace() ? context.GetString(Resource.String.ok) : positiveTitle, (objet, argument) =>
            {
                positiveAction?.Invoke();
                ad.Dispose();
            });
            ad.SetNeutralButton(neutralTitle.IsNullOrWhiteSpace() ? context.GetString(Resource.String.otherUse_cancel) : neutralTitle, (objet, argument) =>
            {
                neutralAction?.Invoke();
                ad.Dispose();
            });
            context.RunOnUiThread(() => { ad.Show(); });
        }

        #endregion

        #region Shared Preferences

        /// <summary>
        /// Fetched anew on every access from the application context, so all helpers below read and
        /// write the same private file named ObdeTix.
        /// </summary>
        static ISharedPreferences SharedPreferences => ObdeTix_Application.Instance.ApplicationContext.GetSharedPreferences("ObdeTix", FileCreationMode.Private);

        public static void SharedPreferences_SetString(string key, string value)
        {
            // Blank or whitespace keys are rejected with a console message and nothing is written.
            // Apply saves to disk asynchronously.
            if (!string.IsNullOrWhiteSpace(key))
            {
                SharedPreferences.Edit().PutString(key, value).Apply();
            }
            else
            {
                Console.WriteLine("Config_And.SharedPreferences_SetString - invalid key");
            }
        }

        public static string SharedPreferences_GetString(string key)
        {
            // A missing key gives null plus a console message rather than an exception.
            if (SharedPreferences.Contains(key))
            {
                return SharedPreferences.GetString(key, null);
            }

            Console.WriteLine("Config_And.SharedPreferences_GetString - key not found");
            return null;
        }

        public static void SharedPreferences_SetBytes(string key, byte[] bytes)
        {
            // Blank keys and null or empty arrays are not stored, and any earlier value under the
            // key stays. Otherwise the bytes are saved as Base64 text; for example, {1, 2, 3} is
            // saved as AQID.
            if (!string.IsNullOrWhiteSpace(key) && bytes != null && bytes.Any())
            {
                var settings = SharedPreferences.Edit();
                settings.PutString(key, Convert.ToBase64String(bytes));
                settings.Apply();
                return;
            }

            Console.WriteLine("Config_And.SetBytes - bytes null or empty");
        }

        public static byte[] SharedPreferences_GetBytes(string key)
        {
            if (SharedPreferences.Contains(key))
            {
                var bytes = SharedPreferences.GetString(key, null);
                // A stored value that is not valid Base64, such as text written by
                // SharedPreferences_SetString under the same key, makes decoding throw. The
                // exception is logged and null is returned.
                try
                {
                    return Convert.FromBase64String(bytes);
                }
                catch (Exception)
                {
                    Console.WriteLine("Config_And.GetBytes - Exception when decoding bytes");
                }
            }
            return null;
        }

        public static void SharedPreferences_DeleteKey(string key)
        {
            // Nothing is removed for an absent key, which only logs a message.
            if (SharedPreferences.Contains(key))
            {
                SharedPreferences.Edit().Remove(key).Apply();
                return;
            }
            Console.WriteLine("Config_And.SharedPreferences_DeleteKey - key not found");
        }

        /// <summary>
        /// Reads and writes the JWT entry directly, with no key check or logging; an unset token
        /// reads as null.
        /// </summary>
        public static string LocalUserJWT
        {
            get
            {
                return SharedPreferences.GetString("JWT", null);
            }
            set
            {
                SharedPreferences.Edit().PutString("JWT", value).Apply();
            }
        }

        /// <summary>
        /// The setter stores ProtectedConfigFile.Encrypt(value) rather than value itself, and the
        /// getter passes the stored text back through Decrypt.
        /// </summary>
        public static string LocalUserPassword
        {
            get
            {
                // A missing PWD entry returns null before Decrypt is called.
                if (SharedPreferences.GetString("PWD", null) is null) return null;
                return ProtectedConfigFile.Decrypt(SharedPreferences.GetString("PWD", null));
            }

            set
            {
                SharedPreferences.Edit().PutString("PWD", ProtectedConfigFile.Encrypt(value)).Apply();
            }
        }

        #endregion

        public static void ApplyCustomSpan(TextView textView, SpannableString ss, string spanString, int color, Action action)
        {
            // Rebuilds the color from its red, green and blue parts only, so alpha is dropped and
            // the result is opaque: 0x80FF0000 becomes Rgb(255, 0, 0).
            Color hexColor = Color.Rgb(Color.GetRedComponent(color), Color.GetGreenComponent(color), Color.GetBlueComponent(color));
            ApplyCustomSpan(textView, ss, spanString, hexColor, action);
        }

        public static void ApplyCustomSpan(TextView textView, SpannableString ss, string spanString, Color color, Action action)
        {
            var clickableSpan = new MyClickableSpan { Click = () => { action?.Invoke(); } };
            // The range is found in textView.Text but applied to ss, so ss must hold the same text
            // and spanString must occur in it; the first occurrence is used. For the text Read the
            // terms and spanString terms, i1 is 9 and i2 is 14.
            int i1 = textView.Text.IndexOf(spanString, System.StringComparison.InvariantCulture);
            int i2 = i1 + spanString.Length;
            // Four spans over the same range make the substring clickable, colored, bold and
            // underlined. ExclusiveExclusive keeps them from growing when text is inserted at
            // either end.
            ss.SetSpan(clickableSpan, i1, i2, SpanTypes.ExclusiveExclusive);
            ss.SetSpan(new ForegroundColorSpan(color), i1, i2, SpanTypes.ExclusiveExclusive);
            ss.SetSpan(new StyleSpan(TypefaceStyle.Bold), i1, i2, SpanTypes.ExclusiveExclusive);
            ss.SetSpan(new UnderlineSpan(), i1, i2, SpanTypes.ExclusiveExclusive);
        }
    }
}
