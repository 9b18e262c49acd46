/*
 * Builds, once per type, the reflection data a deserializer needs, and caches it in a static
 * Hashtable keyed by Type. GetInfo is the only way to get an instance. Under a lock it reads the
 * type's version and flag attributes and collects its PostDeserialize and DeserializeField
 * methods. It then fills two name-to-member lookup tables, one for current names and one for
 * RenamedFrom names, from the type's own fields and properties, and then merges in the base type's
 * cached tables. Readers then use CheckVersionCompatibility, FindReadableInfo,
 * ApplyDeserializeField for each value and ApplyPostDeserializer with the deferred values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace SYRELIN.Utilities
{
    /// <summary>
    /// Holds type specific serialization information.
    /// </summary>
    [CannotPersist]
    class ObjGraphPersistenceInfo
    {
        /// <summary>
        /// Must cover both PrimaryIndex (0) and RenamedIndex (1); adding another table index means
        /// raising this count.
        /// </summary>
        private const int ReadableTableCount = 2;

        // caches information so we don't keep rediscovering it
        private static readonly Hashtable ObjGraphPersistInfoTable = new Hashtable(100);

        /// <summary>
        /// Pairs a lookup name with member info. In the renamed table the name is an old name, but
        /// the info still describes the current member, so one MemberPersistenceInfo can be reached
        /// under several names.
        /// </summary>
        internal class FieldData
        {
            public FieldData(string fieldName, MemberPersistenceInfo membPersistInfo)
            {
                FieldName = fieldName;
                MembPersistInfo = membPersistInfo;
            }
            public string FieldName { get; private set; }
            public MemberPersistenceInfo MembPersistInfo { get; private set; }
        }

        /// <summary>
        /// The described type; it appears in the version error message.
        /// </summary>
        public readonly Type ObjectType;
        /// <summary>
        /// Either slot stays null until its first entry is added. FindReadableInfo scans the slots
        /// in index order, so current names are matched before old ones.
        /// </summary>
        readonly List<FieldData>[] _readableTables; // field table seen from a reading perspective (many lookups)
        /// <summary>
        /// Stays 1.0 unless the type itself carries a CurrentVersion attribute.
        /// </summary>
        int _majorVersion = 1;    // current major version
        int _minorVersion = 0;    // current minor version
        /// <summary>
        /// Null when the type has no DeletedField attributes; otherwise kept sorted so
        /// IsFieldDeleted can binary-search it.
        /// </summary>
        ArrayList _deletedFields = null;
        // Attribute flags below...
        bool _isConstantsHolder; // if true, persist const and static fields.
        /// <summary>
        /// Set from a CannotPersist attribute found on the type or any base class, because that
        /// lookup passes inherit true.
        /// </summary>
        bool _cannotPersist; // if true, cannot persist object this type references
        /// <summary>
        /// Read with inherit false, so only an AllowForwardCompatibility placed directly on this
        /// type counts.
        /// </summary>
        bool _allowFwdCompat; // if true, try to restore future version
        // Function tables
        ArrayList _deserializeFieldFuncs; // list of methods that looks like: DeserializeField.DeserializeResult MethodName(string, string, int, int);
        /// <summary>
        /// Null when no PostDeserialize methods exist, which is what HasPostDeserializer tests.
        /// When filled, base-class methods come before derived ones, because GetInfo inserts at
        /// index 0 while walking from the derived type upward.
        /// </summary>
        ArrayList _postProcFuncs; // list of post processing methods that looks like: void MethodName(int, int, Hashtable);
        
        // The index at which the primary members (non-renamed fields) are kept in the readable lookup tables
        const int PrimaryIndex = 0;
        // The index at which the renamed fields are kept in the readable lookup tables.
        const int RenamedIndex = 1;

        #region Constructors

        /// <summary>
        /// Private, so every instance comes from GetInfo and is cached. Both table slots start
        /// null.
        /// </summary>
        ObjGraphPersistenceInfo(Type type)
        {
            ObjectType = type;
            _readableTables = new List<FieldData>[ReadableTableCount];
        }

        #endregion

        #region Properties

        /// <summary>
        /// Null if the type, including its bases, contributed no persistable members.
        /// </summary>
        public List<FieldData> PrimaryMembersTable
        {
            get { return _readableTables[PrimaryIndex]; }
        }

        #endregion

        #region Gettors

        /// <summary>
        /// Relies on SetDeletedFields having sorted the list with the same default comparer that
        /// BinarySearch uses; an unsorted list would give wrong answers.
        /// </summary>
        public bool IsFieldDeleted(string fieldName)
        {
            return _deletedFields != null && _deletedFields.BinarySearch(fieldName) >= 0;
        }

        public bool CannotPersist
        {
            get { return _cannotPersist; }
        }

        public int MajorVersion
        {
            get { return _majorVersion; }
        }

        public int MinorVersion
        {
            get { return _minorVersion; }
        }

        /// <summary>
        /// Stays false unless GetInfo found at least one PostDeserialize method in the hierarchy.
        /// </summary>
        public bool HasPostDeserializer
        {
            get { return _postProcFuncs != null; }
        }

        /// <summary>
        /// Stays false unless GetInfo found at least one DeserializeField method in the hierarchy.
        /// </summary>
        public bool HasDeserializeFieldFunction
        {
            get { return _deserializeFieldFuncs != null; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true if the member info has the TransientPersistence attribute.
        /// </summary>
        /// <param name="membInfo"></param>
        /// <returns></returns>
        public static bool HasTransientAttribute(MemberInfo membInfo)
        {
            // Correct attribute?
            return membInfo.GetCustomAttributes(typeof(TransientPersistence), true).Length > 0;
        }

        // Returns true if tried to restore using forward compatibility mechanism
        public bool CheckVersionCompatibility(int readingMajor, int readingMinor)
        {
            // Example with current version 2.3: reading 1.9 or 2.1 is compatible and returns
            // false. Reading 2.5 is incompatible; it is accepted and returns true only when the
            // type allows forward compatibility. Reading 3.0 always throws.
            bool isFwdRestore = false;
            bool isCompatible = true;
            if (readingMajor > MajorVersion)
            {
                isCompatible = false;
            }
            else if (readingMajor == MajorVersion && readingMinor > MinorVersion)
            {
                isCompatible = false;
            }

            // Forward restore is limited to a newer minor version within the same major version.
            if (!isCompatible && (readingMajor == MajorVersion) && _allowFwdCompat)
            {
                isCompatible = true;
                isFwdRestore = true;
            }

            if (!isCompatible)
            {
                // The message names both versions and the type, so the cause can be seen at the
                // call site.
                throw new ApplicationException(
                    String.Format("Cannot restore version {0}.{1} to current version ({2}.{3}) of {4} object.",
                                  readingMajor, readingMinor, MajorVersion, MinorVersion, ObjectType));
            }
            return isFwdRestore;
        }

        // Calls PostDeserialize functions
        public void ApplyPostDeserializer(object obj, int readingMajor, int readingMinor, Hashtable deferredFields)
        {
            Debugging.Assert(obj != null);
            // Every collected method is invoked in list order (base classes first) with the same
            // three arguments. A failure in one of them stops the rest.
            if (_postProcFuncs != null)
            {
                foreach (MethodInfo methInfo in _postProcFuncs)
                {
                    try
                    {
                        // The boxed values must match a signature of void M(int, int, Hashtable);
                        // a mismatch surfaces as one of the two reflection exceptions below.
                        object[] methodArgs = new object[] { readingMajor, readingMinor, deferredFields };
                        methInfo.Invoke(obj, methodArgs);
                    }
                    catch (ArgumentException e)
                    {
                        // Invoke raises ArgumentException when the argument types do not fit the
                        // method's parameters.
                        throw new ProgrammingErrorException(
                            String.Format("PostDeserialize function for {0} has incorrect signature: {1}",
                                          obj.GetType(), e));
                    }
                    catch (TargetParameterCountException e)
                    {
                        throw new ProgrammingErrorException(
                            String.Format("PostDeserialize function for {0} has incorrect number of arguments: {1}.",
                                          obj.GetType(), e));
                    }
                    catch (TargetInvocationException e)
                    {
                        // TargetInvocationException wraps whatever the method itself threw. The
                        // inner exception is moved into a CachedException and thrown instead, so
                        // callers see the method's own failure rather than the reflection wrapper.
                        CachedException ce = null;
                        CachedException.Append(e.InnerException, ref ce);
                        throw ce;
                    }
                }
            }
        }

        // Attempts to translate the string into a field on the object.
        public DeserializeField.DeserializeResult ApplyDeserializeField(
            object obj, string fieldName, string val, int readingMajor, int readingMinor)
        {
            Debugging.Assert(obj != null);
            Debugging.Assert(!String.IsNullOrEmpty(fieldName));
            Debugging.Assert(val != null);

            // With no handlers, every field goes through normal processing.
            if (_deserializeFieldFuncs == null)
            {
                return DeserializeField.DeserializeResult.UseNormalProcessing;
            }

            // Handlers run in list order, and the first one that returns FieldHandled or
            // DeferProcessing ends the loop. Later handlers are not called for that field.
            foreach (MethodInfo methInfo in _deserializeFieldFuncs)
            {
                try
                {
                    object[] methodArgs = new object[] { fieldName, val, readingMajor, readingMinor };
                    DeserializeField.DeserializeResult res =
                        (DeserializeField.DeserializeResult)methInfo.Invoke(obj, methodArgs);
                    if (res != DeserializeField.DeserializeResult.UseNormalProcessing)
                        return res;
                }
                catch (ArgumentException e)
                {
                    throw new ProgrammingErrorException(
                        string.Format("DeserializeField function for {0} has incorrect signature: {1}",
                                      obj.GetType(), e));
                }
                catch (TargetParameterCountException e)
                {
                    throw new ProgrammingErrorException(
                        String.Format("DeserializeField function for {0} has incorrect number of arguments: {1}.",
                                      obj.GetType(), e));
                }
                catch (TargetInvocationException e)
                {
                    CachedException ce = null;
                    CachedException.Append(e.InnerException, ref ce);
                    throw ce;
                }
            }
            return DeserializeField.DeserializeResult.UseNormalProcessing;
        }

        /// <summary>
        /// Used to lookup info for a field when deserializing.
        /// </summary>
        public MemberPersistenceInfo FindReadableInfo(string fieldName)
        {
            // Linear search of the primary table, then the renamed table. A name in neither table
            // gives null, for example a deleted field or one written by a newer version.
            foreach (List<FieldData> table in _readableTables)
            {
                if (table != null)
                {
                    foreach (FieldData fieldNameAndInfo in table)
                    {
                        if (fieldNameAndInfo.FieldName == fieldName)
                        {
                            return fieldNameAndInfo.MembPersistInfo;
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The whole build runs inside the lock. AddBaseInfo calls GetInfo recursively for the base
        /// type on the same thread, which is allowed because Monitor locks are reentrant. The info
        /// is cached only after it is fully built, so an exception during the build leaves nothing
        /// cached for the type.
        /// </summary>
        public static ObjGraphPersistenceInfo GetInfo(Type objType)
        {
            lock (ObjGraphPersistInfoTable)
            {
                Debugging.Assert(objType != null);
                ObjGraphPersistenceInfo objGraphPersistenceInfo = (ObjGraphPersistenceInfo)ObjGraphPersistInfoTable[objType];
                if (objGraphPersistenceInfo == null)
                {
                    // Restrict references by the object graph.  These types are either
                    // inserted as separate objects into the output stream, ignored when 
                    // handled as a member (ignored references), or intercepted when
                    // handled as a member (custom processing).
                    Debugging.AssertEq(TypePersistenceInfo.GetCollectionType(objType), TypePersistenceInfo.CollectionTypes.None);

                    objGraphPersistenceInfo = new ObjGraphPersistenceInfo(objType);

                    // Attributes
                    object[] atts;
                    // Each flag is set only when exactly one matching attribute is found.
                    objGraphPersistenceInfo._isConstantsHolder = (objType.GetCustomAttributes(typeof(ConstantsHolder), true).Length == 1);

                    objGraphPersistenceInfo._cannotPersist = (objType.GetCustomAttributes(typeof(CannotPersist), true).Length == 1);

                    objGraphPersistenceInfo._allowFwdCompat = (objType.GetCustomAttributes(typeof(AllowForwardCompatibility), false).Length == 1);

                    // The lookup uses inherit false, so a derived type without its own
                    // CurrentVersion stays at 1.0 even if its base class declares a version.
                    atts = objType.GetCustomAttributes(typeof(CurrentVersion), false);
                    Debugging.Assert(atts.Length == 0 || atts.Length == 1);
                    if (atts.Length == 1)
                    {
                        CurrentVersion currVers = (CurrentVersion)atts[0];
                        objGraphPersistenceInfo._majorVersion = currVers.Major;
                        objGraphPersistenceInfo._minorVersion = currVers.Minor;
                    }

                    // Go through the entire hierarchy, building tables for different purposes.
                    for (Type t = objType; t != null; t = t.BaseType)
                    {
                        // Functions.
                        // read in order of most-derived class to hide those of base class
                        MemberInfo[] methInfos = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                        // DeclaredOnly makes each level return just the methods it declares, so
                        // private methods of base classes are also found, and each method is seen
                        // once.
                        foreach (MemberInfo methInfo in methInfos)
                        {
                            atts = methInfo.GetCustomAttributes(typeof(PostDeserialize), false);
                            if (atts.Length == 1)
                            {
                                // our post deserializers will be called via ApplyPostDeserializer.
                                // No need to add to the lookup table.
                                Debugging.Assert(!((MethodInfo)methInfo).IsVirtual);
                                if (objGraphPersistenceInfo._postProcFuncs == null)
                                {
                                    objGraphPersistenceInfo._postProcFuncs = new ArrayList();
                                }
                                // Because of the insert at index 0, the later-visited base-class
                                // methods end up ahead of derived ones. Within one class, the
                                // order from GetMethods is reversed.
                                objGraphPersistenceInfo._postProcFuncs.Insert(0, (MethodInfo)methInfo);
                            }

                            atts = methInfo.GetCustomAttributes(typeof(DeserializeField), false);
                            if (atts.Length == 1)
                            {
                                // DeserializeField functions are called from ApplyDeserializeField.
                                Debugging.Assert(!((MethodInfo)methInfo).IsVirtual);
                                if (objGraphPersistenceInfo._deserializeFieldFuncs == null)
                                {
                                    objGraphPersistenceInfo._deserializeFieldFuncs = new ArrayList();
                                }
                                objGraphPersistenceInfo._deserializeFieldFuncs.Insert(0, (MethodInfo)methInfo);
                            }
                        }
                    }

                    // deleted fields
                    objGraphPersistenceInfo.SetDeletedFields(objType);

                    // fields
                    AddFieldsInfo(objType, objGraphPersistenceInfo);

                    // properties
                    AddAllPropertiesInfo(objType, objGraphPersistenceInfo);

                    // base
                    AddBaseInfo(objType.BaseType, objGraphPersistenceInfo);

                    // The type's own fields and properties were added before AddBaseInfo merged
                    // the base tables. Because AddToReadableFields keeps the first entry per name,
                    // a derived member wins over a base entry with the same name.
                    ObjGraphPersistInfoTable[objType] = objGraphPersistenceInfo;
                }
                return objGraphPersistenceInfo;
            }
        }

        /// <summary>
        /// A public member is kept unless marked IgnorePersistence. A non-public member is kept
        /// only if marked PersistNonPublic. For example, a private field with no attributes is
        /// skipped.
        /// </summary>
        static bool ShouldAddMemberToPrimaryLookup(bool isPublic, MemberInfo membInfo)
        {
            bool doAdd = isPublic;
            if (isPublic)
            {
                // Public members marked with the Ignore attribute are not persisted.
                if (membInfo.GetCustomAttributes(typeof(IgnorePersistence), true).Length != 0)
                {
                    doAdd = false;
                }
            }
            else
            {
                // Look for special attribute indicating private member should be persisted
                if (membInfo.GetCustomAttributes(typeof(PersistNonPublic), true).Length != 0)
                {
                    doAdd = true;
                }
            }
            return doAdd;
        }

        /// <summary>
        /// Delegate-typed fields and properties are never added to the tables.
        /// </summary>
        static bool IsDelegateType(Type objType)
        {
            return (typeof(Delegate).IsAssignableFrom(objType));
        }

        /// <summary>
        /// A write-only property is rejected by the readability check. A transient or writable
        /// property is set through its setter. A read-only property is kept only if
        /// MemberToRestoreTo names a backing field, for example a get-only Count tied to _count.
        /// Otherwise null is returned and the property is not persisted.
        /// </summary>
        static PropertyPersistenceInfo GetPropertyPersistInfo(bool isPublic, PropertyInfo propInfo)
        {
            if (!IsDelegateType(propInfo.PropertyType) &&
                ShouldAddMemberToPrimaryLookup(isPublic, propInfo))
            {
                if (!propInfo.CanWrite || propInfo.CanRead)
                {
                    bool isTransientAttr = HasTransientAttribute(propInfo);

                    if (isTransientAttr || propInfo.CanWrite)
                    {
                        return new PropertyPersistenceInfo(propInfo, isTransientAttr);
                    }
                    else
                    {
                        FieldInfo restoreToField = MemberToRestoreTo.GetRestoreToField(propInfo);
                        if (restoreToField != null)
                        {
                            return new PropertyPersistenceInfo(propInfo, restoreToField);
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// GetFields without DeclaredOnly still omits private fields of base classes, which is why
        /// AddBaseInfo merges the base's tables. Const (literal) fields are skipped even for a
        /// constants holder, so only non-literal static fields are collected there.
        /// </summary>
        static void AddFieldsInfo(Type objType, ObjGraphPersistenceInfo objGraphPersistenceInfo)
        {
            // if marked as constants holder, include static, else instance
            BindingFlags fieldFlags = (objGraphPersistenceInfo._isConstantsHolder ? BindingFlags.Static : BindingFlags.Instance)
                                      | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo[] fields = objType.GetFields(fieldFlags);
            foreach (FieldInfo fieldInfo in fields)
            {
                if (!IsDelegateType(fieldInfo.FieldType) &&
                    !fieldInfo.IsLiteral &&
                    ShouldAddMemberToPrimaryLookup(fieldInfo.IsPublic, fieldInfo))
                {
                    FieldPersistenceInfo fieldPersistInfo =
                        new FieldPersistenceInfo(fieldInfo, HasTransientAttribute(fieldInfo));
                    // Each RenamedFrom old name is added as a second key for the same info, so
                    // data written under that old name still reaches this field.
                    objGraphPersistenceInfo.AddToPrimaryMembers(fieldPersistInfo);
                    object[] atts = fieldInfo.GetCustomAttributes(typeof(RenamedFrom), true);
                    foreach (RenamedFrom renamedFrom in atts)
                    {
                        objGraphPersistenceInfo.AddToRenamedFields(renamedFrom.OldName, fieldPersistInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Stops at System.Object. GetInfo builds and caches the base's info as well, and both
        /// tables are copied slot for slot, so base renamed names stay in the renamed table.
        /// </summary>
        static void AddBaseInfo(Type baseType, ObjGraphPersistenceInfo objGraphPersistenceInfo)
        {
            if (baseType == typeof(object))
                return; // don't care about System.Object; we already ignore it

            ObjGraphPersistenceInfo baseSerInfo = GetInfo(baseType);
            for (int tableIndex = 0; tableIndex < baseSerInfo._readableTables.Length; ++tableIndex)
            {
                if (baseSerInfo._readableTables[tableIndex] != null)
                {
                    foreach (FieldData fieldData in baseSerInfo._readableTables[tableIndex])
                    {
                        objGraphPersistenceInfo.AddToReadableFields(tableIndex, fieldData.FieldName, fieldData.MembPersistInfo);
                    }
                }
            }
        }

        /// <summary>
        /// bPublicProps is used both to choose the binding flags and as the isPublic argument, so
        /// the visibility rule in ShouldAddMemberToPrimaryLookup matches the set that was fetched.
        /// </summary>
        private static void AddPropertiesInfo(bool bPublicProps, Type objType, ObjGraphPersistenceInfo objGraphPersistenceInfo)
        {
            // If a constants holder, include static properties, else instance ones.
            BindingFlags bindFlags = (objGraphPersistenceInfo._isConstantsHolder ? BindingFlags.Static : BindingFlags.Instance)
                | (bPublicProps ? BindingFlags.Public : BindingFlags.NonPublic);
            PropertyInfo[] properties = objType.GetProperties(bindFlags);
            foreach (PropertyInfo propInfo in properties)
            {
                MemberPersistenceInfo persistInfo = GetPropertyPersistInfo(bPublicProps, propInfo);
                if (persistInfo != null)
                {
                    object[] atts = propInfo.GetCustomAttributes(typeof(RenamedFrom), true);
                    objGraphPersistenceInfo.AddToPrimaryMembers(persistInfo);
                    foreach (RenamedFrom renamedFrom in atts)
                    {
                        objGraphPersistenceInfo.AddToRenamedFields(renamedFrom.OldName, persistInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Public properties are processed first, so on a name clash the public property keeps the
        /// entry.
        /// </summary>
        static void AddAllPropertiesInfo(Type objType, ObjGraphPersistenceInfo objGraphPersistenceInfo)
        {
            AddPropertiesInfo(true, objType, objGraphPersistenceInfo);
            AddPropertiesInfo(false, objType, objGraphPersistenceInfo);
        }

        private void AddToPrimaryMembers(MemberPersistenceInfo membPersistInfo)
        {
            AddToReadableFields(PrimaryIndex, membPersistInfo.FieldName, membPersistInfo);
        }

        private void AddToRenamedFields(string oldKeywordName, MemberPersistenceInfo membPersistInfo)
        {
            AddToReadableFields(RenamedIndex, oldKeywordName, membPersistInfo);
        }

        /// <summary>
        /// The first entry for a name wins and later duplicates are silently dropped. Example: if a
        /// derived field "Name" is added before a base "Name", lookups of "Name" resolve to the
        /// derived member. Each add scans the whole list.
        /// </summary>
        void AddToReadableFields(int tableIndex, string fieldName, MemberPersistenceInfo membPersistInfo)
        {
            if (_readableTables[tableIndex] == null)
            {
                _readableTables[tableIndex] = new List<FieldData>();
            }

            // Only allow one entry for a given field name.
            foreach (FieldData fd in _readableTables[tableIndex])
            {
                if (fd.FieldName == fieldName)
                {
                    return;
                }
            }
            _readableTables[tableIndex].Add(new FieldData(fieldName, membPersistInfo));
        }

        /// <summary>
        /// Uses inherit true, so DeletedField attributes on base classes are included. Sorting is
        /// required for the binary search in IsFieldDeleted.
        /// </summary>
        void SetDeletedFields(Type objType)
        {
            object[] deletedAtts = objType.GetCustomAttributes(typeof(DeletedField), true);
            if (deletedAtts.Length != 0)
            {
                _deletedFields = new ArrayList();
                foreach (DeletedField deletedAtt in deletedAtts)
                {
                    _deletedFields.Add(deletedAtt.DeletedFieldName);
                }
                _deletedFields.Sort();
            }
        }

        #endregion
    }
}
