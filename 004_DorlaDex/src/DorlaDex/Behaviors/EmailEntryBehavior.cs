/*
 * Checks an Entry's text as an email address each time the entry loses focus or fires Completed,
 * and publishes the outcome through two-way bindable properties. Attaching subscribes to three
 * Entry events and detaching removes them. The behavior also copies the entry's binding context so
 * its own properties can bind to the same source. Validate clears the error, sets IsValid and then
 * flips OnValidation.
 */
using System;
using ObdeTix.Extensions;
using Xamarin.Forms;

namespace DorlaDex.Behaviors
{
    public class EmailEntryBehavior : Behavior<Entry>
    {
        public static readonly BindableProperty IsValidProperty =
            BindableProperty.Create(nameof(IsValid), typeof(bool), typeof(EmailEntryBehavior), false, BindingMode.TwoWay);

        public static readonly BindableProperty OnValidationProperty =
            BindableProperty.Create(nameof(OnValidation), typeof(bool), typeof(EmailEntryBehavior), false, BindingMode.TwoWay);

        public static readonly BindableProperty ErrorMessageProperty =
            BindableProperty.Create(nameof(ErrorMessageProperty), typeof(string), typeof(EmailEntryBehavior), string.Empty, BindingMode.TwoWay);

        public bool IsValid
        {
            get => (bool)GetValue(IsValidProperty);
            set => SetValue(IsValidProperty, value);
        }

        public bool OnValidation
        {
            get => (bool)GetValue(OnValidationProperty);
            set => SetValue(OnValidationProperty, value);
        }

        public string ErrorMessage
        {
            get => (string)GetValue(ErrorMessageProperty);
            set => SetValue(ErrorMessageProperty, value);
        }

        protected override void OnAttachedTo(Entry entry)
        {
            base.OnAttachedTo(entry);

            entry.Unfocused += OnFocusChanged;
            entry.Completed += OnCompleted;
            entry.BindingContextChanged += OnBindingContextChanged;
        }

        protected override void OnDetachingFrom(Entry entry)
        {
            entry.Unfocused -= OnFocusChanged;
            entry.Completed -= OnCompleted;
            entry.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(entry);
        }

        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
            // Gives the behavior the entry's context, so bindings declared on the behavior resolve
            // against the same source as the entry.
            BindingContext = ((Entry)sender).BindingContext;
        }

        private void OnFocusChanged(object sender, FocusEventArgs e)
        {
            var entry = sender as Entry;
            Validate(entry);
        }

        private void OnCompleted(object sender, EventArgs e)
        {
            var entry = sender as Entry;
            Validate(entry);
        }

        protected void Validate(Entry entry)
        {
            ErrorMessage = null;

            // Null or empty text is invalid but sets no error message, so a blank field is not
            // reported as malformed.
            if (string.IsNullOrEmpty(entry.Text))
            {
                IsValid = false;
            }
            else
            {
                try
                {
                    new System.Net.Mail.MailAddress(entry.Text);
                    IsValid = true;
                }
                catch (FormatException)
                {
                    IsValid = false;
                    ErrorMessage = "email_address_is_not_valid".t();
                }
            }

            // Toggled on every call, so a binding on OnValidation changes each time validation
            // runs, even when IsValid keeps the same value.
            OnValidation = !OnValidation;
        }
    }
}
