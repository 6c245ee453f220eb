/*
 * Class-level attribute holding a route, an object key and two flags.
 */
using System;

namespace PribeNia.Essentials.Bridge
{
    [AttributeUsage(AttributeTargets.Class)]
    public class FetchOneAttribute : Attribute
    {
        public string Route;
        public string ObjectKey;
        public bool PayloadIsResource;
        public bool Unsupported;
    }
}
