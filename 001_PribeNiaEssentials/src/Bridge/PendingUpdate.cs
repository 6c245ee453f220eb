using System;
namespace PribeNia.Essentials.Bridge
{
    /// <summary>
    /// Pairs a record with the type it is sent as.
    /// </summary>
    [Serializable]
    public class PendingUpdate
    {
        /// <summary>
        /// Kept by its assembly-qualified name, as BinaryFormatter refuses a System.Type.
        /// </summary>
        public Type ResourceType { get => resourceTypeName == null ? null : Type.GetType(resourceTypeName); set => resourceTypeName = value?.AssemblyQualifiedName; }
        string resourceTypeName;
        public IdentifiableResource Resource;
    }
}
