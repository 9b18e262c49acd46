/*
 * Supplies this library's user-facing message texts by looking up keys in an embedded resource set
 * and caching each result in its own static field. Every public property or method goes through
 * LoadString, which goes through the shared ResourceManager that MyResourceManager creates on
 * first use. Each text is fetched at most once per backing field, the first time its getter runs.
 * Methods taking arguments format the cached template with String.Format, and the matching
 * _FormatString property returns the raw template. A lookup never throws out of this class: a
 * missing key or a resource failure becomes readable text that is cached like a real entry.
 */
using System;
using System.Text;
using System.Resources;
using System.Runtime.InteropServices;
using System.Reflection;

namespace SYRELIN.Utilities {
	/**
	 * @brief To avoid having to type 50 of the same boilerplates.
	 **/
	[ComVisible( false )]
	public static class FrameworkStrings
	{
		/// <summary>
		/// Shared by every lookup in the class; it stays null until MyResourceManager is first
		/// read, and all later reads get this same instance.
		/// </summary>
		static ResourceManager _resourceManager = null;
		/// <summary>
		/// Fallback template used by LoadString, where {0} receives the requested key and {1} the
		/// fixed resource file label.
		/// </summary>
		const string MissingResourceKeyMsg = "Missing resource key {0} in {1} resource file.";
		
		/// <summary>
		/// Builds the ResourceManager lazily, so merely referencing the class does no resource work
		/// until some text is actually requested.
		/// </summary>
		static ResourceManager MyResourceManager 
		{
			get
			{
				if( _resourceManager == null ) {
					// Resolving the assembly from typeof(FrameworkStrings) binds lookups to the
					// assembly that declares this class, whichever assembly the caller lives in.
					Assembly asm = Assembly.GetAssembly( typeof( FrameworkStrings ) );
					// The base name passed here must match the name under which the resources are
					// embedded; if it does not, GetString fails, and LoadString turns that failure
					// into its message text.
					_resourceManager = 
						new ResourceManager( 
								"PRIRADEX.CCL.Core.FrameworkStrings",
								asm
						) ;
				}
				return _resourceManager ;
			}
		}

		/// <summary>
		/// Resolves one key to display text and never throws: a found entry is returned, a key with
		/// no entry yields the formatted MissingResourceKeyMsg, and any exception yields its
		/// Message. Callers cache whatever comes back, so the fallback texts are cached exactly
		/// like real ones.
		/// </summary>
		private static string LoadString( string resKey ) 
		{
			string retVal = null ;
			try {
				// GetString resolves against the current UI culture with the usual fallback to
				// neutral resources, and returns null when no resource set holds the key.
				retVal = MyResourceManager.GetString( resKey ) ;
				if( retVal == null ) {
					// Example: LoadString("DequeueError") with no such entry returns "Missing
					// resource key DequeueError in FrameworkStrings resource file.", a string with
					// no format placeholders.
					retVal = 
						String.Format ( MissingResourceKeyMsg, 
								resKey,
								"FrameworkStrings"
						) ;
				}
			} catch( Exception allExceps ) {
				// Catches everything, including the failure raised when no resources exist under
				// the base name, so a lookup inside an error path cannot raise a second exception;
				// the exception text takes the place of the requested message.
				retVal = allExceps.Message ;
			}
			return retVal ;
		}

		/// <summary>
		/// Backing field pattern used throughout: null means not yet loaded, and after the first
		/// getter call it holds whatever LoadString returned. A missing key is therefore not
		/// retried later in the process.
		/// </summary>
		static string _CachedExceptionSecondaryErrorTitle = null;
		[ComVisible( false )]
		public static string CachedExceptionSecondaryErrorTitle
		{
			get
			{
				if( _CachedExceptionSecondaryErrorTitle == null ) {
					// The key string equals the property name, and this holds for every member
					// below; renaming a member without renaming its resource entry gives the
					// missing-key text.
					_CachedExceptionSecondaryErrorTitle = LoadString( "CachedExceptionSecondaryErrorTitle" );
				}
				return _CachedExceptionSecondaryErrorTitle;
			}
		}

