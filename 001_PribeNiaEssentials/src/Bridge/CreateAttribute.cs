/*
 * Attribute for classes or fields that holds a route plus form-data and ignore flags.
 */
using System;

namespace PribeNia.Essentials.Bridge
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class CreateAttribute : Attribute
    {
        public string Route;
        public bool UseFormData;
        public bool Ignore;
    }
}
