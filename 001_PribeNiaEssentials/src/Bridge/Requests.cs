/*
 * Defines serializable queue entries for sending data: a create-or-update of one resource and a
 * file upload. Both share SendRequest's runtime-only processing state.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace PribeNia.Essentials.Bridge
{
    [Serializable]
    public class CreateOrUpdateRequest : SendRequest
    {
        /// <summary>
        /// Kept by its assembly-qualified name, as BinaryFormatter refuses a System.Type, so the
        /// queues can be saved.
        /// </summary>
        public Type ResourceType { get => resourceTypeName == null ? null : Type.GetType(resourceTypeName); set => resourceTypeName = value?.AssemblyQualifiedName; }
        string resourceTypeName;
        public IdentifiableResource Resource;

        /// <summary>
        /// Matches only when the stored type equals the resource's exact runtime type and the Ids
        /// are equal, so a subclass instance does not match.
        /// </summary>
        public bool IsAbout(IdentifiableResource resource)
        {
            return ResourceType == resource.GetType() && this.Resource.Id == resource.Id;
        }
    }

    [Serializable]
    public class FileUploadRequest : SendRequest 
    { 
        public string Route; 
        public string ClientFilePath; 
        public string FilePayloadKey;
        public string FileContentType; 
        public string BridgeFilePath; 
        public List<(string Name, string Value)> FormData; 
        public object CustomData; 
        public bool IsLocked; 
    }

    [Serializable]
    public abstract class SendRequest
    {
        /// <summary>
        /// These fields are skipped by serialization, so a reloaded request starts not processing,
        /// with no first attempt done and no completion source.
        /// </summary>
        [NonSerialized]
        public bool IsProcessing;
        [NonSerialized]
        public bool FirstAttemptIsCompleted;
        [NonSerialized]
        public TaskCompletionSource<SendResult> TaskCompletionSourceForFirstAttempt;
    }
}
