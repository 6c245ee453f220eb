/*
 * Keeps a REST API and a local, disk-persisted store in step, so reads can be served from cache
 * and writes can wait in queues while the device is offline. Reads go through a policy, per type
 * or per id, that picks cache or network first and falls back to the other. Network reads parse
 * JSON and refresh the resource cache, and every online GET response is also saved per path for
 * offline replay. Creates, updates and file uploads go into in-memory queues that are written to
 * binary files under CacheFolder. Sync passes drain those queues when the object is built, when a
 * request is added and when connectivity comes back. Each queued request carries a completion
 * source that its caller awaits until the first send attempt ends.
 */
using System;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using PribeNia.Essentials.Extensions;
using PribeNia.Essentials.Http;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System.Reflection;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace PribeNia.Essentials.Bridge {
    public class Bridge {

        /// <summary>
        /// Optional. Every use goes through a null-conditional call. With no delegate, routes keep
        /// their defaults, uploads go ahead unchecked and the create and upload callbacks are
        /// skipped.
        /// </summary>
        public IBridgeDelegate Delegate;
        /// <summary>
        /// Joined to a request path by trimming the trailing slash here and the leading slash on
        /// the path. For example "x/api/" and "/cars" give "x/api/cars".
        /// </summary>
        public string ApiBaseAddress;
        /// <summary>
        /// These three values are copied unchanged onto every outgoing HttpRequest in
        /// MakeHttpRequest, together with the auth fields.
        /// </summary>
        public string ApiBaseAddressOverrideHost;
        public string OverrideUserAgent;
        public Dictionary<string, string> CustomHeader;
        /// <summary>
        /// Sent with every network request when it is set. The delegate is told about it first, and
        /// UpdateBearerToken replaces it for later requests.
        /// </summary>
        public string BearerToken;
        /// <summary>
        /// Copied onto each request even when null, so basic auth and the bearer token travel side
        /// by side if both are set.
        /// </summary>
        public string BasicAuthUser;
        public string BasicAuthPwd;
        /// <summary>
        /// Root folder for the resource cache file, the queue files, the per-path response cache
        /// and the files_to_upload copies. A trailing slash is trimmed at each use.
        /// </summary>
        public string CacheFolder;
        /// <summary>
        /// Part of every persisted file name and of each console prefix, so two instances with
        /// different keys keep separate state in the same folder.
        /// </summary>
        public string CacheKey;
        /// <summary>
        /// Passed unchanged to each HttpRequest built by MakeHttpRequest.
        /// </summary>
        public bool DisableSSLVerification;

        /// <summary>
        /// There are exactly two sources, so the fallback of a policy can always be "the other
        /// one".
        /// </summary>
        protected enum DataSourceEnum{ Cache, Network }

        /// <summary>
        /// Holds only the first source to try. The fallback is derived from it, so the two can
        /// never be the same source.
        /// </summary>
        protected struct DataSourcePolicy{
            public DataSourceEnum FirstDataSource{ get; private set; }

            /// <summary>
            /// Cache first gives Network as the fallback, and Network first gives Cache.
            /// </summary>
            public DataSourceEnum FallbackDataSource { get{return this.FirstDataSource == DataSourceEnum.Cache? DataSourceEnum.Network : DataSourceEnum.Cache; }}

            public DataSourcePolicy(DataSourceEnum firstDataSource){
                this.FirstDataSource = firstDataSource;
            }

            public static DataSourcePolicy NetworkFirst(){
                return new DataSourcePolicy(DataSourceEnum.Network);
            }

            public static DataSourcePolicy CacheFirst(){
                return new DataSourcePolicy(DataSourceEnum.Cache);
            }

        }

        /// <summary>
        /// When false, remote fetches stop writing the resource cache. Reads from the cache and the
        /// raw GET response cache in MakeHttpRequest do not check it.
        /// </summary>
        protected bool CacheEnabled = true;
        /// <summary>
        /// Used when a type has no Cache attribute with a duration. A resource cached longer ago
        /// than this is fetched from the network again.
        /// </summary>
        protected TimeSpan CacheDefaultDuration = TimeSpan.FromHours(24);

        /// <summary>
        /// Assigned in the constructor before anything else reads it, and replaced by a new Cache
        /// when no file can be read. Each change is written straight to disk.
        /// </summary>
        protected Cache Cache;
        /// <summary>
        /// In-flight FetchAll remote tasks, keyed by the resource type's full name. They are stored
        /// as untyped Task and cast back to the typed task when awaited.
        /// </summary>
        protected Dictionary<string, Task> PendingFetchAllTasks = new Dictionary<string, Task>();
        /// <summary>
        /// Queued updates, persisted after each change. Adding an update removes the queued one
        /// that IsAbout matches, so only the newest data for a resource waits here.
        /// </summary>
        protected List<CreateOrUpdateRequest> PendingUpdateRequests = new List<CreateOrUpdateRequest>();
        /// <summary>
        /// Replaced updates that were already being sent. A newer update for the same resource is
        /// held back until the old one leaves this list. The list is neither persisted nor loaded,
        /// so it starts empty each run.
        /// </summary>
        protected List<CreateOrUpdateRequest> ObsoleteUpdateRequests = new List<CreateOrUpdateRequest>();
        /// <summary>
        /// Queued creates, persisted after each change. A second create for a resource that IsAbout
        /// matches is rejected with an exception.
        /// </summary>
        protected List<CreateOrUpdateRequest> PendingCreateRequests = new List<CreateOrUpdateRequest>();
        /// <summary>
        /// Creates whose single attempt failed. Nothing in this class moves them back to the
        /// pending queue. Callers read them through GetFailedCreateRequests and drop them with
        /// DiscardFailedCreateRequestForResource.
        /// </summary>
        protected List<CreateOrUpdateRequest> FailedCreateRequests = new List<CreateOrUpdateRequest>();
        /// <summary>
        /// Queued uploads, each pointing at a private copy of its file under CacheFolder, and
        /// persisted after each change.
        /// </summary>
        protected List<FileUploadRequest> PendingFileUploadRequests = new List<FileUploadRequest>();


        /// <summary>
        /// Order matters here. The cache and all four queues are loaded from disk before any sync,
        /// so requests saved in an earlier run are sent again. With syncPendingRequestsImmediatly
        /// false, they wait for a manual SyncPendingRequests, a new request of the same kind, or a
        /// connectivity change.
        /// </summary>
        public Bridge(string baseAddress, string cacheFolder, string cacheKey, string bearerToken = null, string basicAuthUser = null, string basicAuthPwd = null, bool syncPendingRequestsImmediatly = true){
            this.ApiBaseAddress = baseAddress;
            this.CacheFolder = cacheFolder;
            this.CacheKey = cacheKey;
            this.BearerToken = bearerToken;
            this.BasicAuthUser = basicAuthUser;
            this.BasicAuthPwd = basicAuthPwd;

            this.LoadPersistedCache();

            this.LoadPersistedPendingUpdateRequests();
            this.LoadPersistedPendingCreateRequests();
            this.LoadPersistedFailedCreateRequests();
            this.LoadPersistedPendingFileUploadRequests();
            if(syncPendingRequestsImmediatly){ this.SyncPendingRequests(); }

            // The connectivity handler is added once per instance, here, after the queues exist,
            // so a connectivity event can never sync queues that are not loaded yet.
            InitConnectivityObserver();
        }

        /// <summary>
        /// Starts the update, create and upload passes in turn. Each pass starts its sends without
        /// awaiting them, so this returns before the requests finish and the three kinds run side
        /// by side.
        /// </summary>
        public void SyncPendingRequests(){
            this.SyncPendingUpdateRequests();
            this.SyncPendingCreateRequests();
            this.SyncPendingFileUploadRequests();
        }

        /// <summary>
        /// Read live from CrossConnectivity on each access, so two checks within one method can
        /// give different answers.
        /// </summary>
        public bool NetworkIsAvailable { get{ return CrossConnectivity.Current.IsConnected; } }

        /// <summary>
        /// Each call adds one more handler to the shared connectivity event. The constructor makes
        /// the single call.
        /// </summary>
        public void InitConnectivityObserver(){
            CrossConnectivity.Current.ConnectivityChanged += (sender, e) => {
                OnNetworkAvailabilityChanged();
            };
        }


        /// <summary>
        /// Runs on every connectivity change but only syncs when the device is now connected. Going
        /// offline does nothing here.
        /// </summary>
        public void OnNetworkAvailabilityChanged(){
            if(this.NetworkIsAvailable){ this.SyncPendingRequests(); }
        }

        // ----------------------------------------------
        // Caching
        // ----------------------------------------------

        protected void CacheSingleResource(IdentifiableResource resource){
            // Each cache mutation is followed by writing the whole cache to disk, so the file
            // tracks memory after every change.
            this.Cache.AddSingleResource(resource);
            // PersistOnFile only logs a failed write. The in-memory cache keeps the change even
            // when the file does not.
            this.PersistCache();
        }

        /// <summary>
        /// The full list for the type is handed to the cache in one call and then persisted, the
        /// same way single resources are.
        /// </summary>
        protected void CacheAllResourcesOfType<ResourceType>(List<ResourceType> resources) where ResourceType: Resource {
            this.Cache.SetAllResourcesOfType(resources);
            this.PersistCache();
        }

        /// <summary>
        /// Used by UpdateResourceOnRemote after each update. GetDataSourcePolicyForResource sends
        /// an invalidated resource to the network first.
        /// </summary>
        protected void InvalidateCacheForResource(IdentifiableResource resource){
            this.Cache.InvalidateCacheForResource(resource);
            this.PersistCache();
        }

        /// <summary>
        /// Public and keyed by a runtime Type, so callers without a generic type can use it. The
        /// next FetchAll for the type then goes network-first once the cache reports it
        /// invalidated.
        /// </summary>
        public void InvalidateCacheForAllResourcesOfType(Type resourceType){
            ConsoleWriteLine($"InvalidateCacheForAllResourcesOfType {resourceType}");
            this.Cache.InvalidateCacheForAllResourcesOfType(resourceType);
            this.PersistCache();
        }

        protected ResourceType GetCachedResource<ResourceType>(string id) where ResourceType: IdentifiableResource {
            return this.Cache.GetResource<ResourceType>(id);
        }

        protected List<ResourceType> GetCachedResources<ResourceType>() where ResourceType: Resource {
            return this.Cache.GetAllResourcesOfType<ResourceType>();
        }

        /// <summary>
        /// For example, CacheFolder "/data/" and CacheKey "u1" give "/data/Bridge_Cache_u1.bin".
        /// </summary>
        protected string GetCacheFileName(){
            return $"{this.CacheFolder.TrimEnd('/')}/Bridge_Cache_{this.CacheKey}.bin";
        }

        protected void PersistCache(){
            this.PersistOnFile(this.GetCacheFileName(), this.Cache);
        }

        /// <summary>
        /// A missing or unreadable file gives a new Cache. The next persist then overwrites that
        /// file with the new contents.
        /// </summary>
        protected void LoadPersistedCache(){
            this.ConsoleWriteLine("Loading cache from disk");
            this.Cache = this.LoadFromFile<Cache>(this.GetCacheFileName()) ?? new Cache();
        }

        // ----------------------------------------------
        // Cache : Decision policies
        // ----------------------------------------------

        protected bool IsFetchOneSupportedForResourceType(Type type){
            // Fetch-one counts as supported unless the type's FetchOne attribute sets Unsupported.
            // With no attribute, the null-conditional chain falls back to false and this returns
            // true.
            if(type.GetAttribute<FetchOneAttribute>()?.Unsupported ?? false){ return false; }
            return true;
        }

        /// <summary>
        /// The pattern matches only when the attribute exists and its DurationInSeconds holds an
        /// int. For example, 3600 gives one hour, and no attribute gives the 24-hour default.
        /// </summary>
        protected TimeSpan CacheDurationForResourceOfType(Type resourceType){
            if(resourceType.GetAttribute<CacheAttribute>()?.DurationInSeconds is int durationInSeconds){
                return TimeSpan.FromSeconds(durationInSeconds);
            }
            return this.CacheDefaultDuration;
        }

        /// <summary>
        /// Checks run in a fixed order. Offline reads the cache. An invalidated type goes to the
        /// network. A stale oldest entry goes to the network, a fresh one reads the cache, and an
        /// empty cache goes to the network.
        /// </summary>
        protected DataSourcePolicy GetDataSourcePolicyForAllResources<ResourceType>() where ResourceType: Resource {
            if(!this.NetworkIsAvailable){
                this.ConsoleWriteLine($"Offline, loading resources of type: {typeof(ResourceType)} from cache.");
                return DataSourcePolicy.CacheFirst();
            }
            // Invalidation is checked before age, so a recently cached but invalidated type still
            // goes to the network.
            if(this.Cache.CacheInvalidatedForResources<ResourceType>()){
                this.ConsoleWriteLine($"Cache for resources of type: {typeof(ResourceType)} is invalidated, loading from the network.");
                return DataSourcePolicy.NetworkFirst();
            }
            // The oldest entry decides, so one stale resource sends the whole list to the network.
            // A null date means nothing is cached for the type.
            if(this.Cache.OldestResourceUpdatedAt<ResourceType>() is DateTime cacheDate){
                this.ConsoleWriteLine($"Oldest resource of type: {typeof(ResourceType)} was cached on: {cacheDate}.");
                // Example with a 24-hour duration: an oldest entry cached at 10:00 stays fresh
                // until 10:00 the next day. At 11:00 that day the sum is earlier than now, so the
                // network is used.
                if(cacheDate + this.CacheDurationForResourceOfType(typeof(ResourceType)) < DateTime.Now){
                    this.ConsoleWriteLine($"Cache for resources of type: {typeof(ResourceType)} is too old, loading from the network.");
                    return DataSourcePolicy.NetworkFirst();
                }
                this.ConsoleWriteLine($"Cache for resources of type: {typeof(ResourceType)} is fresh enough, loading from cache.");
                return DataSourcePolicy.CacheFirst();
            }
            this.ConsoleWriteLine($"Cache for resources of type: {typeof(ResourceType)} is empty, loading from the network.");
            return DataSourcePolicy.NetworkFirst();
        }

        /// <summary>
        /// Follows the list policy but looks at one cached resource. Offline uses the cache, an
        /// invalidated or stale entry uses the network, a fresh entry uses the cache, and a missing
        /// entry uses the network.
        /// </summary>
        protected DataSourcePolicy GetDataSourcePolicyForResource<ResourceType>(string resourceId) where ResourceType: IdentifiableResource {
            if(!this.NetworkIsAvailable){
                this.ConsoleWriteLine($"Offline, loading resource of type: {typeof(ResourceType)} with id {resourceId} from cache.");
                return DataSourcePolicy.CacheFirst();
            }
            // The type pattern also filters out a null lookup result, which falls to the not-found
            // branch.
            if(this.Cache.GetResource<ResourceType>(resourceId) is ResourceType resource){
                if(resource.CacheInvalidated){
                    this.ConsoleWriteLine($"Cache for resource of type: {typeof(ResourceType)} with id {resourceId} is invalidated, loading from the network.");
                    return DataSourcePolicy.NetworkFirst();
                }
                // CacheDate is nullable. A null date plus a TimeSpan stays null, and comparing
                // null with now is false, so a resource without a date counts as fresh and is read
                // from the cache.
                DateTime? cacheDate = resource.CacheDate;
                this.ConsoleWriteLine($"Resource of type: {typeof(ResourceType)} with id {resourceId} was cached on: {cacheDate}.");
                if(cacheDate + this.CacheDurationForResourceOfType(typeof(ResourceType)) < DateTime.Now){
                    this.ConsoleWriteLine($"Cache for resource of type: {typeof(ResourceType)} with id {resourceId} is too old, loading from the network.");
                    return DataSourcePolicy.NetworkFirst();
                }
                this.ConsoleWriteLine($"Cache for resources of type: {typeof(ResourceType)} with id {resourceId} is fresh enough, loading from cache.");
                return DataSourcePolicy.CacheFirst();
            }else{
                this.ConsoleWriteLine($"Resource of type: {typeof(ResourceType)} with id {resourceId} not found in the cache, loading from the network.");
            }
            return DataSourcePolicy.NetworkFirst();
        }


        // ----------------------------------------------
        // FETCH ALL
        // ----------------------------------------------

        public async Task<MultipleResourceResult<ResourceType>> FetchAll<ResourceType>() where ResourceType: Resource {
            // The first source comes from the freshness policy. The other source is tried only
            // when the first one reports failure.
            var dataSourcePolicy = this.GetDataSourcePolicyForAllResources<ResourceType>();
            var result = await this.FetchAllFromDataSource<ResourceType>(dataSourcePolicy.FirstDataSource);
            if(!result.Success){
                // A cache fallback is always allowed. A network fallback also needs the device to
                // still be online. FetchAllFromCache always reports success, so in practice only a
                // failed network read falls back here.
                if(dataSourcePolicy.FallbackDataSource == DataSourceEnum.Cache || (dataSourcePolicy.FallbackDataSource == DataSourceEnum.Network && this.NetworkIsAvailable)){
                    result = await this.FetchAllFromDataSource<ResourceType>(dataSourcePolicy.FallbackDataSource);
                }
            }
            return result;
        }

        /// <summary>
        /// Cache reads are synchronous and wrapped in the async result. Network reads share one
        /// in-flight task per type.
        /// </summary>
        async protected Task<MultipleResourceResult<ResourceType>> FetchAllFromDataSource<ResourceType>(DataSourceEnum dataSource) where ResourceType: Resource {
            switch(dataSource){
            case DataSourceEnum.Cache:
                return this.FetchAllFromCache<ResourceType>();
            case DataSourceEnum.Network:
                string pendingTaskKey = typeof(ResourceType).FullName;
                if(!this.PendingFetchAllTasks.ContainsKey(pendingTaskKey)){
                    // The task is stored before anyone awaits it, so a second caller that arrives
                    // while the request is pending finds the key and joins it.
                    this.PendingFetchAllTasks[pendingTaskKey] = this.FetchAllFromRemote<ResourceType>();
                }else{
                    this.ConsoleWriteLine($"A FetchAll request is already in flight for resource of type {typeof(ResourceType).FullName}, waiting on that request.");
                }
                // Concurrent FetchAll calls for the same type share one remote task, keyed by the
                // type's full name. Every waiter awaits the same task, so they all get the same
                // result object, or the same exception. Each waiter then removes the key, and
                // removing a key that is already gone does nothing. Once the key is gone, the next
                // call starts a fresh request.
                try{
                    // The cast is correct because the key is the type's full name, and the task
                    // stored under it was created for that same ResourceType.
                    return await (this.PendingFetchAllTasks[pendingTaskKey] as Task<MultipleResourceResult<ResourceType>>);
                }finally{
                    this.PendingFetchAllTasks.Remove(pendingTaskKey);
                }
            }
            // Reached only for an enum value outside the two cases. The failed result lets
            // FetchAll try the fallback.
            return new MultipleResourceResult<ResourceType>{Success = false};
        }

        // ----------------------------------------------
        // FETCH ONE
        // ----------------------------------------------

        public async Task<SingleResourceResult<ResourceType>> FetchOne<ResourceType>(string id) where ResourceType: IdentifiableResource {
            // Types that forbid fetch-one are served from the full list, filtered on Id, with the
            // first match taken. That also swaps the per-id cache policy for the list policy.
            if(!this.IsFetchOneSupportedForResourceType(typeof(ResourceType))){
                return await this.FetchOneBy<ResourceType>(("Id", id));
            }
            // Unlike the list case, a cache read here can fail: FetchOneFromCache reports success
            // only when it finds the id.
            var dataSourcePolicy = this.GetDataSourcePolicyForResource<ResourceType>(id);
            var result = await this.FetchOneFromDataSource<ResourceType>(id, dataSourcePolicy.FirstDataSource);
            if(!result.Success){
                // Offline, the policy is cache-first and the network fallback is blocked, so a
                // missing id returns the failed cache result.
                if(dataSourcePolicy.FallbackDataSource == DataSourceEnum.Cache || (dataSourcePolicy.FallbackDataSource == DataSourceEnum.Network && this.NetworkIsAvailable)){
                    result = await this.FetchOneFromDataSource<ResourceType>(id, dataSourcePolicy.FallbackDataSource);
                }
            }
            return result;
        }

        /// <summary>
        /// Cache reads run synchronously. Network reads are awaited and may throw
        /// UnsupportedOperation for types marked unsupported.
        /// </summary>
        async protected Task<SingleResourceResult<ResourceType>> FetchOneFromDataSource<ResourceType>(string id, DataSourceEnum dataSource) where ResourceType: IdentifiableResource {
            switch(dataSource){
            case DataSourceEnum.Cache:
                return this.FetchOneFromCache<ResourceType>(id);
            case DataSourceEnum.Network:
                return await this.FetchOneFromRemote<ResourceType>(id);
            }
            return new SingleResourceResult<ResourceType>{Success = false};
        }

        /// <summary>
        /// Criteria are checked before any I/O, so a bad property name or type throws without a
        /// fetch. Filtering then runs in memory on the full list, from whichever source FetchAll
        /// picked.
        /// </summary>
        public async Task<MultipleResourceResult<ResourceType>> FetchAllBy<ResourceType>(params (string, object)[] criterias) where ResourceType: Resource {
            ThrowIfCriteriaIncompatibleWithResourceType(criterias, typeof(ResourceType));
            var result = await this.FetchAll<ResourceType>();
            // Each criterion is a property name and a value, for example ("Color", "red"). A null
            // list stays null through the null-conditional call.
            result.Resources = result.Resources?.FindAll((resource) => ResourceMatchesCriterias(resource, criterias));
            return result;
        }

        /// <summary>
        /// The criteria are checked before the list is fetched, so a bad criterion throws before
        /// any I/O.
        /// </summary>
        public async Task<SingleResourceResult<ResourceType>> FetchOneBy<ResourceType>(params (string, object)[] criterias) where ResourceType: Resource {
            ThrowIfCriteriaIncompatibleWithResourceType(criterias, typeof(ResourceType));
            var multipleResult = await this.FetchAllBy<ResourceType>(criterias);
            // Success mirrors the list fetch. A successful fetch with no match therefore gives
            // Success true with a default (null) Resource.
            return new SingleResourceResult<ResourceType>{
                Success = multipleResult.Success,
                Resource = (multipleResult.Resources?.Count ?? 0) > 0? multipleResult.Resources[0] : default(ResourceType),
                HttpResponse = multipleResult.HttpResponse
            };
        }

        /// <summary>
        /// Each criterion must name a public property of the resource type, and its value's runtime
        /// type must equal the property type exactly.
        /// </summary>
        protected void ThrowIfCriteriaIncompatibleWithResourceType((string, object)[] criterias, Type resourceType){
            foreach(var criteria in criterias){
                string criteriaKey = criteria.Item1;
                object criteriaValue = criteria.Item2;
                PropertyInfo resourceProperty = resourceType.GetProperty(criteriaKey);
                if(resourceProperty == null){
                    throw new InvalidCriteria(resourceType, $"Property `{criteriaKey}` does not match any of the resource's properties.");
                }
                Type resourcePropertyType = resourceProperty.PropertyType;
                // No conversion is attempted. A long 5 against an int property throws. A boxed 5
                // against an int? property also throws, since the boxed value reports Int32, not
                // Nullable<int>.
                Type criteriaValueType = criteriaValue.GetType();
                if(resourcePropertyType != criteriaValueType){
                    throw new InvalidCriteria(resourceType, $"Criteria property `{criteriaKey}` has type {criteriaValueType} which is not compatible with type {resourcePropertyType} of the resource property.");
                }
            }
        }

        protected bool ResourceMatchesCriterias(Resource resource, (string, object)[] criterias){
            // Every criterion must match, like a logical AND. An empty criteria array matches
            // every resource.
            foreach(var criteria in criterias){
                string criteriaKey = criteria.Item1;
                object criteriaValue = criteria.Item2;
                // The property is looked up on the runtime type. Public properties checked on
                // ResourceType are inherited by subclasses, so the lookup finds them.
                var resourcePropertyValue = resource.GetType().GetProperty(criteriaKey).GetValue(resource);
                // Equality uses the property value's Equals. A null property value matches no
                // criteria value, as those are never null.
                if(!Equals(resourcePropertyValue, criteriaValue)){
                    return false;
                }
            }
            return true;
        }

        // ----------------------------------------------
        // Create / Update
        // ----------------------------------------------

        public async Task<SendResult> Update<ResourceType>(ResourceType resource) where ResourceType : IdentifiableResource {
            // The request is queued and written to disk before any send starts, so it survives a
            // restart even if the first attempt never begins. A failed update stays queued for
            // later syncs.
            var updateRequest = this.AddUpdateRequestForResource(resource);
            this.SyncPendingUpdateRequests();
            // Offline, this completes at once with Success true and DeviceOffline true. The update
            // stays queued until a later online sync.
            return await updateRequest.TaskCompletionSourceForFirstAttempt.Task;
        }

        /// <summary>
        /// Throws if the resource already has a queued create. On failure the request moves to
        /// FailedCreateRequests, and the returned SendResult carries the HTTP result.
        /// </summary>
        public async Task<SendResult> Create<ResourceType>(ResourceType resource) where ResourceType : IdentifiableResource {
            var createRequest = this.AddCreateRequestForResource(resource);
            this.SyncPendingCreateRequests();
            return await createRequest.TaskCompletionSourceForFirstAttempt.Task;
        }

        /// <summary>
        /// The file is copied before the request is queued, so the caller may change or delete the
        /// source afterwards. A locked request is not sent while online, so its await waits for
        /// UnlockFileUploadRequest. Offline it completes with the offline result like any other.
        /// </summary>
        async public Task<SendResult> UploadFile(
            string route,
            string clientFilePath,
            string filePayloadKey = null,
            string fileContentType = null,
            List<(string, string)> formData = null,
            object customData = null,
            bool isLocked = false
        ){
            var fileUploadRequest = await this.AddFileUploadRequest(route, clientFilePath, filePayloadKey, fileContentType, formData, customData, isLocked);
            this.SyncPendingFileUploadRequests();

            return await fileUploadRequest.TaskCompletionSourceForFirstAttempt.Task;
        }

        protected bool ShouldMockResponses(){
            return false;
        }

        protected string GetMockedResponseForFetchAllForResourceType(Type resourceType){
            FieldInfo[] fields = resourceType.GetFields();
            foreach(var fi in fields){
                if(fi.HasAttribute<FetchAllMockResponseAttribute>() && fi.FieldType == typeof(string)){
                    return fi.GetValue(null) as string;
                }
            }
            return null;
        }

        protected string GetMockedResponseForFetchOneForResourceType(Type resourceType){
            FieldInfo[] fields = resourceType.GetFields();
            foreach(var fi in fields){
                if(fi.HasAttribute<FetchOneMockResponseAttribute>() && fi.FieldType == typeof(string)){
                    return fi.GetValue(null) as string;
                }
            }
            return null;
        }

        /// <summary>
        /// The default route is the lowercase type name plus "s", so a type Car gives "/cars". A
        /// FetchAll attribute route replaces that, and the delegate may replace either. A null from
        /// the delegate, or no delegate, keeps the route.
        /// </summary>
        async protected Task<string> RouteForFetchAllForResourceType(Type resourceType){
            string route = null;
            var fetchAllAttribute = resourceType.GetAttribute<FetchAllAttribute>();
            // The null-conditional chain stops at a missing attribute, and the ?? turns that into
            // false, so the default route is used.
            if(fetchAllAttribute?.Route.IsNotNullNorWhiteSpace() ?? false){
                route = fetchAllAttribute.Route;
            }else{
                route = $"/{resourceType.Name.ToLower()}s";
            }
            route = await (this.Delegate?.RouteForFetchAll(resourceType, route) ?? Task.FromResult<string>(null)) ?? route;
            return route;
        }

        /// <summary>
        /// An attribute route is a format string with the id as {0}. For example,
        /// "/garage/cars/{0}" with "42" gives "/garage/cars/42". Without one, Car gives the
        /// singular "/car/42". No delegate hook applies here.
        /// </summary>
        protected string RouteForFetchOneForResource(Type resourceType, string resourceId){
            if(resourceType.GetAttribute<FetchOneAttribute>() is FetchOneAttribute attribute){
                if(attribute.Route.IsNotNullNorWhiteSpace()){
                    return string.Format(attribute.Route, resourceId);
                }
            }
            return $"/{resourceType.Name.ToLower()}/{resourceId}";
        }

        /// <summary>
        /// The key may be a dotted path. For example, "data.items" is walked one segment at a time
        /// in FetchAllFromRemote. Without an attribute, Car gives "cars".
        /// </summary>
        protected string FetchAllListKeyForResourceType(Type resourceType){
            string listKey = resourceType.GetAttribute<FetchAllAttribute>()?.ListKey;
            if(listKey.IsNotNullNorWhiteSpace()){
                return listKey;
            }
            return resourceType.Name.ToLower() + "s";
        }

        /// <summary>
        /// A null key means the response body is the resource itself. Otherwise the attribute's
        /// ObjectKey is used, or the lowercase type name, such as "car".
        /// </summary>
        protected string FetchOneObjectKeyForResourceType(Type resourceType){
            if(resourceType.GetAttribute<FetchOneAttribute>()?.PayloadIsResource ?? false){
                return null;
            }
            string objectKey = resourceType.GetAttribute<FetchOneAttribute>()?.ObjectKey;
            if(objectKey.IsNotNullNorWhiteSpace()){
                return objectKey;
            }
            return resourceType.Name.ToLower() ?? "";
        }

        /// <summary>
        /// The result starts as a failure and records the HTTP response, so every early return
        /// still shows the caller the status and body.
        /// </summary>
        async protected Task<MultipleResourceResult<ResourceType>> FetchAllFromRemote<ResourceType>() where ResourceType: Resource {
            var result = new MultipleResourceResult<ResourceType>{Success = false};
            string stringBody = null;
            if(this.ShouldMockResponses()){
                stringBody = this.GetMockedResponseForFetchAllForResourceType(typeof(ResourceType));
                this.ConsoleWriteLine($"Using mock response for resource of type {typeof(ResourceType)}");
            }else{
                string route = await this.RouteForFetchAllForResourceType(typeof(ResourceType));
                var httpResponse = await this.MakeHttpRequest(route);
                result.HttpResponse = httpResponse;
                // Only 200 counts as success. Any other status ends here without touching the
                // cache.
                if(httpResponse.StatusCode != HttpStatusCode.OK){
                    return result;
                }
                stringBody = httpResponse.StringBody;
            }

            // An empty or whitespace body, or a body that is not valid JSON, gives a failed
            // result.
            if(stringBody.IsNullOrWhiteSpace()){ return result; }

            JToken json = null;
            try{
                json = JToken.Parse(stringBody);
            }catch(JsonReaderException){}
            if(json == null){ return result; }

            List<ResourceType> resources = null;
            // A top-level array is taken as the list itself, and the list key is ignored.
            if(json.Type == JTokenType.Array){
                resources = JTokenToObject<List<ResourceType>>(json);
            }else{
                // For example, with key "data.items" and body {"data":{"items":[...]}}, the walk
                // reads data, then items. A missing segment leaves null, and the null-conditional
                // index keeps it null for the rest of the walk.
                string[] fetchAllListKeys = this.FetchAllListKeyForResourceType(typeof(ResourceType)).Split('.');
                foreach(var fetchAllListKey in fetchAllListKeys){
                    json = json?[fetchAllListKey];
                }
                resources = json == null ? null : JTokenToObject<List<ResourceType>>(json);
            }
            // A missing list counts as an empty list, not as a failure. That empty list is then
            // handed to the cache as the type's full list.
            if(resources == null){ resources = new List<ResourceType>(); }

            if(this.CacheEnabled){
                this.CacheAllResourcesOfType(resources);
            }

            // Resources read from the server are flagged as synchronized. FetchAllFromCache clears
            // the flag only for entries replaced by pending updates or added from pending creates.
            for(int i=0; i<resources.Count; i++){
                resources[i].IsSynchronized = true;
            }

            result.Success = true;
            result.Resources = resources;
            return result;
        }

        async protected Task<SingleResourceResult<ResourceType>> FetchOneFromRemote<ResourceType>(string id) where ResourceType: IdentifiableResource {
            var result = await this.FetchOneFromRemote(typeof(ResourceType), id);
            // The as cast gives a null Resource if the parsed object is not ResourceType, while
            // Success is still copied from the untyped result.
            return new SingleResourceResult<ResourceType>{
                Success = result.Success,
                HttpResponse = result.HttpResponse,
                Resource = result.Resource as ResourceType
            };
        }

        async protected Task<SingleResourceResult<IdentifiableResource>> FetchOneFromRemote(Type resourceType, string id){
            // Throws rather than returning a failure. UpdateResourceOnRemote checks support first,
            // so it never reaches this throw.
            if(!this.IsFetchOneSupportedForResourceType(resourceType)){
                throw new UnsupportedOperation("FetchOne", resourceType, "The operation has been explictly marked as unsupported for the resource.");
            }
            var result = new SingleResourceResult<IdentifiableResource>{Success = false};
            string stringBody = null;
            if(this.ShouldMockResponses()){
                stringBody = this.GetMockedResponseForFetchOneForResourceType(resourceType);
                this.ConsoleWriteLine($"Using mock response for resource of type {resourceType}");
            }else{
                var httpResponse = await this.MakeHttpRequest(this.RouteForFetchOneForResource(resourceType, id));
                result.HttpResponse = httpResponse;
                if(httpResponse.StatusCode != HttpStatusCode.OK){
                    return result;
                }
                stringBody = httpResponse.StringBody;
            }

            // Follows the same early-failure steps as the list fetch: an empty body or invalid
            // JSON fails, and the HTTP response is kept.
            if(stringBody.IsNullOrWhiteSpace()){ return result; }

            JToken json = null;
            try{
                json = JToken.Parse(stringBody);
            }catch(JsonReaderException){}
            if(json == null){ return result; }

            string objectKey = this.FetchOneObjectKeyForResourceType(resourceType);
            // In an object body the key is walked like the list key: "car" reads json["car"], and
            // "data.car" reads json["data"]["car"]. A body without it is a failed fetch.
            if(objectKey.IsNotNullNorWhiteSpace() && json.Type == JTokenType.Object){
                var keys = objectKey.Split('.');
                foreach(var key in keys){
                    json = json?[key];
                }
                if(json == null){ return result; }
            }
            // An array body, whether at the top level or under the key, yields its first element
            // as the resource.
            if(json.Type == JTokenType.Array){
                json = json.First;
            }

            // The JSON is turned into the runtime type given by the caller, then cast to
            // IdentifiableResource so it can be cached and flagged.
            var resource = this.JTokenToObject(json, resourceType) as IdentifiableResource;

            if(this.CacheEnabled){
                this.CacheSingleResource(resource);
            }

            resource.IsSynchronized = true;

            result.Success = true;
            result.Resource = resource;
            return result;
        }

        // ----------------------------------------------
        // UPDATE FOR RESOURCE ON REMOTE
        // ----------------------------------------------

        protected string RouteForUpdateForResource(IdentifiableResource resource){
            // An Update attribute route is used as-is, with no id substitution, unlike fetch-one.
            // Without one, Car with Id 42 gives "/car/42".
            if(resource.GetType().GetAttribute<UpdateAttribute>() is UpdateAttribute attribute){
                if(attribute.Route.IsNotNullNorWhiteSpace()){
                    return attribute.Route;
                }
            }
            return $"/{resource.GetType().Name.ToLower()}/{resource.Id}";
        }

        /// <summary>
        /// Only the exact string "POST" switches the method. "post", "PATCH" or no attribute all
        /// give PUT.
        /// </summary>
        protected HttpRequestMethod MethodForUpdateForResource(IdentifiableResource resource){
            var attribute = resource.GetType().GetAttribute<UpdateAttribute>();
            if(attribute?.Method == "POST"){
                return HttpRequestMethod.POST;
            }
            return HttpRequestMethod.PUT;
        }

        /// <summary>
        /// True only when the type's Update attribute sets UseFormData. That switches the body from
        /// JSON to URL-encoded form fields.
        /// </summary>
        protected bool ShouldUseFormDataForUpdateForResourceType(Type type){
            return type.GetAttribute<UpdateAttribute>()?.UseFormData ?? false;
        }

        /// <summary>
        /// Sends the update, then invalidates the cached copy and fetches it again. The call
        /// succeeds only when the update returns 200 and the fetch succeeds, so the cache ends up
        /// holding the server's version.
        /// </summary>
        async protected Task<Result> UpdateResourceOnRemote(IdentifiableResource resource) {
            Dictionary<string, string> formData = null;
            JToken jsonBody = null;
            if(this.ShouldUseFormDataForUpdateForResourceType(resource.GetType())){
                formData = new Dictionary<string, string>();
                // Form data comes only from public fields with a JsonProperty attribute, keyed by
                // its PropertyName. A field whose own Update attribute sets Ignore is left out.
                foreach(var fi in resource.GetType().GetFields()){
                    var jsonPropertyAttribute = Attribute.GetCustomAttribute(fi, typeof(JsonPropertyAttribute)) as JsonPropertyAttribute;
                    var resourceUpdateAttribute = Attribute.GetCustomAttribute(fi, typeof(UpdateAttribute)) as UpdateAttribute;
                    if(jsonPropertyAttribute != null){
                        if(resourceUpdateAttribute == null || !resourceUpdateAttribute.Ignore){
                            string key = jsonPropertyAttribute.PropertyName;
                            // The as cast makes any non-string field value null. For example, an
                            // int field gives a key with a null value.
                            string value = fi.GetValue(resource) as string;
                            formData[key] = value;
                        }
                    }
                }
            }else{
                // Look for payload properties on the resource object
                object payload = null;
                // If several properties carry the UpdatePayload attribute, the last one found
                // wins. With none, or with a null value, the whole resource is sent.
                foreach(var fi in resource.GetType().GetProperties()){
                    if(Attribute.GetCustomAttribute(fi, typeof(UpdatePayloadAttribute)) is UpdatePayloadAttribute payloadAttribute){
                        payload = fi.GetValue(resource);
                    }
                }
                // JObject.FromObject needs the payload to serialize to a JSON object.
                jsonBody = JObject.FromObject(payload ?? resource);

            }
            // The cache is invalidated whatever the status, so even a failed update makes the next
            // read of this resource go to the network.
            var updateHttpResponse = await this.MakeHttpRequest(this.RouteForUpdateForResource(resource), this.MethodForUpdateForResource(resource), jsonBody, formData);
            this.InvalidateCacheForResource(resource);
            // A type marked FetchOne Unsupported has no fetch-one call, so its update is not
            // fetched again.
            var remoteResourceResult = this.IsFetchOneSupportedForResourceType(resource.GetType()) ? await this.FetchOneFromRemote(resource.GetType(), resource.Id) : new SingleResourceResult<IdentifiableResource>{Success = true};
            // Only 200 passes. A 201 or 204 from the update counts as a failure, as does a failed
            // fetch afterwards.
            return new Result{ Success = updateHttpResponse.StatusCode == HttpStatusCode.OK && remoteResourceResult.Success, HttpResponse = updateHttpResponse};
        }

        // ----------------------------------------------
        // CREATE FOR RESOURCE ON REMOTE
        // ----------------------------------------------

        protected string RouteForCreateForResource(IdentifiableResource resource){
            // A Create attribute route is used as-is. Without one, Car gives "/car", with no id,
            // since the server has not stored the resource yet.
            if(resource.GetType().GetAttribute<CreateAttribute>() is CreateAttribute attribute){
                if(attribute.Route.IsNotNullNorWhiteSpace()){
                    return attribute.Route;
                }
            }
            return $"/{resource.GetType().Name.ToLower()}";
        }

        /// <summary>
        /// Creates always use POST. The Create attribute only controls the route, form-data use and
        /// ignored fields.
        /// </summary>
        protected HttpRequestMethod MethodForCreateForResource(){
            return HttpRequestMethod.POST;
        }

        protected bool ShouldUseFormDataForCreateForResourceType(Type type){
            return type.GetAttribute<CreateAttribute>()?.UseFormData ?? false;
        }

        /// <summary>
        /// Create success requires exactly 200, unlike Post, whose default expected status is 201.
        /// </summary>
        protected HttpStatusCode ExpectedStatusCodeForCreateForResourceType(){
            return HttpStatusCode.OK;
        }

        /// <summary>
        /// Builds the body the same way as UpdateResourceOnRemote, but with the Create and
        /// CreatePayload attributes. Unlike updates, it neither touches the cache nor fetches the
        /// resource afterwards.
        /// </summary>
        async protected Task<Result> CreateResourceOnRemote(IdentifiableResource resource) {
            Dictionary<string, string> formData = null;
            JToken jsonBody = null;
            if(this.ShouldUseFormDataForCreateForResourceType(resource.GetType())){
                formData = new Dictionary<string, string>();
                foreach(var fi in resource.GetType().GetFields()){
                    var jsonPropertyAttribute = Attribute.GetCustomAttribute(fi, typeof(JsonPropertyAttribute)) as JsonPropertyAttribute;
                    var resourceCreateAttribute = Attribute.GetCustomAttribute(fi, typeof(CreateAttribute)) as CreateAttribute;
                    if(jsonPropertyAttribute != null){
                        if(resourceCreateAttribute == null || !resourceCreateAttribute.Ignore){
                            string key = jsonPropertyAttribute.PropertyName;
                            string value = fi.GetValue(resource) as string;
                            formData[key] = value;
                        }
                    }
                }
            }else{
                // Look for payload properties on the resource object
                object payload = null;
                foreach(var fi in resource.GetType().GetProperties()){
                    if(Attribute.GetCustomAttribute(fi, typeof(CreatePayloadAttribute)) is CreatePayloadAttribute payloadAttribute){
                        payload = fi.GetValue(resource);
                    }
                }
                jsonBody = JObject.FromObject(payload ?? resource);
            }
            // With JSON, formData is null, and with form data, jsonBody is null, so exactly one
            // body kind is sent.
            var httpResponse = await this.MakeHttpRequest(this.RouteForCreateForResource(resource), this.MethodForCreateForResource(), jsonBody, formData);
            return new Result{ Success = httpResponse.StatusCode == this.ExpectedStatusCodeForCreateForResourceType(), HttpResponse = httpResponse};
        }

        // ----------------------------------------------
        // LOAD RESOURCE FROM CACHE
        // ----------------------------------------------

        protected MultipleResourceResult<ResourceType> FetchAllFromCache<ResourceType>() where ResourceType: Resource {
            // Puts local changes over the cached list. For example, cache [A, B] with a pending
            // update B2 and a pending create C gives [A, B2, C], with B2 and C marked
            // unsynchronized. The result always reports success.
            List<ResourceType> resources = this.GetCachedResources<ResourceType>();
            for(int i=0; i<resources.Count; i++){
                resources[i].IsSynchronized = true;
                if(resources[i] is IdentifiableResource resource){
                    // Only IdentifiableResource entries can have a pending update. FindIndex takes
                    // the first queued update that IsAbout matches.
                    var updateRequestIndex = this.PendingUpdateRequests.FindIndex((request) => request.IsAbout(resource));
                    if(updateRequestIndex != -1){
                        resources[i] = this.PendingUpdateRequests[updateRequestIndex].Resource as ResourceType;
                        resources[i].IsSynchronized = false;
                    }
                }
            }

            // Pending creates are picked by exact type equality, so a create for a subclass is not
            // listed under its base type.
            foreach(var createRequest in this.PendingCreateRequests.FindAll((request) => request.ResourceType == typeof(ResourceType))){
                var resource = createRequest.Resource;
                resource.IsSynchronized = false;
                resources.Add(resource as ResourceType);
            }

            return new MultipleResourceResult<ResourceType>{Success = true, Resources = resources, FromCache = true};
        }

        /// <summary>
        /// A cached resource may be replaced by its pending update. An uncached one may come from a
        /// pending create. Success is true only when either gives a resource.
        /// </summary>
        protected SingleResourceResult<ResourceType> FetchOneFromCache<ResourceType>(string id) where ResourceType: IdentifiableResource {
            var resource = this.GetCachedResource<ResourceType>(id);
            if(resource != null){
                resource.IsSynchronized = true;
                // Matching here uses exact type and Id equality directly, where FetchAllFromCache
                // uses IsAbout.
                var updateRequest = this.PendingUpdateRequests.Find((request) => request.ResourceType == typeof(ResourceType) && request.Resource.Id == id);
                if(updateRequest != null){
                    resource = updateRequest.Resource as ResourceType;
                    resource.IsSynchronized = false;
                }
            }else{
                // Failed creates are not searched, so a resource whose create failed reads as not
                // found.
                var createRequest = this.PendingCreateRequests.Find((request) => request.ResourceType == typeof(ResourceType) && request.Resource.Id == id);
                if(createRequest != null){
                    resource = createRequest.Resource as ResourceType;
                    resource.IsSynchronized = false;
                }
            }
            // Success depends only on whether a resource was found. A cache miss therefore lets
            // FetchOne fall back to the network when online.
            return new SingleResourceResult<ResourceType>{Success = resource != null, Resource = resource, FromCache = true};
        }

        // ----------------------------------------------
        // UPDATE RESOURCE ON REMOTE
        // ----------------------------------------------

        protected CreateOrUpdateRequest AddUpdateRequestForResource(IdentifiableResource resource){
            // The console line uses the resource's ToString, truncated to 1024 characters by
            // ConsoleWriteLine like every other log line.
            this.ConsoleWriteLine($"Saving update for resource of type: {resource.GetType()} and id: {resource.Id} - {resource}");

            if(this.PendingUpdateRequests == null){ this.PendingUpdateRequests = new List<CreateOrUpdateRequest>(); }

            // An update to a resource whose create is still queued, and not yet being sent, is
            // folded into that create request, so only one POST goes out with the newest data.
            // The caller then awaits the create's first-attempt task, not a new update task.
            var createRequest = this.PendingCreateRequests.Find((request) => request.IsAbout(resource) && !request.IsProcessing);
            if(createRequest != null){
                createRequest.Resource = resource;
                this.PersistPendingCreateRequests();
                this.ConsoleWriteLine($"Updated resource in pending create request: {createRequest}");
                return createRequest;
            }

            // The older queued update is dropped, so only the newest data is sent.
            var existingRequest = this.PendingUpdateRequests.Find((request) => request.IsAbout(resource));
            if(existingRequest != null){
                this.PendingUpdateRequests.Remove(existingRequest);
                this.ConsoleWriteLine($"Removed previous update request for same resource: {existingRequest}");
                // A replaced update that is already being sent moves to the obsolete pool.
                // SyncPendingUpdateRequests then holds the new one until the old one finishes, so
                // the two writes reach the server in order.
                if(existingRequest.IsProcessing){
                    this.ObsoleteUpdateRequests.Add(existingRequest);
                    this.ConsoleWriteLine($"Added update request to the obsolete pool: {existingRequest}");
                }
            }
            // Each request gets its own completion source, which the caller awaits and which is
            // set once, on the first attempt.
            var updateRequest = new CreateOrUpdateRequest{
                ResourceType = resource.GetType(),
                Resource = resource,
                TaskCompletionSourceForFirstAttempt = new TaskCompletionSource<SendResult>()
            };
            this.PendingUpdateRequests.Add(updateRequest);
            this.PersistPendingUpdateRequests();
            return updateRequest;
        }

        /// <summary>
        /// Online, this starts every idle update not held behind an obsolete one. Offline, each
        /// first attempt that is still open completes with Success true and DeviceOffline true, and
        /// the requests stay queued.
        /// </summary>
        protected void SyncPendingUpdateRequests(){
            this.ConsoleWriteLine("Starting syncing pending updates");
            if(this.PendingUpdateRequests == null){ this.PendingUpdateRequests = new List<CreateOrUpdateRequest>(); }
            // SyncUpdateRequest is started without await, so several updates can be in flight
            // together.
            if(this.NetworkIsAvailable){
                foreach(var updateRequest in this.PendingUpdateRequests){
                    if(updateRequest.IsProcessing){ continue; }
                    var obsoleteUpdateRequest = this.ObsoleteUpdateRequests.Find((request) => request.IsAbout(updateRequest.Resource));
                    if(obsoleteUpdateRequest != null){
                        this.ConsoleWriteLine($"Keeping update request idle until previous update completes for resource of type: {obsoleteUpdateRequest.Resource.GetType()} and id: {obsoleteUpdateRequest.Resource.Id} - {obsoleteUpdateRequest}");
                        continue;
                    }
                    this.SyncUpdateRequest(updateRequest);
                }
            }else{
                // The offline result reports success because the update is kept and sent later.
                // DeviceOffline tells callers it has not reached the server.
                this.ConsoleWriteLine("Offline, marking all requests first attempt done");
                foreach(var updateRequest in this.PendingUpdateRequests){
                    if(!updateRequest.FirstAttemptIsCompleted){
                        updateRequest.FirstAttemptIsCompleted = true;
                        var sendResult = new SendResult{Success = true, DeviceOffline = true};
                        updateRequest.TaskCompletionSourceForFirstAttempt?.SetResult(sendResult);
                    }
                }
            }
            this.ConsoleWriteLine("Done syncing pending updates");
        }

        /// <summary>
        /// Marks the request busy, sends it, removes it from the queue only on success, releases
        /// any newer update waiting on it, completes the caller's task on the first attempt, and
        /// scans the queue again.
        /// </summary>
        async protected Task SyncUpdateRequest(CreateOrUpdateRequest updateRequest) {
            // Set before the send, so scans that run while the request is in flight skip it.
            updateRequest.IsProcessing = true;
            var result = await this.UpdateResourceOnRemote(updateRequest.Resource);
            if(result.Success){
                this.PendingUpdateRequests.Remove(updateRequest);
                this.PersistPendingUpdateRequests();
            }
            // This clears the obsolete entry whether or not the update succeeded, which releases
            // any newer update waiting on it. A failed update stays in PendingUpdateRequests and
            // is retried on the next sync, not on the scan that ends this one.
            this.ObsoleteUpdateRequests.Remove(updateRequest);
            updateRequest.IsProcessing = !result.Success;
            if(!updateRequest.FirstAttemptIsCompleted){
                updateRequest.FirstAttemptIsCompleted = true;
                var sendResult = new SendResult{Success = result.Success, ActualResult = result};
                updateRequest.TaskCompletionSourceForFirstAttempt?.SetResult(sendResult);
            }
            // The queue is scanned again after every completion. That starts updates that were
            // held back behind this one.
            this.SyncPendingUpdateRequests();
            // Reset after the rescan. A failed request is idle again, and the next sync retries
            // it.
            updateRequest.IsProcessing = false;
        }

        /// <summary>
        /// Same naming scheme as the cache file. For example, key "u1" gives
        /// "Bridge_PendingUpdateRequests_u1.bin" under CacheFolder.
        /// </summary>
        protected string GetPendingUpdateRequestsFileName(){
            return $"{this.CacheFolder.TrimEnd('/')}/Bridge_PendingUpdateRequests_{this.CacheKey}.bin";
        }

        protected void PersistPendingUpdateRequests(){
            this.PersistOnFile(this.GetPendingUpdateRequestsFileName(), this.PendingUpdateRequests);
        }

        protected void LoadPersistedPendingUpdateRequests(){
            this.ConsoleWriteLine("Loading pending resource updates from disk");
            this.PendingUpdateRequests = this.LoadFromFile<List<CreateOrUpdateRequest>>(GetPendingUpdateRequestsFileName()) ?? new List<CreateOrUpdateRequest>();
        }

        // ----------------------------------------------
        // CREATE RESOURCES ON REMOTE
        // ----------------------------------------------

        protected CreateOrUpdateRequest AddCreateRequestForResource(IdentifiableResource resource){
            // Creates are never merged. A second create for the same resource throws instead, and
            // later updates are folded into the queued create.
            this.ConsoleWriteLine($"Saving create request for resource of type: {resource.GetType()} and id: {resource.Id} - {resource}");

            this.PendingCreateRequests = this.PendingCreateRequests ?? new List<CreateOrUpdateRequest>();

            // Only pending creates are checked, even one being sent, so a resource in
            // FailedCreateRequests can be queued again.
            var existingRequest = this.PendingCreateRequests.Find((request) => request.IsAbout(resource));
            if(existingRequest != null){
                throw new Exception($"Resource already exists in the create queue: {resource.GetType()} and id: {resource.Id} - {resource}");
            }

            var createRequest = new CreateOrUpdateRequest{
                ResourceType = resource.GetType(),
                Resource = resource,
                TaskCompletionSourceForFirstAttempt = new TaskCompletionSource<SendResult>()
            };
            this.PendingCreateRequests.Add(createRequest);
            this.PersistPendingCreateRequests();
            return createRequest;
        }

        /// <summary>
        /// Returns a copy of the list, so callers cannot change the queue itself. The request
        /// objects inside are shared.
        /// </summary>
        public List<CreateOrUpdateRequest> GetFailedCreateRequests(){
            return new List<CreateOrUpdateRequest>(this.FailedCreateRequests);
        }

        public void DiscardFailedCreateRequestForResource(IdentifiableResource resource){
            this.ConsoleWriteLine($"Removing create request for resource of type: {resource.GetType()} and id: {resource.Id} - {resource}");

            // Find gives null when nothing matches, and Remove(null) changes nothing, but the file
            // is still rewritten.
            this.FailedCreateRequests.Remove(this.FailedCreateRequests.Find((r) => r.IsAbout(resource)));
            this.PersistFailedCreateRequests();
        }

        /// <summary>
        /// Works like the update pass without the obsolete check. Online, it starts every idle
        /// create. Offline, it completes open first attempts with an offline success.
        /// </summary>
        protected void SyncPendingCreateRequests(){
            this.ConsoleWriteLine("Starting syncing pending creates");
            this.PendingCreateRequests = this.PendingCreateRequests ?? new List<CreateOrUpdateRequest>();

            if(this.NetworkIsAvailable){
                foreach(var createRequest in this.PendingCreateRequests){
                    if(createRequest.IsProcessing){ continue; }
                    this.SyncCreateRequest(createRequest);
                }
            }else{
                this.ConsoleWriteLine("Offline, marking all requests first attempt done");
                foreach(var createRequest in this.PendingCreateRequests){
                    if(!createRequest.FirstAttemptIsCompleted){
                        createRequest.FirstAttemptIsCompleted = true;
                        var sendResult = new SendResult{Success = true, DeviceOffline = true};
                        createRequest.TaskCompletionSourceForFirstAttempt?.SetResult(sendResult);
                    }
                }
            }
            this.ConsoleWriteLine("Done syncing pending creates");
        }

        /// <summary>
        /// Each create gets exactly one attempt. Success or failure, it leaves the pending queue,
        /// and on failure it goes to FailedCreateRequests.
        /// </summary>
        async protected Task SyncCreateRequest(CreateOrUpdateRequest createRequest) {
            createRequest.IsProcessing = true;
            var result = await this.CreateResourceOnRemote(createRequest.Resource);
            // The failed list is written before the pending list, so a stop between the two writes
            // leaves the request in both files rather than in neither.
            if(!result.Success){
                this.FailedCreateRequests.Add(createRequest);
                this.PersistFailedCreateRequests();
            }
            this.PendingCreateRequests.Remove(createRequest);
            this.PersistPendingCreateRequests();
            createRequest.IsProcessing = false;
            // The delegate hears the outcome after both queues are updated, so it sees the request
            // already gone from the pending list.
            if(result.Success){
                this.Delegate?.CreationDidSucceedForResource(createRequest.Resource, result);
            }else{
                this.Delegate?.CreationDidFailForResource(createRequest.Resource, result);
            }
            // For example, a 500 response makes the awaiting Create return Success false, with the
            // HTTP result in ActualResult.
            if(!createRequest.FirstAttemptIsCompleted){
                createRequest.FirstAttemptIsCompleted = true;
                var sendResult = new SendResult{Success = result.Success, ActualResult = result};
                createRequest.TaskCompletionSourceForFirstAttempt?.SetResult(sendResult);
            }
            this.SyncPendingCreateRequests();
        }

        /// <summary>
        /// Pending and failed creates use separate files, so each list is loaded on its own at
        /// construction.
        /// </summary>
        protected string GetPendingCreateRequestsFileName(){
            return $"{this.CacheFolder.TrimEnd('/')}/Bridge_PendingCreateRequests_{this.CacheKey}.bin";
        }

        protected string GetFailedCreateRequestsFileName(){
            return $"{this.CacheFolder.TrimEnd('/')}/Bridge_FailedCreateRequests_{this.CacheKey}.bin";
        }

        protected void PersistPendingCreateRequests(){
            this.PersistOnFile(this.GetPendingCreateRequestsFileName(), this.PendingCreateRequests);
        }

        protected void PersistFailedCreateRequests(){
            this.PersistOnFile(this.GetFailedCreateRequestsFileName(), this.FailedCreateRequests);
        }

        protected void LoadPersistedPendingCreateRequests(){
            this.ConsoleWriteLine("Loading pending resource creates from disk");
            this.PendingCreateRequests = this.LoadFromFile<List<CreateOrUpdateRequest>>(GetPendingCreateRequestsFileName()) ?? new List<CreateOrUpdateRequest>();
        }

        protected void LoadPersistedFailedCreateRequests(){
            this.ConsoleWriteLine("Loading failed resource creates from disk");
            this.FailedCreateRequests = this.LoadFromFile<List<CreateOrUpdateRequest>>(GetFailedCreateRequestsFileName()) ?? new List<CreateOrUpdateRequest>();
        }

        // ----------------------------------------------
        // FILE UPLOAD REQUESTS
        // ----------------------------------------------

        public List<FileUploadRequest> GetPendingFileUploadRequests(){
            // Returns a copy, or an empty list when the queue is null, so callers never get null.
            return new List<FileUploadRequest>(this.PendingFileUploadRequests ?? new List<FileUploadRequest>());
        }

        /// <summary>
        /// Removes the request, persists the queue and deletes the private copy of the file. The
        /// caller's original file is left alone.
        /// </summary>
        public void CancelFileUploadRequest(FileUploadRequest requestToCancel){
            this.PendingFileUploadRequests.Remove(requestToCancel);
            this.PersistPendingFileUploadRequests();
            // File.Delete does nothing when the copy is already gone.
            System.IO.File.Delete(requestToCancel.BridgeFilePath);
        }

        async protected Task<FileUploadRequest> AddFileUploadRequest(
            string route,
            string clientFilePath,
            string filePayloadKey = null,
            string fileContentType = null,
            List<(string, string)> formData = null,
            object customData = null,
            bool isLocked = false
        ){
            // The file is copied before the request object exists. If the copy throws, for example
            // because the source is missing, nothing is queued.
            this.ConsoleWriteLine("Saving upload file request for file: " + clientFilePath + " to route: " + route);

            this.PendingFileUploadRequests = this.PendingFileUploadRequests ?? new List<FileUploadRequest>();

            // The request stores both paths. Sends read the private copy, and only its name comes
            // from the client path.
            string pendingUploadFilePath = await this.CopyFileToPendingUploadFolder(clientFilePath);

            var fileUploadRequest = new FileUploadRequest {
                Route = route,
                ClientFilePath = clientFilePath,
                FilePayloadKey = filePayloadKey,
                FileContentType = fileContentType,
                BridgeFilePath = pendingUploadFilePath,
                FormData = formData,
                CustomData = customData,
                TaskCompletionSourceForFirstAttempt = new TaskCompletionSource<SendResult>(),
                IsLocked = isLocked
            };
            this.PendingFileUploadRequests.Add(fileUploadRequest);
            this.PersistPendingFileUploadRequests();
            return fileUploadRequest;
        }

        /// <summary>
        /// Copies the source into CacheFolder/files_to_upload under a new GUID name, so copies
        /// never collide. Returns the new path.
        /// </summary>
        async protected Task<string> CopyFileToPendingUploadFolder(string sourceFilePath){
            var cacheSubFolder = "files_to_upload";
            // The GUID name has no extension, so the upload's file name is taken from the client
            // path instead.
            var destinationFileName = Guid.NewGuid().ToString();
            var destinationSubFolder = $"{this.CacheFolder.TrimEnd('/')}/{cacheSubFolder}";
            var pendingFilePath = $"{destinationSubFolder}/{destinationFileName}";
            // CreateDirectory does nothing if the folder exists. FileMode.Create then truncates
            // any existing file with the same name.
            System.IO.Directory.CreateDirectory(destinationSubFolder);
            using (FileStream pendingFileStream = System.IO.File.Open(pendingFilePath, System.IO.FileMode.Create)){
                using (FileStream sourceFileStream = System.IO.File.OpenRead(sourceFilePath)){
                    await sourceFileStream.CopyToAsync(pendingFileStream);
                }
            }
            return pendingFilePath;
        }

        /// <summary>
        /// The cleared flag is saved first, so it survives a restart, and then the uploads are
        /// synced so this request can go out right away.
        /// </summary>
        public void UnlockFileUploadRequest(FileUploadRequest fileUploadRequest){
            fileUploadRequest.IsLocked = false;
            this.PersistPendingFileUploadRequests();
            this.SyncPendingFileUploadRequests();
        }

        /// <summary>
        /// Online, it skips requests that are busy or locked. Offline, it completes every open
        /// first attempt, locked ones included, with an offline success.
        /// </summary>
        protected void SyncPendingFileUploadRequests(){
            this.ConsoleWriteLine("Starting syncing pending file upload requests");
            this.PendingFileUploadRequests = this.PendingFileUploadRequests ?? new List<FileUploadRequest>();

            if(this.NetworkIsAvailable){
                foreach(var fileUploadRequest in this.PendingFileUploadRequests){
                    // Locked requests stay queued and persisted but are never started until
                    // UnlockFileUploadRequest clears the flag.
                    if(fileUploadRequest.IsProcessing || fileUploadRequest.IsLocked){ continue; }
                    this.SyncFileUploadRequest(fileUploadRequest);
                }
            }else{
                // Offline results report success with DeviceOffline set. The uploads stay queued,
                // and their files stay in place for a later sync.
                this.ConsoleWriteLine("Offline, marking all requests first attempt done");
                foreach(var fileUploadRequest in this.PendingFileUploadRequests){
                    if(!fileUploadRequest.FirstAttemptIsCompleted){
                        fileUploadRequest.FirstAttemptIsCompleted = true;
                        var sendResult = new SendResult{Success = true, DeviceOffline = true};
                        fileUploadRequest.TaskCompletionSourceForFirstAttempt?.SetResult(sendResult);
                    }
                }
            }

            this.ConsoleWriteLine("Done syncing pending file upload requests");
        }

        /// <summary>
        /// The delegate can veto both the start and the final acceptance. Either veto leaves the
        /// request queued. Only an accepted success removes it and deletes the private copy.
        /// </summary>
        async protected Task SyncFileUploadRequest(FileUploadRequest fileUploadRequest) {
            fileUploadRequest.IsProcessing = true;

            var success = false;
            Result sendFileResult = null;
            // No delegate gives null, and null is not false, so the upload proceeds. Only an
            // explicit false skips sending and counts as a failure.
            var fileUploadRequestAboutToStartResult = await (this.Delegate?.FileUploadRequestAboutToStart(fileUploadRequest) ?? Task.FromResult<bool?>(null));
            if(fileUploadRequestAboutToStartResult != false){
                // The text after the last '/' is the name. For example, "/a/b/photo.jpg" gives
                // "photo.jpg". A path with no '/' is used whole, since -1 + 1 is 0.
                string fileName = fileUploadRequest.ClientFilePath.Substring(fileUploadRequest.ClientFilePath.LastIndexOf("/") + 1);
                // Passing the stored payload key, even null, replaces SendFile's "file" default.
                // The bytes come from the private copy.
                sendFileResult = await this.SendFile(fileUploadRequest.Route, fileUploadRequest.BridgeFilePath, fileName, fileUploadRequest.FileContentType, fileUploadRequest.FilePayloadKey, fileUploadRequest.FormData);
                if(sendFileResult.Success){
                    // Even after the server accepted the file, a false from the delegate keeps the
                    // request queued, and it is sent again on a later sync.
                    var fileUploadRequestDidSucceedResult = await (this.Delegate?.FileUploadRequestDidSucceed(fileUploadRequest, sendFileResult) ?? Task.FromResult<bool?>(null));
                    if(fileUploadRequestDidSucceedResult != false){
                        success = sendFileResult.Success;
                        this.PendingFileUploadRequests.Remove(fileUploadRequest);
                        this.PersistPendingFileUploadRequests();
                        System.IO.File.Delete(fileUploadRequest.BridgeFilePath);
                    }
                }
            }

            // A failed request sits out the scan that ends this one, and is sent again on the
            // next sync.
            fileUploadRequest.IsProcessing = !success;

            if(success){
                this.Delegate?.FileUploadDidSucceed(fileUploadRequest);
            }else{
                this.Delegate?.FileUploadDidFail(fileUploadRequest);
            }

            if(!fileUploadRequest.FirstAttemptIsCompleted){
                fileUploadRequest.FirstAttemptIsCompleted = true;
                // ActualResult is null when the delegate vetoed the start, because nothing was
                // sent.
                var sendResult = new SendResult{Success = success, ActualResult = sendFileResult};
                fileUploadRequest.TaskCompletionSourceForFirstAttempt?.SetResult(sendResult);
            }
            // The pending uploads are scanned again so that new requests get their try while
            // online.
            this.SyncPendingFileUploadRequests();
            fileUploadRequest.IsProcessing = false;
        }

        protected string GetPendingFileUploadRequestsFileName(){
            return $"{this.CacheFolder.TrimEnd('/')}/Bridge_PendingFileUploadRequests_{this.CacheKey}.bin";
        }

        protected void PersistPendingFileUploadRequests(){
            this.PersistOnFile(this.GetPendingFileUploadRequestsFileName(), this.PendingFileUploadRequests);
        }

        protected void LoadPersistedPendingFileUploadRequests(){
            this.ConsoleWriteLine("Loading pending file upload requests from disk");
            this.PendingFileUploadRequests = this.LoadFromFile<List<FileUploadRequest>>(GetPendingFileUploadRequestsFileName()) ?? new List<FileUploadRequest>();
        }

        // ----------------------------------------------
        // Send file
        // ----------------------------------------------

        async public Task<Result> SendFile(
            string path,
            string filePath,
            string fileName = null,
            string fileContentType = null,
            string filePayloadKey = "file",
            List<(string, string)> formData = null,
            HttpStatusCode expectedStatusCode = HttpStatusCode.OK
        ){

            // Each entry is a content part, its form field name and an optional file name. Plain
            // fields have no file name.
            var multipartData = new List<(HttpContent, string, string)>();

            // The whole file is read into memory. Without a content type, the part carries no
            // Content-Type header.
            var fileContent = new ByteArrayContent(System.IO.File.ReadAllBytes(filePath));
            if(fileContentType != null){
                fileContent.Headers.ContentType = new MediaTypeHeaderValue(fileContentType);
            }

            // Only used when the caller passed no name, and taken from the text after the last
            // '/'.
            fileName = fileName ?? filePath.Substring(filePath.LastIndexOf("/") + 1);

            if(formData != null){
                foreach(var parameter in formData){
                    var fieldKey = parameter.Item1;
                    var fieldValue = parameter.Item2;
                    multipartData.Add((new StringContent(fieldValue), fieldKey, null));
                }
            }

            // Form fields are added first and the file part last, so the file comes after the
            // fields in the body.
            multipartData.Add((fileContent, filePayloadKey, fileName));

            return await this.Post(path, null, multipartData, expectedStatusCode);
        }

        // ----------------------------------------------
        // Generic requests
        // ----------------------------------------------

        async public Task<Result> Post(string path, object payload = null, List<(HttpContent, string, string)> multipartData = null, HttpStatusCode expectedStatusCode = HttpStatusCode.Created){
            // Post expects 201 by default. SendFile overrides this with its own expected status,
            // 200 unless the caller passes another.
            return await this.Send(HttpRequestMethod.POST, path, payload, multipartData, expectedStatusCode);
        }

        async public Task<Result> Patch(string path, object payload, HttpStatusCode expectedStatusCode = HttpStatusCode.OK){
            return await this.Send(HttpRequestMethod.PATCH, path, payload, null, expectedStatusCode);
        }

        async public Task<Result> Get(string path){
            return await this.Send(HttpRequestMethod.GET, path, null, null);
        }

        /// <summary>
        /// A payload is turned into a JObject, so it must serialize to a JSON object. Success
        /// requires the exact expected status.
        /// </summary>
        async public Task<Result> Send(HttpRequestMethod method, string path, object payload, List<(HttpContent, string, string)> multipartData, HttpStatusCode expectedStatusCode = HttpStatusCode.OK){
            var httpResponse = await this.MakeHttpRequest(path, method, payload != null? JObject.FromObject(payload) : null, null, multipartData);
            // Offline, MakeHttpRequest returns null for anything but a cached GET. The
            // null-conditional status then gives Success false with a null HttpResponse.
            return new Result{ Success = httpResponse?.StatusCode == expectedStatusCode, HttpResponse = httpResponse};
        }

        /// <summary>
        /// Only requests built after this call use the new token. Requests already sent keep the
        /// one they read.
        /// </summary>
        public void UpdateBearerToken(string token){
            this.BearerToken = token;
        }

        /// <summary>
        /// Offline, only a GET can be answered, and only from the saved response for its path.
        /// Anything else gives null. Online, the request is built, logged, sent, and the response
        /// is saved when it is a GET.
        /// </summary>
        async protected Task<IHttpResponse> MakeHttpRequest(
            string path,
            HttpRequestMethod method = HttpRequestMethod.GET,
            JToken jsonBody = null,
            Dictionary<string, string> formData = null,
            List<(HttpContent, string, string)> multipartData = null
        ){

            // The offline check happens before the delegate hook, so no token notice is sent when
            // nothing goes out.
            if(!this.NetworkIsAvailable){
                if(method == HttpRequestMethod.GET && this.GetCachedHttpResponse(path) is var cachedHttpResponse && cachedHttpResponse != null){
                    return cachedHttpResponse;
                }
                return null;
            }

            var httpRequest = new HttpRequest();
            if(this.BearerToken != null){
                // The token is read again after the await, so if the delegate calls
                // UpdateBearerToken during this step, the new token is used.
                await (this.Delegate?.IsAboutToUseBearerTokenAsync(this.BearerToken) ?? Task.CompletedTask);
            }
            httpRequest.BearerToken = this.BearerToken;
            httpRequest.BasicAuthUsername = this.BasicAuthUser;
            httpRequest.BasicAuthPassword = this.BasicAuthPwd;
            // Exactly one slash joins the two parts. For example, "x/api/" and "cars" give
            // "x/api/cars".
            httpRequest.Uri = this.ApiBaseAddress.TrimEnd('/') + "/" + path.TrimStart('/');
            httpRequest.OverrideHost = this.ApiBaseAddressOverrideHost;
            httpRequest.OverrideUserAgent = this.OverrideUserAgent;
            httpRequest.CustomHeader = this.CustomHeader;
            httpRequest.Method = method;
            httpRequest.JsonBody = jsonBody;
            httpRequest.UrlEncodedFormData = formData;
            httpRequest.MultipartFormData = multipartData;
            this.ConsoleWriteLine($"{httpRequest.Method} {httpRequest.Uri}");
            this.ConsoleWriteLine(httpRequest.JsonBody);
            httpRequest.DisableSSLVerification = this.DisableSSLVerification;
            var httpResponse = await httpRequest.ExecuteAsync();
            this.ConsoleWriteLine(httpResponse.StatusCode);
            this.ConsoleWriteLine(httpResponse.StringBody);
            // Every GET response is saved, whatever its status, so an offline replay returns the
            // last response seen for the path.
            if(method == HttpRequestMethod.GET){
                this.CacheHttpResponse(path, httpResponse);
            }
            return httpResponse;
        }

        /// <summary>
        /// The key is the path passed through ToMD5, query string included, under a folder named
        /// after CacheKey. The base address is not part of the key.
        /// </summary>
        protected string CacheFilePathForPath(string path){
            return $"{this.CacheFolder.TrimEnd('/')}/Bridge_Cache_{this.CacheKey}_Responses/{path.ToMD5()}.bin";
        }

        protected void CacheHttpResponse(string path, IHttpResponse httpResponse){
            string cacheFilePath = this.CacheFilePathForPath(path);
            var buildableHttpResponse = BuildableHttpResponse.FromResponse(httpResponse);
            this.PersistOnFile(cacheFilePath, buildableHttpResponse);
        }

        /// <summary>
        /// Returns null when no response is saved for the path or the file cannot be read, which
        /// MakeHttpRequest turns into a null offline result.
        /// </summary>
        protected IHttpResponse GetCachedHttpResponse(string path){
            string cacheFilePath = this.CacheFilePathForPath(path);
            return LoadFromFile<BuildableHttpResponse>(cacheFilePath);
        }


        // ----------------------------------------------
        // Serialize JSON
        // ----------------------------------------------

        protected JsonSerializer GetDefaultJsonSerializer(){
            // Dates are read in the day/month/year text form. A new serializer is built on each
            // call.
            return new JsonSerializer{
                DateFormatString = "dd/MM/yyyy",
            };
        }

        /// <summary>
        /// The generic parameter is named Type, so inside these generic methods Type means that
        /// parameter, not System.Type.
        /// </summary>
        protected Type JTokenToObject<Type>(JToken jToken){
            return jToken.ToObject<Type>(this.GetDefaultJsonSerializer());
        }

        protected object JTokenToObject(JToken jToken, Type type){
            return jToken.ToObject(type, this.GetDefaultJsonSerializer());
        }


        // ----------------------------------------------
        // Serialize objects
        // ----------------------------------------------

        protected void PersistOnFile<Type>(string filepath, Type data){
            // Creates the folder if needed, then writes the binary form. Any exception is logged
            // and swallowed, so callers never learn that a write failed.
            this.ConsoleWriteLine("Writing file " + filepath);
            try{
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filepath));
                BinaryFormatter formatter = new BinaryFormatter();
                // Opened for writing with shared read-write access, and closed after serializing.
                FileStream stream = new FileStream(filepath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
                formatter.Serialize(stream, data);
                stream.Close();
            }catch(Exception e){
                this.ConsoleWriteLine("ERROR writing file " + filepath + ": " + e.Message);
            }
        }

        /// <summary>
        /// Returns default, which is null for the collections and Cache loaded here, when the file
        /// is missing or cannot be read. Each loader swaps that null for an empty instance.
        /// </summary>
        protected Type LoadFromFile<Type>(string filepath){
            if(System.IO.File.Exists(filepath)){
                this.ConsoleWriteLine("Reading file " + filepath);
                try{
                    BinaryFormatter formatter = new BinaryFormatter();
                    FileStream stream = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    Type obj = (Type)formatter.Deserialize(stream);
                    stream.Close();
                    return obj;
                }catch(Exception e){
                    this.ConsoleWriteLine("ERROR reading file " + filepath + ": " + e.Message);
                }
            }else{
                this.ConsoleWriteLine("File " + filepath + " does not exist.");
            }
            // Reached both for a missing file and after a logged read error. Callers cannot tell
            // the two apart.
            return default(Type);
        }


        // ----------------------------------------------
        // Debug
        // ----------------------------------------------

        protected void ConsoleWriteLine(object message){
            // Each message gets a prefix with the cache key and the current connectivity, for
            // example "[Bridge][u1][Online] ". A null message prints as empty, and the text is cut
            // to 1024 characters.
            var messageString = message?.ToString() ?? "";
            Console.WriteLine("[Bridge][" + this.CacheKey + "][" + (this.NetworkIsAvailable ? "Online" : "Offline") + "] " + messageString.Substring(0, Math.Min(1024, messageString.Length)));
        }

    }

}
