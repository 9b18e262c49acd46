/*
 * Works out once, in the constructor, facts about a single type: whether its TypeDescriptor
 * converter turns it to and from string, which of the non-generic IList, ICollection and
 * IDictionary it implements (arrays count as lists), and whether CanDeserializeIntoExistingObj
 * holds. Readonly fields keep the results and the Is properties test them. UnknownType is built
 * from null, so all its facts stay at their defaults and IsUnknownType is true.
 */
using System;
using System.Collections;
using System.ComponentModel;
namespace SYRELIN.Utilities
{
	[CannotPersist]
	internal class TypePersistenceInfo
	{
		[Flags]
		public enum CollectionTypes
		{
			None = 0x00000000,
			List = 0x00000001,
			Collection = 0x00000002,
			Dictionary = 0x00000004,
		}

        #region Fields
        public readonly Type ObjType;
		public readonly TypeConverter StringTypeConverter;
		public readonly bool CanDeserializeIntoExistingObj;
		public readonly CollectionTypes ObjCollectionTypes = CollectionTypes.None;
		public static readonly TypePersistenceInfo UnknownType = new TypePersistenceInfo(null);
		#endregion
		#region Constructors
		public TypePersistenceInfo(Type objType)
		{
			ObjType = objType;
			if (ObjType != null)
			{
				StringTypeConverter = GetStringTypeConverter(objType);
				ObjCollectionTypes = GetCollectionType(objType);
				// Only reference types without a string converter qualify: a class with no
				// converter gives true, while int or string give false.
				CanDeserializeIntoExistingObj = StringTypeConverter == null && !objType.IsValueType;
			}
		}
		#endregion

		#region Methods
		public bool IsSimpleType { get { return StringTypeConverter != null; } }

		public static TypeConverter GetStringTypeConverter(Type objType)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(objType);
			if (converter != null && converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)))
			{
				return converter;
			}

			return null;
		}

		/// <summary>
		/// Flags add up: List&lt;int&gt; implements IList and ICollection, giving List|Collection
		/// (3), and Hashtable gives Collection|Dictionary (6).
		/// </summary>
		public static CollectionTypes GetCollectionType(Type objType)
		{
			CollectionTypes results = CollectionTypes.None;
			if (typeof(IList).IsAssignableFrom(objType) || objType.IsArray) results |= CollectionTypes.List;
			if (typeof(System.Collections.ICollection).IsAssignableFrom(objType)) results |= CollectionTypes.Collection;
			if (typeof(IDictionary).IsAssignableFrom(objType)) results |= CollectionTypes.Dictionary;
			return results;
		}

		public bool IsIList { get { return (ObjCollectionTypes & CollectionTypes.List) == CollectionTypes.List; } }
		public bool IsIDictionary { get { return (ObjCollectionTypes & CollectionTypes.Dictionary) == CollectionTypes.Dictionary; } }
		public bool IsICollection { get { return (ObjCollectionTypes & CollectionTypes.Collection) == CollectionTypes.Collection; } }

		public bool IsUnknownType
		{ get  { return ObjType == null || ObjType == typeof(Object); } }
        #endregion
    }
}
