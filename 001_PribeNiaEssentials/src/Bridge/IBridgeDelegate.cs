using System;
using System.Threading.Tasks;

namespace PribeNia.Essentials.Bridge
{
    public interface IBridgeDelegate
    {
        /// <summary>
        /// Informs the delegate that we are about tu use the given token for authentication.
        ///
        /// This might be caused by a refresh, or because we've just finished login and took possession of an authentication token.
        /// </summary>
        Task IsAboutToUseBearerTokenAsync(string token);

        /// <summary>
        /// The getting route of the resource passed as argument
        ///
        /// The SDK asks for delegates before fecthing all resources of a given type
        /// </summary>
        Task<string> RouteForFetchAll(Type resourceType, string suggestedRoute);
        
        /// <summary>
        /// Creation of an IdentifiableResource succeeded in the backend
        /// </summary>
        void CreationDidSucceedForResource(IdentifiableResource resource, Result requestResult);
        
        /// <summary>
        /// Creation of an IdentifiableResource failed in the backend
        /// </summary>
        void CreationDidFailForResource(IdentifiableResource resource, Result requestResult);
        
        void FileUploadDidSucceed(FileUploadRequest fileUploadRequest);
        void FileUploadDidFail(FileUploadRequest fileUploadRequest);

        /// <summary>
        /// A nullable bool lets the delegate answer yes, no, or give no opinion.
        /// </summary>
        Task<bool?> FileUploadRequestAboutToStart(FileUploadRequest fileUploadRequest);
        /// <summary>
        /// Called after success with the result, and returns a nullable decision like the start
        /// hook.
        /// </summary>
        Task<bool?> FileUploadRequestDidSucceed(FileUploadRequest fileUploadRequest, Result result);
    }
}
