using System;

namespace SYRELIN.Utilities
{
    #region Post-Processing
    /// <summary>
    /// Directs the serialization subsystem to defer the setting of a field until
    /// after all other persistent data has been read from an archive.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public sealed class DeferDeserialization : Attribute
    {
        /// <summary>
        /// A major of -1 marks "always defer". This bypasses the assert in the int constructor only
        /// because Debugging.Assert is not enforced in release builds.
        /// </summary>
        private readonly CurrentVersion _deferVersion = new CurrentVersion(-1, 0);
        // if this is used, the version is less than the max version indicating always defer
        public DeferDeserialization()
        {
        }
        // defer if version is prior to this version
        public DeferDeserialization(string deferBeforeVersion)
        {
            Debugging.Assert(deferBeforeVersion != null);
            Debugging.Assert(deferBeforeVersion.Length >= 3);
            _deferVersion = CurrentVersion.Parse(deferBeforeVersion);
        }
        /// <summary>
        /// Worked example with deferBeforeVersion "2.3": reading 1.9 or 2.2 defers; reading 2.3 or
        /// 3.0 does not.
        /// </summary>
        public bool Defer(int readingMajor, int readingMinor)
        {
            if (_deferVersion.Major < 0)
            {
                return true;
            }
            // is major version in file less than version where defer was introduced
            if (readingMajor < _deferVersion.Major)
            {
                return true;
            }
            // is minor version in file less than version where defer was introduced
            if (readingMajor == _deferVersion.Major && readingMinor < _deferVersion.Minor)
            {
                return true;
            }
            return false;
        }
    }
    #endregion
}
