using System;
using System.Runtime.Serialization;

namespace CalteZa.Gde
{
    /****************************************************
     * Custom Exceptions
     ****************************************************/

    /* The OutOfBoundsException is raised when value entered is out of range of specified value
     */
    [Serializable]
    public class OutOfBoundsException : Exception
    {
        public OutOfBoundsException()
        { }

        public OutOfBoundsException(string msg)
            : base(msg)
        { }
        public OutOfBoundsException(string msg, Exception innerException)
            : base(msg, innerException)
        { }
        protected OutOfBoundsException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }

    /* The InvalidDataException is raised when inputted data type does not match property's data type
     */
    [Serializable]
    public class InvalidDataException : Exception
    {
        public InvalidDataException()
        { }

        public InvalidDataException(string msg)
            : base(msg)
        { }
        public InvalidDataException(string msg, Exception innerException)
            : base(msg, innerException)
        { }
        protected InvalidDataException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }
    }
}
