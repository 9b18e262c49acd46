/*
 * Gives the deserializer access to one persisted property. Reads always go through the property
 * getter. Writes go to a backing field when one was supplied and otherwise through the property
 * setter.
 */
using System.Reflection;

namespace SYRELIN.Utilities
{
    /// <summary>
    /// This holds info about a property in a type
    /// </summary>
    [CannotPersist]
    class PropertyPersistenceInfo : MemberPersistenceInfo
    {
        private readonly PropertyInfo _propertyInfo;
        private readonly FieldInfo _restoreToField;

        public PropertyPersistenceInfo(PropertyInfo propInfo, bool isTransient)
            : base(propInfo, propInfo.PropertyType, isTransient)
        {
            Debugging.Assert(propInfo.CanRead);
            _propertyInfo = propInfo;
        }

        /// <summary>
        /// Used for read-only properties whose value is restored into the field located through
        /// MemberToRestoreTo.
        /// </summary>
        public PropertyPersistenceInfo(PropertyInfo propInfo, FieldInfo restoreToField)
            : this(propInfo, false)
        {
            _restoreToField = restoreToField;
        }

        public override void SetValue(object parentObj, object newFieldVal)
        {
            if (_restoreToField != null)
                _restoreToField.SetValue(parentObj, newFieldVal);
            else
                _propertyInfo.SetValue(parentObj, newFieldVal, null);
        }

        public override object GetValue(object parentObj)
        {
            return _propertyInfo.GetValue(parentObj, null);
        }
    }
}
