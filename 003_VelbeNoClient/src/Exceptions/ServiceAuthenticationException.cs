/*
 * Exception for authentication failures that can carry response content; the parameterless form
 * leaves Content null.
 */
using System;

namespace VelbeNo.Client.Exceptions
{
    public class ServiceAuthenticationException : Exception
    {
        public ServiceAuthenticationException()
        {
        }

        public ServiceAuthenticationException(string content)
        {
            Content = content;
        }

        public string Content { get; }
    }
}
