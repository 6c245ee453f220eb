/*
 * Turns an Image to 90 degrees, or back to 0, when the trigger fires. The Action property decides
 * the angle, and any animation already running on the image is cancelled first.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DorlaDex.Animations
{
    public class RotateNinetyDegreesAnimation : TriggerAction<Image>
    {
        public AnimationAction Action {get; set; }

        protected override async void Invoke(Image sender)
        {
            if (sender != null)
                await PerformAnimation(sender);
        }

        async Task PerformAnimation(Image myElement)
        {
            // Stops a rotation still running from an earlier trigger, so the new one starts from
            // the current angle instead of competing with it.
            myElement.CancelAnimations();

            var endValue = 0d;

            switch (Action)
            {
                case AnimationAction.Start:
                    endValue = 90;
                    break;
                case AnimationAction.Reset:
                    endValue = 0;
                    break;
            }

            // RotateTo goes to an absolute angle over 10 milliseconds, so a second Start leaves
            // the image at 90 rather than turning it further.
            await myElement.RotateTo(endValue, 10);
        }
        public enum AnimationAction
        {
            Start,
            Reset
        }
    }
}
