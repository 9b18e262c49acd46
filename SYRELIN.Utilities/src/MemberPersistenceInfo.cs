/*
 * Describes how one field or property is persisted, reading its attributes once in the constructor
 * into read-only flags that stay fixed afterwards. Subclasses supply the actual value access
 * through GetValue and SetValue. Attribute queries all go through the stored MemberInfo, which is
 * why the constructor assigns it before any check.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace SYRELIN.Utilities
{
	/// <summary>
	/// This class encapsulates knowledge about how a particular field or property can
	/// be serialized/deserialized.
	/// </summary>
	[CannotPersist]
	abstract class MemberPersistenceInfo : TypePersistenceInfo
	{
		/// <summary>
		/// The three flags stay false, and DateTimeFormatter stays null, unless the constructor
		/// finds the matching attribute.
		/// </summary>
		public readonly bool IsTransient;
		public readonly bool ShouldSaveAsBinary;
		public readonly bool ShouldEncrypt;
		public readonly string DateTimeFormatter;
		readonly MemberInfo _memberInfo;
		/// <summary>
		/// Null when the member has no DeferDeserialization attribute.
		/// </summary>
		readonly DeferDeserialization _deferInfo;

		protected MemberPersistenceInfo( MemberInfo membInfo, Type objType, bool isTransient ) 
			:  base( objType )
		{
			Debugging.Assert( objType != null );
			Debugging.Assert( membInfo != null );

			// Must be assigned before the IsTaggedWithCustomAttribute calls below, because those
			// read _memberInfo.
			_memberInfo = membInfo;
			IsTransient = isTransient;

			object[] deferInfo 
				= membInfo.GetCustomAttributes( typeof( DeferDeserialization ), false );
			if( deferInfo.Length > 0 ) {
				Debugging.Assert( deferInfo.Length == 1 );
				_deferInfo = (DeferDeserialization) deferInfo[ 0 ];
			}

			// Binary saving is allowed only for a byte array, when IsIList is true, or for a type
			// that can be assigned to IBinarySerializableData; anything else throws during
			// construction.
			if( IsTaggedWithCustomAttribute( typeof( SaveAsBinary ), false ) ) {
				Type requiredIface = typeof( IBinarySerializableData );
				Type byteArray = typeof( byte[] );
				if(  ( ObjType != byteArray )
						&& ( ! IsIList )
						&& ( ! requiredIface.IsAssignableFrom( ObjType ) )
				) {
					throw new ApplicationException(
						String.Format(
							"Cannot save object of type '{0}' in binary form.  It must implement the"
							+ " {1} interface, be a byte array or be a general list.",
							ObjType.FullName,
							requiredIface.FullName
						)
					);
				}
				ShouldSaveAsBinary = true;
			}

			// Encryption is accepted only on string members; any other type throws.
			if( IsTaggedWithCustomAttribute( typeof( SerializeEncrypted ), false ) ) {
				if( ObjType != typeof( string ) ) {
					throw new ApplicationException( 
						String.Format(
							"Cannot save object of type '{0}' in encrypted form.",
							ObjType.FullName
						)
					);
				}
				ShouldEncrypt = true;
			}

			if( IsTaggedWithCustomAttribute( typeof( DateTimeFormatString ), false ) ) {
				object[] formatter = membInfo.GetCustomAttributes( 
					typeof( DateTimeFormatString ), 
					false 
				);
				// Only the first attribute instance is read; IsTaggedWithCustomAttribute already
				// returned true only for exactly one.
				DateTimeFormatter = ((DateTimeFormatString) formatter[ 0 ]).Formatter;
			}
		}

		#region Properties
		
		public object[] GetCustomAttributes( Type attrType, bool shouldInherit ) 
		{
			return _memberInfo.GetCustomAttributes( attrType, shouldInherit );
		}

		/// <summary>
		/// Returns true only when exactly one matching attribute exists, so both zero and two or
		/// more give false.
		/// </summary>
		public bool IsTaggedWithCustomAttribute( Type attrType, bool shouldInherit )
		{
			object[] list = GetCustomAttributes( attrType, shouldInherit );
			return( ( list != null ) && ( list.Length == 1 ) );
		}
		#endregion

		public Type ReflectedType
		{
			get
			{
				return _memberInfo.ReflectedType;
			}
		}

		public abstract void SetValue( object parentObj, object newFieldVal );

		public abstract object GetValue( object parentObj );

		/// <summary>
		/// The name of the field.
		/// </summary>
		public string FieldName
		{
			get
			{
				return _memberInfo.Name;
			}
		}

		/// <summary>
		/// With no attribute the answer is always false; otherwise the version pair is handed to
		/// the attribute's Defer.
		/// </summary>
		public bool DeferDeserialization( int major, int minor )
		{
			if( _deferInfo == null ) {
				// definitely can't be deferred!
				return false;
			}

			return _deferInfo.Defer( major, minor );
		}
	}
}
