// Stands in for the bottom-sheet library (com.calratix.bottomsheet): a dialog listing its items; the one the user chooses reaches the click listener.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Java.Interop;

namespace JavaLibraries.Calratix
{
    /// <summary>Shown, it is in Dialog.Showing and its items are written to the screen log.</summary>
    [JavaClass("com/calratix/bottomsheet/BottomSheet")]
    public sealed class BottomSheet : Dialog
    {
        object listener;

        BottomSheet(Context context) : base(context) { }

        public List<(int id, string text)> Items { get; } = new List<(int, string)>();

        protected override string Describe() => "sheet | " + string.Join(" / ", Items.Select(i => i.text));

        /// <summary>The user taps an item: the sheet closes and the listener's onClick gets the item's id.</summary>
        public void Choose(int id)
        {
            Dismiss();
            if (listener != null)
                JniDispatch.Invoke(listener, "onClick", "(Landroid/content/DialogInterface;I)V", this, id);
        }

        public void Choose(string text) => Choose(Items.First(i => i.text == text).id);

        [JavaClass("com/calratix/bottomsheet/BottomSheet$Builder")]
        public sealed class Builder
        {
            readonly BottomSheet sheet;

            public Builder(Context context) { sheet = new BottomSheet(context); }

            public Builder Sheet(int id, string text)
            {
                sheet.Items.Add((id, text));
                return this;
            }

            public Builder Listener(object listener)
            {
                sheet.listener = listener;
                return this;
            }

            public BottomSheet Show()
            {
                sheet.Show();
                return sheet;
            }
        }
    }
}
