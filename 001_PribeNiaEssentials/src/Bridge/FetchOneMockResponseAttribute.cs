/*
 * Marker attribute for a property or field, holding no data.
 */
using System;

namespace PribeNia.Essentials.Bridge
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class FetchOneMockResponseAttribute : Attribute
    {
    }
}
