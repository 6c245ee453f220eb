/*
 * Fills a terms-and-privacy agreement TextView. It formats a localized sentence with the two link
 * texts, then turns each link text into a black span whose click action opens the matching
 * configured URL.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;
using AndroidX.AppCompat.App;
using AndroidX.Core.Content;
using VallaVel;
using DalviZo;

namespace ObdeTix.Helpers
{
	public class RegistrationHelper
	{
        public void InitTermsAndPolicyTextView(TextView textView)
        {
            Context context = ((View)textView).Context;

            // The static text is a format string: {0} receives the terms-of-use link text and {1}
            // the privacy-policy link text.
            textView.Text = context.GetString(Resource.String.RegisterWizard_IAgree_StaticText);
            string termsOfUseRoleToReplace = context.GetString(Resource.String.RegisterWizard_TermsOfUse_LinkText);
            string privacyPolicyLinkText = context.GetString(Resource.String.RegisterWizard_PrivacyPolicy_LinkText);
            textView.Text = string.Format(textView.Text, termsOfUseRoleToReplace, privacyPolicyLinkText);

            SpannableString ss = new SpannableString(textView.Text);

            // Both spans are applied to the same SpannableString, and it is assigned to
            // TextFormatted only after both are added. Each click action passes the link text and
            // the configured URL to OpenUrlInActivity.
            Config_And.ApplyCustomSpan(textView, ss,
                                     termsOfUseRoleToReplace,
                                     Color.Black,
                                     () =>
                                     {
                                         AndroidUtils.OpenUrlInActivity(context, context.GetString(Resource.String.RegisterWizard_TermsOfUse_LinkText), DalviZo.Config.TermsAndConditionsUrl, true);
                                     });
            Config_And.ApplyCustomSpan(textView, ss,
                                     privacyPolicyLinkText,
                                     Color.Black,
                                     () =>
                                     {
                                         AndroidUtils.OpenUrlInActivity(context, context.GetString(Resource.String.RegisterWizard_PrivacyPolicy_LinkText), DalviZo.Config.PrivacyPolicyUrl, true);
                                     });
 
            textView.TextFormatted = ss;
            // Needed so that clickable spans in the text respond to taps.
            textView.MovementMethod = new LinkMovementMethod();
        }
    }
}
