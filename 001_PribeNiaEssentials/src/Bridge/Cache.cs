/*
 * Keeps cached resources in memory, grouped in lists keyed by a type's full name, and tracks
 * per-type and overall update times and invalidation. Records are written either singly, replaced
 * by Id or appended, or as a whole list per type. Each write stamps CacheDate and clears the
 * record's own invalidation flag. Invalidation works at two levels, a per-record flag and a
 * per-type flag, and only SetAllResourcesOfType clears the per-type flag. Every dictionary is
 * created on first need, so a fresh instance starts with all of them null.
 */
using System;
using System.Collections.Generic;

namespace PribeNia.Essentials.Bridge
{
    [Serializable]
    public class Cache
    {
        /// <summary>
        /// Single-record writes and invalidation key by the object's runtime type, while typed
        /// reads and SetAllResourcesOfType key by the generic argument. A subclass instance added
        /// singly is therefore found only when read through its own type.
        /// </summary>
        Dictionary<string, List<Resource>> Resources;
        Dictionary<string, DateTime> ResourcesOfTypeLastUpdatedAt;
        Dictionary<string, bool> CacheInvalidatedForResourcesOfType;
        DateTime? CacheLastUpdatedAt;

        /// <summary>
        /// Scans linearly and returns the first position whose Id matches, or null when none does;
        /// an empty list yields null.
        /// </summary>
        int? IndexOfIdentifiableResourceInList(List<Resource> list, string resourceId)
        {
            int? index = null;

            for (int i = 0; i < list.Count; i += 1)
            {
                if ((list[i] as IdentifiableResource).Id == resourceId)
                {
                    index = i;

                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Replaces an existing record with the same Id, or appends it. A type-wide invalidation
        /// stays, as the other records of that type were not refreshed.
        /// </summary>
        public void AddSingleResource<ResourceType>(ResourceType resource) where ResourceType : IdentifiableResource
        {
			Console.WriteLine($"[Cache] Caching single resource {typeof(ResourceType)}");

            // Stamped before storing, so OldestResourceUpdatedAt sees the record as fresh.
            resource.CacheDate = DateTime.Now;
            resource.CacheInvalidated = false;

            if (Resources == null)
            {
                Resources = new Dictionary<string, List<Resource>>();
            }

            string key = resource.GetType().FullName;

            if (!Resources.ContainsKey(key))
            {
                Resources[key] = new List<Resource>();
            }

            int? index = IndexOfIdentifiableResourceInList(Resources[key], resource.Id);

            if (index != null)
            {
                Resources[key][(int)index] = resource;
            }
            else
            {
                Resources[key].Add(resource);
            }

            if (ResourcesOfTypeLastUpdatedAt == null)
            {
                ResourcesOfTypeLastUpdatedAt = new Dictionary<string, DateTime>();
            }

            ResourcesOfTypeLastUpdatedAt[key] = DateTime.Now;
            CacheLastUpdatedAt = DateTime.Now;
        }

        public void SetAllResourcesOfType<ResourceType>(List<ResourceType> resources) where ResourceType : Resource
        {
			Console.WriteLine($"[Cache] Caching resources {typeof(ResourceType)}");

            if (Resources == null)
            {
                Resources = new Dictionary<string, List<Resource>>();
            }

            string key = typeof(ResourceType).FullName;

            // The list is rebuilt, so records missing from the new list drop out of the cache. An
            // empty input leaves the type cached with no records.
            Resources[key] = new List<Resource>();

            foreach (ResourceType resource in resources)
            {
                resource.CacheDate = DateTime.Now;
                resource.CacheInvalidated = false;

                Resources[key].Add(resource);
            }

			Console.WriteLine($"[Cache] Removing invalidation for resources {typeof(ResourceType)}");

            // Null-conditional because the invalidation map may not exist yet. Removing the key
            // makes CacheInvalidatedForResources return false.
            CacheInvalidatedForResourcesOfType?.Remove(key);

            if (ResourcesOfTypeLastUpdatedAt == null)
            {
                ResourcesOfTypeLastUpdatedAt = new Dictionary<string, DateTime>();
            }

            ResourcesOfTypeLastUpdatedAt[key] = DateTime.Now;
            CacheLastUpdatedAt = DateTime.Now;
        }

        public void InvalidateCacheForResource(IdentifiableResource resource)
        {
            if (Resources == null)
            {
                Resources = new Dictionary<string, List<Resource>>();
            }

            string key = resource.GetType().FullName;

            // Creates an empty list for an uncached type as a side effect. A record that is not in
            // the cache is not marked, and nothing is stored for it.
            if (!Resources.ContainsKey(key))
            {
                Resources[key] = new List<Resource>();
            }

            int? index = IndexOfIdentifiableResourceInList(Resources[key], resource.Id);

            if (index != null)
            {
                Resources[key][(int)index].CacheInvalidated = true;
            }
        }

        /// <summary>
        /// The flag stays set until SetAllResourcesOfType runs for the same type name.
        /// </summary>
        public void InvalidateCacheForAllResourcesOfType(Type resourceType)
        {
            string key = resourceType.FullName;

            if (CacheInvalidatedForResourcesOfType == null)
            {
                CacheInvalidatedForResourcesOfType = new Dictionary<string, bool>();
            }

			Console.WriteLine($"[Cache] Marking cache invalidated for resources {resourceType}");

            CacheInvalidatedForResourcesOfType[key] = true;
        }

        public ResourceType GetResource<ResourceType>(string id) where ResourceType : IdentifiableResource
        {
            if (Resources == null)
            {
                Resources = new Dictionary<string, List<Resource>>();
            }

            string key = typeof(ResourceType).FullName;

            if (Resources.ContainsKey(key))
            {
                // Returns the first record whose Id matches, or null when the type or the Id is
                // absent.
                foreach (Resource resource in Resources[key])
                {
                    if ((resource as IdentifiableResource).Id == id)
                    {
                        return resource as ResourceType;
                    }
                }
            }

            return null;
        }

        public List<ResourceType> GetAllResourcesOfType<ResourceType>() where ResourceType : Resource
        {
            if (Resources == null)
            {
                Resources = new Dictionary<string, List<Resource>>();
            }

            string key = typeof(ResourceType).FullName;

            if (!Resources.ContainsKey(key))
            {
                return new List<ResourceType>();
            }

            // ConvertAll returns a new list, so adding or removing items in it leaves the cache
            // untouched, though the records themselves are the same objects.
            return Resources[key].ConvertAll(r => r as ResourceType);
        }

        /// <summary>
        /// Gives the earliest CacheDate among the type's records, and falls back to the type's last
        /// write time when no record has a date. Example: records stamped 09:30 and 10:00 give
        /// 09:30, a list set empty at 11:00 gives 11:00, and a type never written gives null.
        /// </summary>
        public DateTime? OldestResourceUpdatedAt<ResourceType>() where ResourceType : Resource
        {
            DateTime? oldestCacheDate = null;
            string key = typeof(ResourceType).FullName;

            if (Resources != null && Resources.ContainsKey(key))
            {
                foreach (Resource resource in Resources[key])
                {
                    if (resource.CacheDate != null)
                    {
                        if (oldestCacheDate == null || resource.CacheDate < oldestCacheDate)
                        {
                            oldestCacheDate = resource.CacheDate;
                        }
                    }
                }
            }

            if (oldestCacheDate != null)
            {
                return oldestCacheDate;
            }

            if (ResourcesOfTypeLastUpdatedAt != null && ResourcesOfTypeLastUpdatedAt.ContainsKey(key))
            {
                return ResourcesOfTypeLastUpdatedAt[key];
            }

            return null;
        }

        /// <summary>
        /// Reads only the type-wide flag; records flagged through InvalidateCacheForResource do not
        /// make this true.
        /// </summary>
        public bool CacheInvalidatedForResources<ResourceType>() where ResourceType : Resource
        {
            string key = typeof(ResourceType).FullName;

            if (CacheInvalidatedForResourcesOfType == null)
            {
                CacheInvalidatedForResourcesOfType = new Dictionary<string, bool>();
            }

            if (!CacheInvalidatedForResourcesOfType.ContainsKey(key))
            {
                return false;
            }

            return CacheInvalidatedForResourcesOfType[key];
        }
    }
}
