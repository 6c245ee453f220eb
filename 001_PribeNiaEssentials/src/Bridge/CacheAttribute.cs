/*
 * Class-level attribute that only stores a duration in seconds.
 */
using System;

namespace PribeNia.Essentials.Bridge
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CacheAttribute : Attribute
    {
        public int DurationInSeconds;
    }
}
