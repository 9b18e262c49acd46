/*
 * Adapts one reflected field to the MemberPersistenceInfo contract. The field and its declared
 * type go to the base constructor, and SetValue and GetValue pass straight through to FieldInfo
 * using the parent object the caller supplies.
 */
using System.Reflection;

namespace SYRELIN.Utilities {
	[CannotPersist]
	internal class FieldPersistenceInfo : MemberPersistenceInfo {
		//------------------------------------------------------------------
		//
		//  public constructors
		//
		//------------------------------------------------------------------
		#region constructors
		public FieldPersistenceInfo(FieldInfo fldInfo, bool isTransient)
		  : base(fldInfo, fldInfo.FieldType, isTransient) {
			_fieldInfo = fldInfo;
		}
		#endregion
		//------------------------------------------------------------------
		//
		//  public methods
		//
		//------------------------------------------------------------------
		#region methods
		public override void SetValue(object parentObj, object newFieldVal) {
			// An instance field needs a non-null parentObj of the declaring type; FieldInfo
			// ignores it for a static field.
			_fieldInfo.SetValue(parentObj, newFieldVal);
		}
		public override object GetValue(object parentObj) {
			return _fieldInfo.GetValue(parentObj);
		}
		#endregion
		//------------------------------------------------------------------
		//
		//  private members
		//
		//------------------------------------------------------------------
		#region fields
		private readonly FieldInfo _fieldInfo;
		#endregion
	}
}
