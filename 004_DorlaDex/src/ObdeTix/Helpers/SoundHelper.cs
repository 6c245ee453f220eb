/*
 * Plays the beep through a new MediaPlayer on each call, but only while the IsSoundActiveKey
 * preference is true, which it is when never set.
 */
using Android.Content;
using Android.Media;
using VallaVel;
using Xamarin.Essentials;

namespace ObdeTix.Helpers
{
    public class SoundHelper
    {
        readonly Context context;

        public SoundHelper(Context context)
        {
            this.context = context;
        }

        void PlaySound(int rawResourceId)
        {
            MediaPlayer mediaPlayer = MediaPlayer.Create(context, rawResourceId);
            mediaPlayer.Start();
        }
        public void MakeBipSound()
        {
            var isBipSoundEnabled = Preferences.Get("IsSoundActiveKey", true);

            if (isBipSoundEnabled) MakeBipSound_Native();
        }

        void MakeBipSound_Native()
        {
            PlaySound(Resource.Raw.beep_good_measure);
        }
    }
}