		/// <summary>
		/// Loaded independently of the other call-stack strings; each property here has its own
		/// field and key, so reading one does not load any other.
		/// </summary>
		static string _CachedExceptionPrimaryCallStack = null;
		[ComVisible(false)]
		public static string CachedExceptionPrimaryCallStack
		{
			get
			{
				if (_CachedExceptionPrimaryCallStack == null)
				{
					_CachedExceptionPrimaryCallStack = LoadString("CachedExceptionPrimaryCallStack");
				}
				return _CachedExceptionPrimaryCallStack;
			}
		}

		/// <summary>
		/// Same lazy load; if the manager failed while loading an earlier string, this getter
		/// repeats the lookup and caches its own copy of the failure text.
		/// </summary>
		static string _CachedExceptionSecondaryCallStacksTitle = null;
		[ComVisible(false)]
		public static string CachedExceptionSecondaryCallStacksTitle
		{
			get
			{
				if (_CachedExceptionSecondaryCallStacksTitle == null)
				{
					_CachedExceptionSecondaryCallStacksTitle = LoadString("CachedExceptionSecondaryCallStacksTitle");
				}
				return _CachedExceptionSecondaryCallStacksTitle;
			}
		}

		/// <summary>
		/// Plain text with no arguments, so any braces in the resource entry are returned literally
		/// rather than being treated as placeholders.
		/// </summary>
		static string _DequeueError = null;
		[ComVisible(false)]
		public static string DequeueError
		{
			get
			{
				if (_DequeueError == null)
				{
					_DequeueError = LoadString("DequeueError");
				}
				return _DequeueError;
			}
		}

		/// <summary>
		/// Backing field for the template. The method reads it through
		/// ValueMustBeBetween_nn_FormatString, so calling the method is enough to load it. Example:
		/// ValueMustBeBetween_nn(1, 10) puts 1 at {0} and 10 at {1}. String.Format throws
		/// FormatException when the template refers to an index past the supplied arguments.
		/// </summary>
		static string _ValueMustBeBetween_nn = null;
		[ComVisible(false)]
		public static string ValueMustBeBetween_nn(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(ValueMustBeBetween_nn_FormatString,
				arg0,
				arg1
			);
		}
		/// <summary>
		/// Exposes the raw template so callers can format it themselves; this property and the
		/// method share one cached field.
		/// </summary>
		[ComVisible(false)]
		public static string ValueMustBeBetween_nn_FormatString
		{
			get
			{
				if (_ValueMustBeBetween_nn == null)
				{
					_ValueMustBeBetween_nn = LoadString("ValueMustBeBetween_nn");
				}
				return _ValueMustBeBetween_nn;
			}
		}

		/// <summary>
		/// Plain cached text looked up under its own key, kept separate from OnlyNumbersAllowed
		/// below.
		/// </summary>
		static string _OnlyIntegersAllowed = null;
		[ComVisible(false)]
		public static string OnlyIntegersAllowed
		{
			get
			{
				if (_OnlyIntegersAllowed == null)
				{
					_OnlyIntegersAllowed = LoadString("OnlyIntegersAllowed");
				}
				return _OnlyIntegersAllowed;
			}
		}

		/// <summary>
		/// Same lazy pattern as OnlyIntegersAllowed, but with its own key and field, so neither
		/// lookup loads the other.
		/// </summary>
		static string _OnlyNumbersAllowed = null;
		[ComVisible(false)]
		public static string OnlyNumbersAllowed
		{
			get
			{
				if (_OnlyNumbersAllowed == null)
				{
					_OnlyNumbersAllowed = LoadString("OnlyNumbersAllowed");
				}
				return _OnlyNumbersAllowed;
			}
		}

		/// <summary>
		/// One argument fills {0}. Value-type arguments are boxed because the parameter is object,
		/// and a null argument formats as an empty string.
		/// </summary>
		static string _FileNotFound_s = null;
		[ComVisible(false)]
		public static string FileNotFound_s(
			object   arg0
		)
		{
			return String.Format(FileNotFound_s_FormatString,
				arg0
			);
		}
		/// <summary>
		/// When the key is missing, the fallback text contains no placeholders, so FileNotFound_s
		/// returns it unchanged and drops its argument.
		/// </summary>
		[ComVisible(false)]
		public static string FileNotFound_s_FormatString
		{
			get
			{
				if (_FileNotFound_s == null)
				{
					_FileNotFound_s = LoadString("FileNotFound_s");
				}
				return _FileNotFound_s;
			}
		}

