using System;
namespace PribeNia.Essentials.Bridge
{
    /// <summary>
    /// Pairs a record with the type it is sent as.
    /// </summary>
    [Serializable]
    public class PendingUpdate
    {
        public Type ResourceType;
        public IdentifiableResource Resource;
    }
}
