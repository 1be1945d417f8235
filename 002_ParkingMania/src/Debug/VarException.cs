using System;

namespace ParkingMania.Debug
{
    /// <summary>
    /// A level's variable that is missing or not a number where one is needed.
    /// </summary>
    public class VarException : Exception
    {
        public VarException(Exception inner)
            : base("bad level variable: " + inner.Message, inner)
        {
        }
    }
}
