namespace DalviZo
{
    /// <summary>
    /// The result of an API Task with a return object
    /// </summary>
    /// <typeparam name="T">Expected ouput type</typeparam>
    public class TaskResult<T> : TaskResult
    {
        public T Result { get; set; }

        /// <summary>
        /// Drops Result so typed results can be returned where the plain type is expected.
        /// </summary>
        public TaskResult ToTaskResult()
        {
            return new TaskResult
            {
                Success = Success,
                Code = Code,
                Message = Message
            };
        }
    }
}
