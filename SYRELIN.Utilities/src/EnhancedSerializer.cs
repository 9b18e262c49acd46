using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace SYRELIN.Utilities
{
    /// <summary>
    /// Writes an object graph as XML and reads it back, using the persistence rules that
    /// ObjGraphPersistenceInfo gathers from the persistence attributes: each object's members are
    /// elements named after the member, each object carries the version it was written with,
    /// simple values are text through their string converter, lists hold Item elements and
    /// dictionaries Entry elements with a Key and a Value. A value whose type differs from the
    /// declared one carries a type attribute; a null carries null="1".
    /// </summary>
    public static class EnhancedSerializer
    {
        const string RootElementName = "Root";
        const string TypeAttribute = "type";
        const string NullAttribute = "null";
        const string VersionAttribute = "version";

        #region Public Methods

        public static void Serialize(string path, object obj)
        {
            Debugging.Assert(!String.IsNullOrEmpty(path));
            FileUtils.EnsureFileDirectoryExists(path);
            using (XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8))
            {
                writer.Formatting = Formatting.Indented;
                writer.WriteStartDocument();
                WriteValue(writer, RootElementName, obj, obj == null ? typeof(object) : obj.GetType(), null);
                writer.WriteEndDocument();
            }
        }

        public static object Deserialize(string path, Type type)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(path);
            return ReadValue(doc.DocumentElement, type, null);
        }

        public static string SerializeToString(object obj)
        {
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            using (XmlTextWriter writer = new XmlTextWriter(text))
            {
                WriteValue(writer, RootElementName, obj, obj == null ? typeof(object) : obj.GetType(), null);
            }
            return text.ToString();
        }

        public static object DeserializeFromString(string text, Type type)
        {
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
            doc.LoadXml(text);
            return ReadValue(doc.DocumentElement, type, null);
        }

        #endregion

        #region Writing

        static void WriteValue(XmlTextWriter writer, string elementName, object value, Type declaredType, MemberPersistenceInfo member)
        {
            writer.WriteStartElement(XmlConvert.EncodeLocalName(elementName));
            if (value == null)
            {
                writer.WriteAttributeString(NullAttribute, "1");
                writer.WriteEndElement();
                return;
            }

            Type type = value.GetType();
            if (type != (Nullable.GetUnderlyingType(declaredType) ?? declaredType))
            {
                writer.WriteAttributeString(TypeAttribute, type.FullName + ", " + type.Assembly.GetName().Name);
            }

            TypePersistenceInfo typeInfo = new TypePersistenceInfo(type);
            if (member != null && member.ShouldSaveAsBinary && value is IBinarySerializableData)
            {
                EnhancedBinarySerializer.WriteBase64Data(writer, (IBinarySerializableData)value);
            }
            else if (member != null && member.ShouldSaveAsBinary && value is byte[])
            {
                byte[] bytes = (byte[])value;
                writer.WriteBase64(bytes, 0, bytes.Length);
            }
            else if (typeInfo.IsSimpleType)
            {
                writer.WriteString(ToText(value, typeInfo, member));
            }
            else if (typeInfo.IsIDictionary)
            {
                Type[] argTypes = KeyAndValueTypes(type);
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WriteStartElement("Entry");
                    WriteValue(writer, "Key", entry.Key, argTypes[0], null);
                    WriteValue(writer, "Value", entry.Value, argTypes[1], null);
                    writer.WriteEndElement();
                }
            }
            else if (typeInfo.IsIList)
            {
                Type itemType = ItemType(type);
                foreach (object item in (IList)value)
                {
                    WriteValue(writer, "Item", item, itemType, null);
                }
            }
            else
            {
                WriteMembers(writer, value);
            }
            writer.WriteEndElement();
        }

        static void WriteMembers(XmlTextWriter writer, object obj)
        {
            ObjGraphPersistenceInfo info = ObjGraphPersistenceInfo.GetInfo(obj.GetType());
            if (info.CannotPersist)
            {
                throw new ApplicationException(String.Format("Objects of type {0} cannot be persisted.", obj.GetType()));
            }
            writer.WriteAttributeString(VersionAttribute, info.MajorVersion + "." + info.MinorVersion);
            if (info.PrimaryMembersTable == null)
            {
                return;
            }
            foreach (ObjGraphPersistenceInfo.FieldData fieldData in info.PrimaryMembersTable)
            {
                MemberPersistenceInfo member = fieldData.MembPersistInfo;
                if (!member.IsTransient)
                {
                    WriteValue(writer, fieldData.FieldName, member.GetValue(obj), member.ObjType, member);
                }
            }
        }

        static string ToText(object value, TypePersistenceInfo typeInfo, MemberPersistenceInfo member)
        {
            if (value is DateTime)
            {
                return ((DateTime)value).ToString(member?.DateTimeFormatter ?? "o", CultureInfo.InvariantCulture);
            }
            if (value is double || value is float)
            {
                return ((IFormattable)value).ToString("R", CultureInfo.InvariantCulture);
            }
            return typeInfo.StringTypeConverter.ConvertToInvariantString(value);
        }

        #endregion

        #region Reading

        static object ReadValue(XmlElement element, Type declaredType, MemberPersistenceInfo member)
        {
            if (element.GetAttribute(NullAttribute) == "1")
            {
                return null;
            }
            string typeName = element.GetAttribute(TypeAttribute);
            Type type = typeName.Length > 0 ? Type.GetType(typeName, true) : declaredType;
            TypePersistenceInfo typeInfo = new TypePersistenceInfo(type);

            if (member != null && member.ShouldSaveAsBinary && typeof(IBinarySerializableData).IsAssignableFrom(type))
            {
                object binaryObj = CreateInstance(type);
                XmlTextReader reader = new XmlTextReader(new StringReader(element.OuterXml));
                reader.MoveToContent();
                EnhancedBinarySerializer.ReadFromBase64Element(reader, (IBinarySerializableData)binaryObj);
                return binaryObj;
            }
            if (member != null && member.ShouldSaveAsBinary && type == typeof(byte[]))
            {
                return Convert.FromBase64String(element.InnerText);
            }
            if (typeInfo.IsSimpleType)
            {
                return FromText(element.InnerText, Nullable.GetUnderlyingType(type) ?? type, typeInfo, member);
            }
            if (type.IsArray)
            {
                List<XmlElement> items = ChildElements(element);
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; ++i)
                {
                    array.SetValue(ReadValue(items[i], type.GetElementType(), null), i);
                }
                return array;
            }
            if (typeInfo.IsIDictionary)
            {
                IDictionary dictionary = (IDictionary)CreateInstance(type);
                Type[] argTypes = KeyAndValueTypes(type);
                foreach (XmlElement entry in ChildElements(element))
                {
                    dictionary.Add(ReadValue(entry["Key"], argTypes[0], null), ReadValue(entry["Value"], argTypes[1], null));
                }
                return dictionary;
            }
            if (typeInfo.IsIList)
            {
                IList list = (IList)CreateInstance(type);
                Type itemType = ItemType(type);
                foreach (XmlElement item in ChildElements(element))
                {
                    list.Add(ReadValue(item, itemType, null));
                }
                return list;
            }

            object obj = CreateInstance(type);
            ReadMembers(element, obj);
            return obj;
        }

        static void ReadMembers(XmlElement element, object obj)
        {
            ObjGraphPersistenceInfo info = ObjGraphPersistenceInfo.GetInfo(obj.GetType());
            int readingMajor = 1;
            int readingMinor = 0;
            string version = element.GetAttribute(VersionAttribute);
            if (version.Length > 0)
            {
                CurrentVersion readingVersion = CurrentVersion.Parse(version);
                readingMajor = readingVersion.Major;
                readingMinor = readingVersion.Minor;
            }
            bool isFwdRestore = info.CheckVersionCompatibility(readingMajor, readingMinor);

            Hashtable deferredFields = new Hashtable();
            foreach (XmlElement child in ChildElements(element))
            {
                string fieldName = XmlConvert.DecodeName(child.LocalName);
                if (info.IsFieldDeleted(fieldName))
                {
                    continue;
                }
                if (info.HasDeserializeFieldFunction)
                {
                    DeserializeField.DeserializeResult result =
                        info.ApplyDeserializeField(obj, fieldName, child.InnerXml, readingMajor, readingMinor);
                    if (result == DeserializeField.DeserializeResult.FieldHandled)
                    {
                        continue;
                    }
                    if (result == DeserializeField.DeserializeResult.DeferProcessing)
                    {
                        deferredFields[fieldName] = child.InnerXml;
                        continue;
                    }
                }

                MemberPersistenceInfo member = info.FindReadableInfo(fieldName);
                if (member == null)
                {
                    if (isFwdRestore)
                    {
                        continue;
                    }
                    throw new ApplicationException(String.Format("Unknown field '{0}' in {1} object.", fieldName, obj.GetType()));
                }
                if (member.DeferDeserialization(readingMajor, readingMinor))
                {
                    deferredFields[fieldName] = child.InnerXml;
                    continue;
                }
                member.SetValue(obj, ReadValue(child, member.ObjType, member));
            }

            if (info.HasPostDeserializer)
            {
                info.ApplyPostDeserializer(obj, readingMajor, readingMinor, deferredFields);
            }
        }

        static object FromText(string text, Type type, TypePersistenceInfo typeInfo, MemberPersistenceInfo member)
        {
            if (type == typeof(DateTime))
            {
                return DateTime.ParseExact(text, member?.DateTimeFormatter ?? "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            if (type == typeof(double))
            {
                return Double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            if (type == typeof(float))
            {
                return Single.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            return typeInfo.StringTypeConverter.ConvertFromInvariantString(text);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Objects without a public parameterless constructor (private ones, or none at all) are
        /// still created; their members are then filled from the XML.
        /// </summary>
        static object CreateInstance(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                                       null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                return ctor.Invoke(null);
            }
            return type.IsValueType ? Activator.CreateInstance(type) : FormatterServices.GetUninitializedObject(type);
        }

        static List<XmlElement> ChildElements(XmlElement element)
        {
            List<XmlElement> children = new List<XmlElement>();
            foreach (XmlNode node in element.ChildNodes)
            {
                if (node is XmlElement)
                {
                    children.Add((XmlElement)node);
                }
            }
            return children;
        }

        static Type ItemType(Type listType)
        {
            if (listType.IsArray)
            {
                return listType.GetElementType();
            }
            Type[] args = GenericArguments(listType, typeof(IList<>));
            return args != null ? args[0] : typeof(object);
        }

        static Type[] KeyAndValueTypes(Type dictionaryType)
        {
            return GenericArguments(dictionaryType, typeof(IDictionary<,>)) ?? new[] { typeof(object), typeof(object) };
        }

        static Type[] GenericArguments(Type type, Type genericInterface)
        {
            foreach (Type iface in type.GetInterfaces())
            {
                if (iface.IsGenericType && iface.GetGenericTypeDefinition() == genericInterface)
                {
                    return iface.GetGenericArguments();
                }
            }
            return null;
        }

        #endregion
    }
}
