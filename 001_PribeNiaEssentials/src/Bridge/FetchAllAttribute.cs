/*
 * Class-level attribute holding a route and a list key.
 */
using System;

namespace PribeNia.Essentials.Bridge
{
    [AttributeUsage(AttributeTargets.Class)]
    public class FetchAllAttribute : Attribute
    {
        public string Route;
        public string ListKey;
    }
}
