/*
 * Builds an exception reporting a file version number that the restoring object's type does not
 * recognize, naming that type in the message.
 */
using System;
using System.Runtime.Serialization.Formatters;

namespace SYRELIN.Utilities
{
    [CannotPersist]
    [Serializable]
    public class BinaryRestoreVersionException : Exception
    {
        /// <summary>
        /// The version is formatted as a decimal integer; for example, version 3 gives "Unknown
        /// file version 3 of type " followed by the full type name. A null restoringObject fails at
        /// GetType before the exception exists.
        /// </summary>
        public BinaryRestoreVersionException(int version, Object restoringObject)
            : base (String.Format ( "Unknown file version {0:d} of type {1}", version, restoringObject.GetType().FullName ))
        {

        }

        // If we are serializing we need the following.

        protected BinaryRestoreVersionException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { 
        }
    }
}
