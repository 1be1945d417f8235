/*
 * Exception type with three constructors: a message plus an inner exception, a message alone, or
 * none.
 */
using System;

namespace Ixrivan.Engine
{
    public class InvalidPartException : Exception
    {
        public InvalidPartException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public InvalidPartException(string message)
            : base(message)
        {
        }

        public InvalidPartException()
        {
        }
    }
}
