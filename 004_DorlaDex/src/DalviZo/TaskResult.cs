namespace DalviZo
{
    /// <summary>
    /// The result of an API Task with no return object
    /// </summary>
    public class TaskResult
    {
        /// <summary>
        /// Code and Message carry server error details when Success is false.
        /// </summary>
        public bool Success { get; set; }
        public string Code { get; set; }
        public string Message { get; set; }
    }
}
