using System;
using System.Reflection;

namespace SYRELIN.Utilities
{
    #region Type Attributes

    /// <summary>
    /// Allows custom deserialize methods that conform to "DeserializeResult MethodName(string, string, int, int)" to be DeserializeField.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class DeserializeField : Attribute
    {
        public enum DeserializeResult
        {
            UseNormalProcessing = 0,  // persist aAttrValue normally
            FieldHandled = 1,  // field not needed by the object and has already been handled
            DeferProcessing = 2  // store string & persist at a later time
        }
    }

    /// <summary>
    /// Names the type into which a persisted object of this class is deserialized.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class DeserializeAs : Attribute
    {
        public DeserializeAs(string deserializeIntoTypename)
        {
            DeserializeIntoTypename = deserializeIntoTypename;
        }
        public string DeserializeIntoTypename { get; private set; }
    }

    /// <summary>
    /// Defines a static or instance field whose value is encrypted when persisted.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class SerializeEncrypted : Attribute
    {
    }

    /// <summary>
    /// Allows DateTime fields to be formatted for human readability when persisted.
    /// The format string is passed to the ToString method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class DateTimeFormatString : Attribute
    {
        public readonly string Formatter;
        public DateTimeFormatString(string formatter)
        {
            Formatter = formatter;
        }
    }

    /// <summary>
    /// Allows the use of versions in the the XArchive persistence system.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=false)]
    [Serializable]
    public sealed class CurrentVersion : Attribute
    {
        public CurrentVersion(int major, int minor)
        {
            // These are debug asserts only; release builds accept any values.
            Debugging.Assert(major >= 1, "CurrentVersion: Illegal value for major version number.");
            Debugging.Assert(minor >= 0, "CurrentVersion: Illegal value for minor version number.");

            Major = major;
            Minor = minor;
        }
        public CurrentVersion(string majorMinor)
        {
            CurrentVersion cv = Parse(majorMinor);
            Major = cv.Major;
            Minor = cv.Minor;
        }

        public static CurrentVersion Parse(string majorMinor)
        {
            Debugging.Assert(majorMinor != null && majorMinor.Length >= 3, "CurrentVersion: Invalid version string.");
            // Exactly one dot is expected, e.g. "2.10" gives major 2 and minor 10.
            string[] splitMajorMinor = majorMinor.Split(new char[] { '.' });
            Debugging.Assert(splitMajorMinor.Length == 2, "CurrentVersion: Invalid version string.");
            int major;
            try
            {
                major = int.Parse(splitMajorMinor[0]);
            }
            catch
            {
                Debugging.Assert(false, "CurrentVersion: Improperly formatted major version number.");
                // The original parse exception is rethrown after the assert, so release callers
                // still get FormatException or OverflowException.
                throw;
            }
            int minor;
            try
            {
                minor = int.Parse(splitMajorMinor[1]);
            }
            catch
            {
                Debugging.Assert(false, "CurrentVersion: Improperly formatted minor version number.");
                throw;
            }
            Debugging.Assert(major >= 1, "CurrentVersion: Illegal value for major version number.");
            Debugging.Assert(minor >= 0, "CurrentVersion: Illegal value for minor version number.");
            return new CurrentVersion(major, minor);
        }

        public int Major { get; private set; }
        public int Minor { get; private set; }
        public override string ToString()
        {
            return string.Format("{0}.{1}", Major, Minor);
        }
    }

    /// <summary>
    /// Provides intelligence about future versions after, say, XArchive has been updated from SYRELIN to some 
    /// future release.  It provides the ability to try and restore gracefully as opposed to crashing or providing
    /// unexpected behavior in the case of the new release not existing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=true)]
    public sealed class AllowForwardCompatibility : Attribute
    {
    }

    /// <summary>
    /// Specifies that all members in this type should not be persisted, regardless of inheritance. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple=false, Inherited=true)]
    public sealed class CannotPersist : Attribute
    {
    }

    /// <summary>
    /// Defines a const or static field whose value is the type's useful information.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct, AllowMultiple=false, Inherited=false)]
    public sealed class ConstantsHolder : Attribute
    {
    }
    #endregion

    #region Member Attributes
    /// <summary>
    /// Use to indicate the field is not used should no longer be looked for following restore.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, AllowMultiple = true, Inherited = true)]
    public sealed class DeletedField : Attribute
    {
        public DeletedField(string deletedFieldName)
        {
            DeletedFieldName = deletedFieldName;
        }
        public string DeletedFieldName { get; private set; }
    }

