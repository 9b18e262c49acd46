/*
 * Static reflection helpers for checking and gathering implemented interfaces, reading custom
 * attributes (inherited ones included) from members or an object's runtime type, collecting
 * members that carry an attribute, rendering method, event and type signatures as C#-like text,
 * locating interface methods by name and argument values, finding fields and properties up the
 * base-type chain, and reading values along a dotted member path. The signature builders share
 * BuildGenericSignature, and every attribute lookup ends in GetCustomAttributes with inherit true.
 * Both GetIFaceMethod overloads rely on FindIFaceMethod and throw when it finds nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Collections;
namespace SYRELIN.Utilities
{
	public sealed class ReflectionUtils
	{
		#region Methods
		/// <summary>
		/// True when objectType equals interfaceType or appears in GetInterfaces, which already
		/// includes interfaces inherited from base types and other interfaces; a null objectType
		/// gives false.
		/// </summary>
		public static bool ImplementsInterface(Type objectType, Type interfaceType)
		{
			if(objectType == null)
			{
				return false;
			}
			else if(objectType == interfaceType)
			{
				return true;
			}
			else
			{
				Type[] interfaces = objectType.GetInterfaces();
				foreach( Type t in interfaces)
				{
					if(t == interfaceType)
					{
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Adds each interface of type once, keeping entries already in interfaceList, then
		/// recurses into those interfaces; interfaceList must not be null.
		/// </summary>
		public static void GetAllInterfaces(Type type, ref List<Type> interfaceList)
		{
			Type[] interfaces = type.GetInterfaces();
			if (interfaces != null && interfaces.Length > 0)
			{
				foreach (Type i in interfaces)
				{
					if (interfaceList.Contains(i) == false)
					{
						interfaceList.Add(i);
					}
				}

				// Go look at the interfaces themselves
				foreach (Type i in interfaces)
				{
					GetAllInterfaces(i, ref interfaceList);
				}
			}
		}
		/// <summary>
		/// The as cast gives null rather than throwing when the returned array is not a T[].
		/// </summary>
		public static T[] GetInstanceAttributes<T>(ICustomAttributeProvider provider)
		{
			return GetInstanceAttributes(provider, typeof(T)) as T[];
		}
		public static object[] GetInstanceAttributes(ICustomAttributeProvider provider, Type attribute)
		{
			return provider.GetCustomAttributes(attribute, true);
		}
		public static T[] GetInstanceAttributes<T>(object o)
		{
			return GetInstanceAttributes(o, typeof(T)) as T[];
		}
		public static object GetInstanceAttributes(object o, Type attribute)
		{
			return o.GetType().GetCustomAttributes(attribute, true);
		}
		public static T GetSingleInstanceAttribute<T>(ICustomAttributeProvider provider)
		{
			return (T) GetSingleInstanceAttribute(provider, typeof(T));
		}
		/// <summary>
		/// Takes the first attribute GetCustomAttributes returns, or null when there is none.
		/// </summary>
		public static object GetSingleInstanceAttribute(ICustomAttributeProvider provider, Type attribute)
		{
			object[] attribs = GetInstanceAttributes(provider, attribute);
			if (attribs != null && attribs.Length>0)
				return attribs[0];
			return null;
		}
		public static T GetSingleInstanceAttribute<T>(object o)
		{
			return (T) GetSingleInstanceAttribute(o, typeof(T));
		}
		public static object GetSingleInstanceAttribute(object o, Type attribute)
		{
			// The object overload returns its array typed as object, hence the cast; attributes
			// are read from o's runtime type, not from a member.
			object[] attribs = GetInstanceAttributes(o, attribute) as object[];

			if (attribs != null && attribs.Length>0)
				return attribs[0];
			return null;
		}
		/// <summary>
		/// Maps each public or non-public instance property of t carrying a T attribute to its
		/// first such attribute; static properties are skipped, private ones declared on base
		/// classes are not returned by GetProperties, and finding none throws instead of returning
		/// an empty dictionary.
		/// </summary>
		public static Dictionary<PropertyInfo, T> ExtractPropertiesWithAttribute<T>(Type t) where T: Attribute
		{
			Dictionary<PropertyInfo, T> results = new Dictionary<PropertyInfo, T>();

			PropertyInfo[] properties = t.GetProperties( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			foreach (PropertyInfo propertyInfo in properties)
			{
				T attrib = GetSingleInstanceAttribute<T>(propertyInfo) as T;
				if(attrib != null)
				{
					results.Add(propertyInfo, attrib);
				}
			}

			if (results.Count == 0)
				throw new Exception(string.Format("Type {0} is not decorated with any {1} attributes.", 
				                                  t.FullName, typeof(T).Name));

			return results;
		}
		/// <summary>
		/// Field counterpart of ExtractPropertiesWithAttribute, with the same flags, the same
		/// first-attribute choice and the same throw when nothing matches.
		/// </summary>
		public static Dictionary<FieldInfo, T> ExtractFieldsWithAttribute<T>(Type t) where T : Attribute
		{
			Dictionary<FieldInfo, T> results = new Dictionary<FieldInfo, T>();

			FieldInfo[] fields = t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			foreach (FieldInfo fieldInfo in fields)
			{
				T attrib = GetSingleInstanceAttribute<T>(fieldInfo) as T;
				if (attrib != null)
				{
					results.Add(fieldInfo, attrib);
				}
			}

			if (results.Count == 0)
				throw new Exception(string.Format("Type {0} is not decorated with any {1} attributes.",
												  t.FullName, typeof(T).Name));

			return results;
		}
		/// <summary>
		/// Joins parameters with ", " as type and name pairs, or names only when
		/// includeTypeQualifiers is false; no parameters gives null. Example: (int a, out string b)
		/// with qualifiers gives "Int32 a, out String b".
		/// </summary>
		public static string BuildArgumentList(MethodInfo mi, 
		                                       bool includeTypeQualifiers)
		{
			ParameterInfo[] pInfos = mi.GetParameters();
			System.Text.StringBuilder argList = new System.Text.StringBuilder();
			
			foreach(ParameterInfo pInfo in pInfos)
			{
				string typeName = pInfo.ParameterType.Name;
				
				// Out parameters are by-ref types too, so this test must precede IsByRef or they
				// would be labelled ref; the & that marks a by-ref type name is stripped.
				if(pInfo.IsOut)
				{
					typeName = "out " + pInfo.ParameterType.Name.Replace("&",null);
				}
				// Handle ref keyword
				else if(pInfo.ParameterType.IsByRef)
				{
					typeName = "ref " + pInfo.ParameterType.Name.Replace("&",null);
				}
				
				// Handle Generics.
				else if(pInfo.ParameterType.IsGenericType)
				{
					// Reached only for non-by-ref types, so a ref or out generic parameter keeps
					// its arity form, such as "ref List`1".
					typeName= BuildGenericSignature(pInfo.ParameterType);
				}
				
				if(includeTypeQualifiers)
				{
					argList.AppendFormat(argList.Length == 0 ? 
					                     "{0} {1}" : ", {0} {1}" , typeName, pInfo.Name); 
				}
				else
				{
					argList.AppendFormat(argList.Length == 0 ? "{0}" : ", {0}" , pInfo.Name); 
				}
			}
			
			return (argList.Length == 0) ? null : argList.ToString();
			
		}
		/// <summary>
		/// Formats "return name (args)"; a null argument list formats as empty, so a parameterless
		/// void method M gives "void M ()", and int Add(int a, int b) gives "Int32 Add (Int32 a,
		/// Int32 b)".
		/// </summary>
		public static string BuildMethodSignature(MethodInfo mi)
		{
			string argList = BuildArgumentList(mi, true);
			string returnType;
			
			if (mi.ReturnType.IsGenericType )
			{
				returnType = BuildGenericSignature(mi.ReturnType);
			}
			
			else
			{
				returnType = ( mi.ReturnType.Equals(typeof(void)) ) ?
					           mi.ReturnType.Name.ToLower() : mi.ReturnType.Name ;
			}
			
			return string.Format("{0} {1} ({2})" , returnType , mi.Name, argList);
			
		}

		/// <summary>
		/// Uses the same naming rule as a method's return type: generic types via
		/// BuildGenericSignature, void lowercased, anything else by its short Name.
		/// </summary>
		public static string BuildTypeString(Type type)
		{
			if(type.IsGenericType )
			{
				return BuildGenericSignature(type);
			}
			else
			{
				return ( type.Equals(typeof(void)) ) ?
					   type.Name.ToLower() : type.Name ;
			}	
		}

		/// <summary>
		/// An event's MemberType is MemberTypes.Event, so the first word is "event", e.g. "event
		/// EventHandler Changed".
		/// </summary>
		public static string BuildEventSignature(EventInfo eventInfo)
		{
			return string.Format("{0} {1} {2}" , eventInfo.MemberType.ToString().ToLower(), eventInfo.EventHandlerType.Name, eventInfo.Name);
		}
		/// <summary>
		/// Collects public static const values, including those declared on base classes through
		/// FlattenHierarchy; for an enum type this yields its members' values, boxed as the enum.
		/// </summary>
		public static object[] GetAllConstantValues(Type t)
		{
			ArrayList al = new ArrayList();
			
			FieldInfo[] fis = t.GetFields(BindingFlags.FlattenHierarchy| BindingFlags.Static | BindingFlags.Public);
			foreach(FieldInfo fi in fis)
			{
				if(fi.IsLiteral && !fi.IsInitOnly )
				{
					al.Add(fi.GetValue(null));
				}
			}
			
			return al.ToArray(typeof(object)) as object[];
		}
		public static InterfaceMapping? GetInterfaceMap<T, I>() where T : class where I : class
		{
			return GetInterfaceMap( typeof(T), typeof(I));
		}
		/// <summary>
		/// Returns null instead of throwing when interfaceType is not an interface;
		/// Type.GetInterfaceMap still throws if classType does not implement it.
		/// </summary>
		public static InterfaceMapping? GetInterfaceMap( Type classType, Type interfaceType)
		{
			if(interfaceType.IsInterface)
				return classType.GetInterfaceMap(interfaceType);
			return null;
		}
		/// <summary>
		/// Gets the reflected interface method from a single I-face.
		/// </summary>
		/// <param name="ifaceType">Type of the iface.</param>
		/// <param name="methodName">Name of the method.</param>
		/// <param name="args">The args.</param>
		/// <returns></returns>
		public static System.Reflection.MethodInfo GetIFaceMethod(Type ifaceType, string methodName, object[] args)
		{
			Debugging.Assert(ifaceType != null);
			Debugging.Assert(!string.IsNullOrEmpty(methodName));

			// Searches ifaceType itself first, then the interfaces it extends in GetInterfaces
			// order, because GetMethod on an interface sees only members declared on it.
			System.Reflection.MethodInfo mi = FindIFaceMethod(ifaceType, methodName, args) ??
				FindIFaceMethod(ifaceType.GetInterfaces(), methodName, args);

			if (mi == null)
			{
				throw new MissingMethodException(ifaceType.FullName, methodName);
			}

            return mi;
		}
		/// <summary>
		/// Gets the reflected interface method from multiple I-faces.
		/// </summary>
		/// <param name="ifaceTypesToCheck">The iface types to check.</param>
		/// <param name="methodName">Name of the method.</param>
		/// <param name="args">The args.</param>
		/// <returns></returns>
		public static System.Reflection.MethodInfo GetIFaceMethod(Type[] ifaceTypesToCheck, 
			string methodName, object[] args)
		{
			Debugging.Assert(ifaceTypesToCheck != null && ifaceTypesToCheck.Length > 0);
			Debugging.Assert(!string.IsNullOrEmpty(methodName));

			// Interfaces are tried in array order and the first match wins; the exception text is
			// built from the candidates by ContainerUtils.ToCsvString.
			System.Reflection.MethodInfo mi = FindIFaceMethod(ifaceTypesToCheck, methodName, args);

			if (mi == null)
			{
				string possibleIFaces = ContainerUtils.ToCsvString(ifaceTypesToCheck);
				
				throw new MissingMethodException(possibleIFaces, methodName);
			}

			return mi;
		}
		/// <summary>
		/// Finds the interface method.
		/// </summary>
		/// <param name="possibleIfaces">The possible interfaces.</param>
		/// <param name="methodName">Name of the method.</param>
		/// <param name="args">The args.</param>
		/// <returns></returns>
		public static MethodInfo FindIFaceMethod(Type[] possibleIfaces, 
			                                     string methodName, 
		                                         object[] args)
		{
			// A null or empty list returns null before methodName is checked.
			if (possibleIfaces == null || possibleIfaces.Length == 0)
				return null;

			Debugging.Assert(!string.IsNullOrEmpty(methodName));

			MethodInfo result = null;

			foreach (Type iface in possibleIfaces)
			{
				result = FindIFaceMethod(iface, methodName, args);
				if (result != null)
					break;
			}

			return result;
		}
		/// <summary>
		/// Finds the interface method.
		/// </summary>
		/// <param name="ifaceType">Type of the iface.</param>
		/// <param name="methodName">Name of the method.</param>
		/// <param name="args">The args.</param>
		/// <returns></returns>
		private static MethodInfo FindIFaceMethod(Type ifaceType, 
		                                          string methodName, 
		                                          object[] args)
		{
			Debugging.Assert(ifaceType != null);
			Debugging.Assert(!string.IsNullOrEmpty(methodName));
			
			// Resolution runs in three steps: by name alone, then by argument types, then a scan
			// that throws if a same-named method exists that neither lookup matched. A null result
			// therefore means ifaceType shows no public method of that name.
			MethodInfo mi = null;

			try
			{
				// GetMethod by name throws AmbiguousMatchException for overloads; that case is
				// tolerated when ExceptionUtils.IsPrimarilyA reports it, leaving mi null for the
				// typed lookup below, and any other exception is rethrown.
				mi = ifaceType.GetMethod(methodName);
			}

			catch(Exception e)
			{
				if(!ExceptionUtils.IsPrimarilyA(typeof(AmbiguousMatchException), e))
				{
					throw;
				}
			}

			if (mi == null)
			{
				// Each argument contributes its runtime type, a null one typeof(object), and null
				// args means no parameters. Example: { 5, null } gives { Int32, Object }.
				Type[] types = new Type[args != null ? args.Length : 0];

				if (args != null)
				{
					int t= 0;
					foreach (object o in args)
					{
						types[t++] = o != null ? o.GetType() : typeof(object);
					}
				}

				mi = ifaceType.GetMethod(methodName, types);
			}

			if (mi == null)
			{
				// Could the method name actually exist but contain
				// ref or out parameters?
				MethodInfo[] mia = ifaceType.GetMethods();
				foreach (MethodInfo m in mia)
				{
					if (m.Name == methodName)
					{
						throw new ApplicationException(
							string.Format(
							"Problem looking up method {0}.{1}.{2}" +
							"The method exists but probably contains ref or out arguements and is overloaded.",
							ifaceType.FullName, methodName, Environment.NewLine));
								
					}
				}
			}

			return mi;
		}
		/// <summary>
		/// Tries bindFlags, then bindFlags plus IgnoreCase if requested, and with recurseHierarchy
		/// moves to BaseType until a match or System.Object. Walking base types reaches private
		/// fields of base classes, which GetField on the derived type does not return. Without
		/// recursion the loop body runs once.
		/// </summary>
		public static FieldInfo FindField( Type parentType, string fieldName, BindingFlags bindFlags, bool recurseHierarchy, bool ignoreCase)
		{
			bool recurse = recurseHierarchy;
			FieldInfo field = null;
            
			do
			{
				BindingFlags flags = bindFlags;
				field = parentType.GetField( fieldName, flags);
				if (field == null && ignoreCase)
				{
					flags |= BindingFlags.IgnoreCase;
					field = parentType.GetField( fieldName, flags);
				}

				if(field != null || parentType == typeof(object))
				{
					recurse = false;
				}

				else
				{
					parentType = parentType.BaseType;
				}
			}
			while( recurse);

			return field;
		}
		/// <summary>
		/// Same search as FindField, applied to properties.
		/// </summary>
		public static PropertyInfo FindProperty(Type parentType, string propertyName, BindingFlags bindFlags, 
		                                        bool recurseHierarchy, bool ignoreCase)
		{
			bool recurse = recurseHierarchy;
			PropertyInfo prop = null;
            
			do
			{
				BindingFlags flags = bindFlags;
				prop = parentType.GetProperty( propertyName, flags);
				if (prop == null && ignoreCase)
				{
					flags |= BindingFlags.IgnoreCase;
					prop = parentType.GetProperty( propertyName, flags);
				}

				if(prop != null || parentType == typeof(object))
				{
					recurse = false;
				}

				else
				{
					parentType = parentType.BaseType;
				}
			}
			while(recurse);

			return prop;
		}
		/// <summary>
		/// Unlike ExtractPropertiesWithAttribute, looks only at public properties, static ones
		/// included, returns just the PropertyInfo, and gives an empty array when nothing matches.
		/// </summary>
		public static PropertyInfo[] GetAllPropertiesWithAttribute(Type objectType, Type attributeType)
		{
			List<PropertyInfo> pInfos = new List<PropertyInfo>();

			// Get All properties
			PropertyInfo[] objectProps = objectType.GetProperties();
			foreach (PropertyInfo objectProp in objectProps)
			{
				object attribute = GetSingleInstanceAttribute(objectProp, attributeType);
				if (attribute != null)
				{
					pInfos.Add(objectProp);
				}
			}

			return pInfos.ToArray();
		}
		public static object GetPropertyValue(object obj, string dotNotationPropertyName)
		{
			return GetPropertyValue(obj, dotNotationPropertyName, BindingFlags.Instance | BindingFlags.Public);
		}
		/// <summary>
		/// Splits on dots, dropping empty segments so "A..B" reads as "A.B"; a path of only dots
		/// leaves an empty list, which GetPropertyValueRecursive rejects.
		/// </summary>
		public static object GetPropertyValue(object obj, string dotNotationPropertyName, BindingFlags bindingFlags)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj", "Object being inspected cannot be null.");
			}

			if (string.IsNullOrEmpty(dotNotationPropertyName))
			{
				throw new ArgumentNullException("dotNotationPropertyName", "Property to be found cannot be null or empty.");
			}

			string[] props = dotNotationPropertyName.Split(new string[] {"."}, StringSplitOptions.RemoveEmptyEntries);

			return GetPropertyValueRecursive(obj,
				new List<string> (props), bindingFlags);

		}
		/// <summary>
		/// Resolves the first segment on obj's runtime type, then recurses with its value and the
		/// remaining segments, e.g. "Owner.Name" reads obj.Owner and then its Name. A null value
		/// partway throws ArgumentNullException. The list is shortened in place, so callers pass a
		/// copy.
		/// </summary>
		private static object GetPropertyValueRecursive(object obj, IList<string> path, BindingFlags bindingFlags)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj", "Object being inspected cannot be null.");

			}

			if (path == null || path.Count == 0)
			{
				throw new ArgumentNullException("path", "Path to property cannot be empty.");
			}


			// Try first properties, then the backing fields.
			PropertyInfo pi = obj.GetType().GetProperty(path[0], bindingFlags);
			// When both a property and a field have the name, the property value is used.
			FieldInfo fi = obj.GetType().GetField(path[0], bindingFlags);

			if (pi == null && fi == null)
			{
				throw new Exception(string.Format("Property or field '{0}' cannot be found.", path[0]));
				
			}

			object valueObj = pi != null ? pi.GetValue(obj, null)
				                         : fi.GetValue(obj);

			if (path.Count > 1)
			{
				path.RemoveAt(0);
				return GetPropertyValueRecursive(valueObj, path, bindingFlags);
			}

			return valueObj;

		}
		/// <summary>
		/// Expects a generic type name such as "Dictionary`2". Each argument is named by its full
		/// name, by this signature when it is generic itself, or by its own name when it is a type
		/// parameter.
		/// </summary>
		private static string BuildGenericSignature(Type parameter)
		{
			// A generic type's Name carries its argument count after a backtick: "Dictionary`2"
			// splits into "Dictionary" and 2.
			string[] typeName = parameter.Name.Split('`');
			int genericTypeArgCount = int.Parse(typeName[1]);

			string[] genericParams = new string[genericTypeArgCount];

			// genericParams is freshly allocated, so its first element is null and formats as
			// empty, leaving "Dictionary<".
			string parameterName = string.Format("{0}<{1}", typeName[0], genericParams[0]); 

			Type[] genericArgs = parameter.GetGenericArguments();

			// Example: Dictionary<string, List<int>> gives "Dictionary<System.String,
			// List<System.Int32>>", with the outer name short and non-generic arguments by full
			// name.
			for(int i =0; i < genericTypeArgCount; i++)
			{
				string argName = genericArgs[i].IsGenericType ? BuildGenericSignature(genericArgs[i]) : genericArgs[i].FullName ?? genericArgs[i].Name;
				parameterName += (i==0) ? string.Format("{0}", argName) : 
					                      string.Format(", {0}" , argName);
			}

			parameterName += ">" ;

			return parameterName;
		}
		#endregion
	}
}
