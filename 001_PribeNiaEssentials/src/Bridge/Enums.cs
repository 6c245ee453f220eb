/*
 * Defines two exceptions whose Message is built from stored fields: one for invalid criteria on a
 * resource type, and one for an operation a resource type does not support.
 */
using System;
namespace PribeNia.Essentials.Bridge
{
    /// <summary>
    /// Overrides Exception.Message, so the custom text shows wherever the exception is read.
    /// </summary>
    public class InvalidCriteria : System.Exception
    {
        readonly Type ResourceType;
        readonly string CustomMessage;

        /// <summary>
        /// A null type leaves an empty gap in the message, since interpolation prints null as
        /// nothing.
        /// </summary>
        public InvalidCriteria(Type resourceType, string customMessage)
        {
            this.ResourceType = resourceType;
            this.CustomMessage = customMessage;
        }

        public override string Message
        {
            get
            {
                return $"Invalid criteria for resource of type {this.ResourceType}: {this.CustomMessage}";
            }
        }
    }

    /// <summary>
    /// As with InvalidCriteria, the base Exception gets no message, so the text comes only from the
    /// Message override, which quotes the operation name in backticks.
    /// </summary>
    public class UnsupportedOperation : System.Exception
    {
        string Operation;
        Type ResourceType;
        string CustomMessage;

        public UnsupportedOperation(string operation, Type resourceType, string customMessage)
        {
            this.Operation = operation;
            this.ResourceType = resourceType;
            this.CustomMessage = customMessage;
        }

        public override string Message
        {
            get
            {
                return $"The operation `{this.Operation}` is not supported for resources of type {this.ResourceType}: {this.CustomMessage}";
            }
        }
    }
}
