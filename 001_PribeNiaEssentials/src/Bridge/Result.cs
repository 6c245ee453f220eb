/*
 * Outcome types for Bridge calls. The base holds success, the HTTP response and cache origin;
 * subclasses carry one or many resources, and a send result wraps the underlying result with an
 * offline flag.
 */
using System.Collections.Generic;
using PribeNia.Essentials.Http;

namespace PribeNia.Essentials.Bridge
{
    public class Result
    {
        public bool Success;
        public IHttpResponse HttpResponse;
        public bool FromCache;
    }

    public class SingleResourceResult<ResourceType> : Result
    {
        public ResourceType Resource;
    }

    public class MultipleResourceResult<ResourceType> : Result
    {
        public List<ResourceType> Resources;
    }

    public class SendResult : Result
    {
        public Result ActualResult;
        public bool DeviceOffline;
    }
}
