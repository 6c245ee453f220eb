/*
 * Property-level marker attribute with no data and no behavior.
 */
using System;

namespace PribeNia.Essentials.Bridge
{
    [AttributeUsage(AttributeTargets.Property)]
    public class CreatePayloadAttribute : Attribute
    {
    }
}
