/*
 * Carries one touch event to the crop view: which pointer, what happened, where, and whether it is
 * still in contact.
 */
using System;
using Xamarin.Forms;

namespace PribeNia.Essentials.Photo
{
    class TouchActionEventArgs : EventArgs
    {
        public TouchActionEventArgs(long id, TouchActionType type, Point location, bool isInContact)
        {
            Id = id;
            Type = type;
            Location = location;
            IsInContact = isInContact;
        }

        public long Id { private set; get; }

        public TouchActionType Type { private set; get; }

        /// <summary>
        /// In Xamarin.Forms units; the crop view converts it to pixels.
        /// </summary>
        public Point Location { private set; get; }

        public bool IsInContact { private set; get; }
    }
}
