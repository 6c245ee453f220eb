/*
 * Base record types for the cache: Resource carries sync and cache state, and IdentifiableResource
 * adds the string Id used for lookups.
 */
using System;
namespace PribeNia.Essentials.Bridge
{
    [Serializable]
    public class IdentifiableResource : Resource
    {
        public virtual string Id { get; set; }
    }

    [Serializable]
    public class Resource
    {
        public bool IsSynchronized { get; set; }
        public DateTime? CacheDate { get; set; }
        public bool CacheInvalidated { get; set; }
    }
}
