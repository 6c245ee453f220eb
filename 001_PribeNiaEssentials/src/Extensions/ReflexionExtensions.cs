using System;
using System.Reflection;

namespace PribeNia.Essentials.Extensions
{
    public static class ReflexionExtensions
    {
        /// <summary>
        /// Method use to retrieve attribute informatino
        /// </summary>
        /// <typeparam name="AttributeType">Type of attribute to search</typeparam>
        /// <param name="memberInfo">base class on which add the attribute</param>
        /// <returns> return attribute from the base class </returns>
        public static AttributeType GetAttribute<AttributeType>(this MemberInfo memberInfo)
            where AttributeType : Attribute
        {
            // Returns null when the attribute is absent and includes inherited attributes. Throws
            // AmbiguousMatchException when more than one matching attribute is applied.
            return Attribute.GetCustomAttribute(memberInfo, typeof(AttributeType)) as AttributeType;
        }

        /// <summary>
        /// method to verify if the basec lass has a specific attribute
        /// </summary>
        /// <typeparam name="AttributeType">Type of attribute to search</typeparam>
        /// <param name="memberInfo">base class on which add the attribute</param>
        /// <returns> return if the specified base class has an attribute of the required type</returns>
        public static bool HasAttribute<AttributeType>(this MemberInfo memberInfo)
            where AttributeType : Attribute
        {
            // Throws in the same cases as GetAttribute.
            return GetAttribute<AttributeType>(memberInfo) != null;
        }
    }
}
