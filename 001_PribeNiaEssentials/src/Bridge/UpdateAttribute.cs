/*
 * Attribute for classes or fields holding an HTTP-style method, a route and two flags.
 */
using System;

namespace PribeNia.Essentials.Bridge
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class UpdateAttribute : Attribute
    {
        public string Method;
        public string Route;
        public bool UseFormData;
        public bool Ignore;
    }
}