    /// <summary>
    /// Allows renamed fields, class names, struct names, and enum names to be restored correctly.
    /// Supports multiple usages to handle fields with long version histories.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public sealed class RenamedFrom : Attribute
    {
        public RenamedFrom(string oldName)
        {
            OldName = oldName;
        }
        public string OldName { get; private set; }
    }

    /// <summary>
    /// Defines a static or instance field whose contents should be directly persisted
    /// rather than persisted as an object.  String references only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=false, Inherited=true)]
    public sealed class SaveAsBinary : Attribute
    {
    }

    /// <summary>
    /// Directs the PersistGraph serializer to not serialize the property or the field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=false, Inherited=true)]
    public sealed class IgnorePersistence : Attribute
    {
    }

    /// <summary>
    /// Directs the PersistGraph serializer to not serialize the property or the field, but serialize the target it refers to when serializing this object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=false, Inherited=true)]
    public sealed class TransientPersistence : Attribute
    {
    }

    /// <summary>
    /// Directs the PersistGraph serializer to serialize the private property or field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple=false, Inherited=true)]
    public sealed class PersistNonPublic : Attribute
    {
    }

    /// <summary>
    /// Directs the persistence subsystem to restore a winforms property in a 
    /// non-public field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple=false, Inherited=true)]
    public sealed class MemberToRestoreTo : Attribute
    {
        public enum NameMatch
        {
            Exact,
            TryMatch
        }
        private readonly string _nameOfNonPublicField;
        private readonly NameMatch _matchingStrategy;

        public MemberToRestoreTo(string nameOfNonPublicField)
        {
            _nameOfNonPublicField = nameOfNonPublicField;
            _matchingStrategy = NameMatch.Exact;
        }

        public MemberToRestoreTo(NameMatch matchStrategy)
        {
            // This constructor leaves the field name null, so Exact would yield a null name; only
            // TryMatch is meant to use it.
            Debugging.AssertNeq(matchStrategy, NameMatch.Exact);
            _matchingStrategy = matchStrategy;
        }

        public string NameOfNonPublicField(string propertyName)
        {
            string fieldName = string.Empty;
            switch (_matchingStrategy)
            {
                case NameMatch.Exact:
                    fieldName = _nameOfNonPublicField;
                    break;
                case NameMatch.TryMatch:
                    Debugging.AssertGt(propertyName.Length, 0);
                    // TryMatch builds the field name from the property name with an underscore
                    // prefix, e.g. property Size gives "_Size".
                    fieldName = string.Format("_{0}", propertyName);
                    break;
                default:
                    Debugging.InvalidCase(_matchingStrategy);
                    break;
            }
            return fieldName;
        }

        public static FieldInfo GetRestoreToField(PropertyInfo propInfo)
        {
            object[] atts = propInfo.GetCustomAttributes(typeof(MemberToRestoreTo), true);
            if (atts.Length == 1)
            {
                MemberToRestoreTo mtrt = atts[0] as MemberToRestoreTo;
                // ReflectedType is used so the field is searched on the type the property was
                // obtained from.
                Type declaredObjType = propInfo.ReflectedType;
                string nonPublicFieldName = mtrt.NameOfNonPublicField(propInfo.Name);
                FieldInfo nonPublicField = ReflectionUtils.FindField(declaredObjType, nonPublicFieldName,
                    BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
                    true, mtrt._matchingStrategy != NameMatch.Exact);
                // A missing field only asserts in debug builds; it returns null, so
                // GetPropertyPersistInfo skips the property.
                if (nonPublicField == null)
                {
                    Debugging.Assert(false, string.Format("Read-only property '{0}.{1}' is supposed to be connected to " +
                        "a field called {2}.  The field could not be found in {0}.", 
                        propInfo.ReflectedType.FullName, propInfo.Name, nonPublicFieldName));
                }
                return nonPublicField;
            }
            return null;
        }
    }

    /// <summary>
    /// Marks a method as a handler that should be called after all objects have been read, but
    /// before the Unpickle returns from restore.
    /// USAGE: public void MyPostDeserializer(int readingMajor, int readingMinor, Hashtable deferred);
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple=false, Inherited=true)]
    public sealed class PostDeserialize : Attribute
    {
    }
    #endregion
}