		/// <summary>
		/// Argument-free text, cached after the first read like the other plain properties.
		/// </summary>
		static string _ObjectNotFound = null;
		[ComVisible(false)]
		public static string ObjectNotFound
		{
			get
			{
				if (_ObjectNotFound == null)
				{
					_ObjectNotFound = LoadString("ObjectNotFound");
				}
				return _ObjectNotFound;
			}
		}

		/// <summary>
		/// Cached the first time it is read; later reads return the same reference without
		/// consulting the resources.
		/// </summary>
		static string _IllegalNumberText = null;
		[ComVisible(false)]
		public static string IllegalNumberText
		{
			get
			{
				if (_IllegalNumberText == null)
				{
					_IllegalNumberText = LoadString("IllegalNumberText");
				}
				return _IllegalNumberText;
			}
		}

		/// <summary>
		/// Plain text; the getter only reads resources while its field is still null.
		/// </summary>
		static string _OnlyValidWhileEnumerating = null;
		[ComVisible(false)]
		public static string OnlyValidWhileEnumerating
		{
			get
			{
				if (_OnlyValidWhileEnumerating == null)
				{
					_OnlyValidWhileEnumerating = LoadString("OnlyValidWhileEnumerating");
				}
				return _OnlyValidWhileEnumerating;
			}
		}

		/// <summary>
		/// Looked up under the key "UnknownFailure", independent of the ProgrammingError texts.
		/// </summary>
		static string _UnknownFailure = null;
		[ComVisible(false)]
		public static string UnknownFailure
		{
			get
			{
				if (_UnknownFailure == null)
				{
					_UnknownFailure = LoadString("UnknownFailure");
				}
				return _UnknownFailure;
			}
		}

		/// <summary>
		/// Example: DuplicateRemoteObject_s(x) formats x through its ToString into {0} of the
		/// cached template.
		/// </summary>
		static string _DuplicateRemoteObject_s = null;
		[ComVisible(false)]
		public static string DuplicateRemoteObject_s(
			object   arg0
		)
		{
			return String.Format(DuplicateRemoteObject_s_FormatString,
				arg0
			);
		}
		[ComVisible(false)]
		public static string DuplicateRemoteObject_s_FormatString
		{
			get
			{
				if (_DuplicateRemoteObject_s == null)
				{
					_DuplicateRemoteObject_s = LoadString("DuplicateRemoteObject_s");
				}
				return _DuplicateRemoteObject_s;
			}
		}

		/// <summary>
		/// Argument-free counterpart of ProgrammingError_s; the two use different keys and
		/// different fields.
		/// </summary>
		static string _ProgrammingError = null;
		[ComVisible(false)]
		public static string ProgrammingError
		{
			get
			{
				if (_ProgrammingError == null)
				{
					_ProgrammingError = LoadString("ProgrammingError");
				}
				return _ProgrammingError;
			}
		}

