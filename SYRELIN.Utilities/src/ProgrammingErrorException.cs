using System;
using System.Runtime.Serialization;

namespace SYRELIN.Utilities
{
    /// <summary>
    /// The base class for all serialization exceptions.  Unless an exception needs special treatment, I recommend
    /// using it directly to minimize code.
    /// </summary>
    [Serializable]
    public class ProgrammingErrorException : ApplicationException
    {
        public ProgrammingErrorException()
            : base("An unspecified internal application error has occured.")
        {
        }

        /// <summary>
        /// The caller's text is appended after the fixed prefix.
        /// </summary>
        public ProgrammingErrorException(string message)
            : base(string.Format("An unspecified internal application error has occured. {0}", message))
        {
        }

        protected ProgrammingErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
