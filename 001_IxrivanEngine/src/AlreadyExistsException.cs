/*
 * Exception type with the three usual constructors: none, a message, or a message with an inner
 * exception.
 */
using System;

namespace Ixrivan.Engine
{
    public class AlreadyExistsException : Exception
    {
        public AlreadyExistsException()
        {
        }

        public AlreadyExistsException(string message)
            : base(message)
        {
        }

        public AlreadyExistsException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