		/// <summary>
		/// Single-argument form, with its template cached separately from the plain
		/// ProgrammingError text above.
		/// </summary>
		static string _ProgrammingError_s = null;
		[ComVisible(false)]
		public static string ProgrammingError_s(
			object   arg0
		)
		{
			return String.Format(ProgrammingError_s_FormatString,
				arg0
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_s_FormatString
		{
			get
			{
				if (_ProgrammingError_s == null)
				{
					_ProgrammingError_s = LoadString("ProgrammingError_s");
				}
				return _ProgrammingError_s;
			}
		}

		/// <summary>
		/// Two-argument variant; it is distinct from ProgrammingError_ValuesMustBeEqual_fff, which
		/// has its own key and takes three arguments.
		/// </summary>
		static string _ProgrammingError_ValuesMustBeEqual_nn = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValuesMustBeEqual_nn(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(ProgrammingError_ValuesMustBeEqual_nn_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValuesMustBeEqual_nn_FormatString
		{
			get
			{
				if (_ProgrammingError_ValuesMustBeEqual_nn == null)
				{
					_ProgrammingError_ValuesMustBeEqual_nn = LoadString("ProgrammingError_ValuesMustBeEqual_nn");
				}
				return _ProgrammingError_ValuesMustBeEqual_nn;
			}
		}

		/// <summary>
		/// Three positional arguments; for example, (a, b, c) fill {0}, {1} and {2} in that order.
		/// </summary>
		static string _ProgrammingError_ValuesMustBeEqual_fff = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValuesMustBeEqual_fff(
			object   arg0,
			object   arg1,
			object   arg2
		)
		{
			return String.Format(ProgrammingError_ValuesMustBeEqual_fff_FormatString,
				arg0,
				arg1,
				arg2
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValuesMustBeEqual_fff_FormatString
		{
			get
			{
				if (_ProgrammingError_ValuesMustBeEqual_fff == null)
				{
					_ProgrammingError_ValuesMustBeEqual_fff = LoadString("ProgrammingError_ValuesMustBeEqual_fff");
				}
				return _ProgrammingError_ValuesMustBeEqual_fff;
			}
		}

		/// <summary>
		/// One argument into {0}; a template that uses only {0} formats without error.
		/// </summary>
		static string _ProgrammingError_ValueMustNotEqual_n = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValueMustNotEqual_n(
			object   arg0
		)
		{
			return String.Format(ProgrammingError_ValueMustNotEqual_n_FormatString,
				arg0
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValueMustNotEqual_n_FormatString
		{
			get
			{
				if (_ProgrammingError_ValueMustNotEqual_n == null)
				{
					_ProgrammingError_ValueMustNotEqual_n = LoadString("ProgrammingError_ValueMustNotEqual_n");
				}
				return _ProgrammingError_ValueMustNotEqual_n;
			}
		}

		/// <summary>
		/// Takes an object, so an enum value formats through its ToString, normally its member
		/// name.
		/// </summary>
		static string _ProgrammingError_InvalidEnum_e = null;
		[ComVisible(false)]
		public static string ProgrammingError_InvalidEnum_e(
			object   arg0
		)
		{
			return String.Format(ProgrammingError_InvalidEnum_e_FormatString,
				arg0
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_InvalidEnum_e_FormatString
		{
			get
			{
				if (_ProgrammingError_InvalidEnum_e == null)
				{
					_ProgrammingError_InvalidEnum_e = LoadString("ProgrammingError_InvalidEnum_e");
				}
				return _ProgrammingError_InvalidEnum_e;
			}
		}

		/// <summary>
		/// Two enum values fill {0} and {1}; arguments the template does not reference are ignored
		/// by String.Format.
		/// </summary>
		static string _ProgrammingError_EnumValsMustMatch_ee = null;
		[ComVisible(false)]
		public static string ProgrammingError_EnumValsMustMatch_ee(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(ProgrammingError_EnumValsMustMatch_ee_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_EnumValsMustMatch_ee_FormatString
		{
			get
			{
				if (_ProgrammingError_EnumValsMustMatch_ee == null)
				{
					_ProgrammingError_EnumValsMustMatch_ee = LoadString("ProgrammingError_EnumValsMustMatch_ee");
				}
				return _ProgrammingError_EnumValsMustMatch_ee;
			}
		}

		/// <summary>
		/// Two arguments, with the template cached under its own key separate from the enum-value
		/// variant above.
		/// </summary>
		static string _ProgrammingError_EnumTypesMustMatch_ss = null;
		[ComVisible(false)]
		public static string ProgrammingError_EnumTypesMustMatch_ss(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(ProgrammingError_EnumTypesMustMatch_ss_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_EnumTypesMustMatch_ss_FormatString
		{
			get
			{
				if (_ProgrammingError_EnumTypesMustMatch_ss == null)
				{
					_ProgrammingError_EnumTypesMustMatch_ss = LoadString("ProgrammingError_EnumTypesMustMatch_ss");
				}
				return _ProgrammingError_EnumTypesMustMatch_ss;
			}
		}

		/// <summary>
		/// Three-argument form that mirrors ProgrammingError_ValuesMustBeEqual_fff, but uses its
		/// own key and cache.
		/// </summary>
		static string _ProgrammingError_ValuesMustNotBeEqual_fff = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValuesMustNotBeEqual_fff(
			object   arg0,
			object   arg1,
			object   arg2
		)
		{
			return String.Format(ProgrammingError_ValuesMustNotBeEqual_fff_FormatString,
				arg0,
				arg1,
				arg2
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValuesMustNotBeEqual_fff_FormatString
		{
			get
			{
				if (_ProgrammingError_ValuesMustNotBeEqual_fff == null)
				{
					_ProgrammingError_ValuesMustNotBeEqual_fff = LoadString("ProgrammingError_ValuesMustNotBeEqual_fff");
				}
				return _ProgrammingError_ValuesMustNotBeEqual_fff;
			}
		}

		/// <summary>
		/// Example: (12, 10) places 12 at {0} and 10 at {1}; no comparison happens here, the values
		/// are only formatted.
		/// </summary>
		static string _ProgrammingError_ValueNotLessThanMax_nn = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValueNotLessThanMax_nn(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(ProgrammingError_ValueNotLessThanMax_nn_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValueNotLessThanMax_nn_FormatString
		{
			get
			{
				if (_ProgrammingError_ValueNotLessThanMax_nn == null)
				{
					_ProgrammingError_ValueNotLessThanMax_nn = LoadString("ProgrammingError_ValueNotLessThanMax_nn");
				}
				return _ProgrammingError_ValueNotLessThanMax_nn;
			}
		}

		/// <summary>
		/// Two arguments formatted positionally; the method performs no range check itself.
		/// </summary>
		static string _ProgrammingError_ValueNotGreaterThanMin_nn = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValueNotGreaterThanMin_nn(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(ProgrammingError_ValueNotGreaterThanMin_nn_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValueNotGreaterThanMin_nn_FormatString
		{
			get
			{
				if (_ProgrammingError_ValueNotGreaterThanMin_nn == null)
				{
					_ProgrammingError_ValueNotGreaterThanMin_nn = LoadString("ProgrammingError_ValueNotGreaterThanMin_nn");
				}
				return _ProgrammingError_ValueNotGreaterThanMin_nn;
			}
		}

		/// <summary>
		/// Same shape as ProgrammingError_ValueNotLessThanMax_nn, with its own key and field.
		/// </summary>
		static string _ProgrammingError_ValueNotLessThanOrEqualMax_nn = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValueNotLessThanOrEqualMax_nn(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(ProgrammingError_ValueNotLessThanOrEqualMax_nn_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValueNotLessThanOrEqualMax_nn_FormatString
		{
			get
			{
				if (_ProgrammingError_ValueNotLessThanOrEqualMax_nn == null)
				{
					_ProgrammingError_ValueNotLessThanOrEqualMax_nn = LoadString("ProgrammingError_ValueNotLessThanOrEqualMax_nn");
				}
				return _ProgrammingError_ValueNotLessThanOrEqualMax_nn;
			}
		}

		/// <summary>
		/// Two positional arguments; the template is loaded when either the method or its
		/// _FormatString property is first used.
		/// </summary>
		static string _ProgrammingError_ValueNotGreaterThanOrEqualMin_nn = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValueNotGreaterThanOrEqualMin_nn(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(ProgrammingError_ValueNotGreaterThanOrEqualMin_nn_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValueNotGreaterThanOrEqualMin_nn_FormatString
		{
			get
			{
				if (_ProgrammingError_ValueNotGreaterThanOrEqualMin_nn == null)
				{
					_ProgrammingError_ValueNotGreaterThanOrEqualMin_nn = LoadString("ProgrammingError_ValueNotGreaterThanOrEqualMin_nn");
				}
				return _ProgrammingError_ValueNotGreaterThanOrEqualMin_nn;
			}
		}

		/// <summary>
		/// Example: (15, 0, 10) gives {0}=15, {1}=0 and {2}=10; which slot means what depends only
		/// on the resource template.
		/// </summary>
		static string _ProgrammingError_ValueOutsideRange_nnn = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValueOutsideRange_nnn(
			object   arg0,
			object   arg1,
			object   arg2
		)
		{
			return String.Format(ProgrammingError_ValueOutsideRange_nnn_FormatString,
				arg0,
				arg1,
				arg2
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValueOutsideRange_nnn_FormatString
		{
			get
			{
				if (_ProgrammingError_ValueOutsideRange_nnn == null)
				{
					_ProgrammingError_ValueOutsideRange_nnn = LoadString("ProgrammingError_ValueOutsideRange_nnn");
				}
				return _ProgrammingError_ValueOutsideRange_nnn;
			}
		}

		/// <summary>
		/// Two arguments; a collection passed as the second argument formats through its own
		/// ToString.
		/// </summary>
		static string _ProgrammingError_ValueNotOneOf_ns = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValueNotOneOf_ns(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(ProgrammingError_ValueNotOneOf_ns_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValueNotOneOf_ns_FormatString
		{
			get
			{
				if (_ProgrammingError_ValueNotOneOf_ns == null)
				{
					_ProgrammingError_ValueNotOneOf_ns = LoadString("ProgrammingError_ValueNotOneOf_ns");
				}
				return _ProgrammingError_ValueNotOneOf_ns;
			}
		}

		/// <summary>
		/// One argument into {0}; it is cached separately from the ProgrammingError texts.
		/// </summary>
		static string _SwitchCaseError_s = null;
		[ComVisible(false)]
		public static string SwitchCaseError_s(
			object   arg0
		)
		{
			return String.Format(SwitchCaseError_s_FormatString,
				arg0
			);
		}
		[ComVisible(false)]
		public static string SwitchCaseError_s_FormatString
		{
			get
			{
				if (_SwitchCaseError_s == null)
				{
					_SwitchCaseError_s = LoadString("SwitchCaseError_s");
				}
				return _SwitchCaseError_s;
			}
		}

		/// <summary>
		/// Plain text that takes no file name; the one-argument file message is FileNotFound_s.
		/// </summary>
		static string _UnableToLoadFile = null;
		[ComVisible(false)]
		public static string UnableToLoadFile
		{
			get
			{
				if (_UnableToLoadFile == null)
				{
					_UnableToLoadFile = LoadString("UnableToLoadFile");
				}
				return _UnableToLoadFile;
			}
		}

		/// <summary>
		/// One argument into {0} of the cached template.
		/// </summary>
		static string _KeywordNotFound_s = null;
		[ComVisible(false)]
		public static string KeywordNotFound_s(
			object   arg0
		)
		{
			return String.Format(KeywordNotFound_s_FormatString,
				arg0
			);
		}
		[ComVisible(false)]
		public static string KeywordNotFound_s_FormatString
		{
			get
			{
				if (_KeywordNotFound_s == null)
				{
					_KeywordNotFound_s = LoadString("KeywordNotFound_s");
				}
				return _KeywordNotFound_s;
			}
		}

		/// <summary>
		/// Two arguments; passing an exception object formats it through its ToString.
		/// </summary>
		static string _FunctionFailedWithTheFollowingException_ss = null;
		[ComVisible(false)]
		public static string FunctionFailedWithTheFollowingException_ss(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(FunctionFailedWithTheFollowingException_ss_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string FunctionFailedWithTheFollowingException_ss_FormatString
		{
			get
			{
				if (_FunctionFailedWithTheFollowingException_ss == null)
				{
					_FunctionFailedWithTheFollowingException_ss = LoadString("FunctionFailedWithTheFollowingException_ss");
				}
				return _FunctionFailedWithTheFollowingException_ss;
			}
		}

		/// <summary>
		/// One argument; it shares no cache with FunctionFailedWithTheFollowingException_ss.
		/// </summary>
		static string _UncaughtException_s = null;
		[ComVisible(false)]
		public static string UncaughtException_s(
			object   arg0
		)
		{
			return String.Format(UncaughtException_s_FormatString,
				arg0
			);
		}
		[ComVisible(false)]
		public static string UncaughtException_s_FormatString
		{
			get
			{
				if (_UncaughtException_s == null)
				{
					_UncaughtException_s = LoadString("UncaughtException_s");
				}
				return _UncaughtException_s;
			}
		}

		/// <summary>
		/// Three positional arguments, {0} to {2}.
		/// </summary>
		static string _ConverterFormatError_sss = null;
		[ComVisible(false)]
		public static string ConverterFormatError_sss(
			object   arg0,
			object   arg1,
			object   arg2
		)
		{
			return String.Format(ConverterFormatError_sss_FormatString,
				arg0,
				arg1,
				arg2
			);
		}
		[ComVisible(false)]
		public static string ConverterFormatError_sss_FormatString
		{
			get
			{
				if (_ConverterFormatError_sss == null)
				{
					_ConverterFormatError_sss = LoadString("ConverterFormatError_sss");
				}
				return _ConverterFormatError_sss;
			}
		}

		/// <summary>
		/// One argument into {0}; an integer index is boxed by the object parameter.
		/// </summary>
		static string _ArrayElementHasUnknownType_n = null;
		[ComVisible(false)]
		public static string ArrayElementHasUnknownType_n(
			object   arg0
		)
		{
			return String.Format(ArrayElementHasUnknownType_n_FormatString,
				arg0
			);
		}
		[ComVisible(false)]
		public static string ArrayElementHasUnknownType_n_FormatString
		{
			get
			{
				if (_ArrayElementHasUnknownType_n == null)
				{
					_ArrayElementHasUnknownType_n = LoadString("ArrayElementHasUnknownType_n");
				}
				return _ArrayElementHasUnknownType_n;
			}
		}

		/// <summary>
		/// Two arguments into {0} and {1}.
		/// </summary>
		static string _AdditionalError_ss = null;
		[ComVisible(false)]
		public static string AdditionalError_ss(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(AdditionalError_ss_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string AdditionalError_ss_FormatString
		{
			get
			{
				if (_AdditionalError_ss == null)
				{
					_AdditionalError_ss = LoadString("AdditionalError_ss");
				}
				return _AdditionalError_ss;
			}
		}

		/// <summary>
		/// Three positional arguments with their own key, unrelated to the other exception texts.
		/// </summary>
		static string _TargetInvocationException_sss = null;
		[ComVisible(false)]
		public static string TargetInvocationException_sss(
			object   arg0,
			object   arg1,
			object   arg2
		)
		{
			return String.Format(TargetInvocationException_sss_FormatString,
				arg0,
				arg1,
				arg2
			);
		}
		[ComVisible(false)]
		public static string TargetInvocationException_sss_FormatString
		{
			get
			{
				if (_TargetInvocationException_sss == null)
				{
					_TargetInvocationException_sss = LoadString("TargetInvocationException_sss");
				}
				return _TargetInvocationException_sss;
			}
		}

		/// <summary>
		/// Two arguments. This is a separate key from the missing-key fallback built inside
		/// LoadString.
		/// </summary>
		static string _StringLookupFailed_ss = null;
		[ComVisible(false)]
		public static string StringLookupFailed_ss(
			object   arg0,
			object   arg1
		)
		{
			return String.Format(StringLookupFailed_ss_FormatString,
				arg0,
				arg1
			);
		}
		[ComVisible(false)]
		public static string StringLookupFailed_ss_FormatString
		{
			get
			{
				if (_StringLookupFailed_ss == null)
				{
					_StringLookupFailed_ss = LoadString("StringLookupFailed_ss");
				}
				return _StringLookupFailed_ss;
			}
		}

		/// <summary>
		/// One argument; the last of the cached messages, following the same load-once pattern as
		/// all the others.
		/// </summary>
		static string _ProgrammingError_ValueMustNotBeNull_s = null;
		[ComVisible(false)]
		public static string ProgrammingError_ValueMustNotBeNull_s(
			object   arg0
		)
		{
			return String.Format(ProgrammingError_ValueMustNotBeNull_s_FormatString,
				arg0
			);
		}
		[ComVisible(false)]
		public static string ProgrammingError_ValueMustNotBeNull_s_FormatString
		{
			get
			{
				if (_ProgrammingError_ValueMustNotBeNull_s == null)
				{
					_ProgrammingError_ValueMustNotBeNull_s = LoadString("ProgrammingError_ValueMustNotBeNull_s");
				}
				return _ProgrammingError_ValueMustNotBeNull_s;
			}
		}
	}
}
