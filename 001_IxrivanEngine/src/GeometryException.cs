/*
 * Exception type with the usual three constructors: none, a message, or a message plus an inner
 * exception.
 */
using System;

namespace Ixrivan.Engine
{
    public class GeometryException : Exception
    {
        public GeometryException()
        {
        }

        public GeometryException(string message)
            : base(message)
        {
        }

        public GeometryException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
