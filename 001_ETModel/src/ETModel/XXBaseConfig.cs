/*
 * Loads rows of type T from XML into a dictionary keyed by one of T's public fields, picked by its
 * index in GetFields order. The XmlReader constructors turn each element named like T into a row,
 * filling fields from attributes with the same names. The XmlDocument constructor does the same
 * for elements named node_name, and also turns each child element named sub_node into a sub_type
 * object. That object is added to the first field of T that has a working Add method. A value that
 * fails to convert is logged and its field keeps the value the constructor gave it; a duplicate
 * key makes Dictionary.Add throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace ETModel
{
    public class XXBaseConfig<T, KeyT>
    {
        private Dictionary<KeyT, T> m_Dictionary_Key_Data = new Dictionary<KeyT, T>();

        /// <summary>
        /// On success Parse closes the reader. On failure the catch closes it before rethrowing.
        /// </summary>
        protected XXBaseConfig(byte[] buffer, int nKeyIndex)
        {
            using (MemoryStream stream = new MemoryStream(buffer, false))
            {
                XmlReader xmlReader = XmlReader.Create(stream);
                try
                {
                    Parse(xmlReader, nKeyIndex);
                }
                catch (Exception ex)
                {
                    xmlReader.Close();
                    throw ex;
                }
            }
        }
        protected XXBaseConfig(string url, int nKeyIndex)
        {
            XmlReader xmlReader = XmlReader.Create(url);
            try
            {
                Parse(xmlReader, nKeyIndex);
            }
            catch (Exception ex)
            {
                xmlReader.Close();
                throw ex;
            }
        }
        protected XXBaseConfig(byte[] buffer, int nKeyIndex, string node_name, string sub_node, Type sub_type)
        {
            using (MemoryStream stream = new MemoryStream(buffer, false))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With XmlResolver set to null, external resources referenced by the document are
                // not resolved during Load.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(stream);
                try
                {
                    Parse(xmlDoc, nKeyIndex, node_name, sub_node, sub_type);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }
        /// <summary>
        /// Lets a subclass start with an empty table and fill it later through the protected Parse
        /// methods.
        /// </summary>
        protected XXBaseConfig()
        {
        }

        protected void Parse(XmlReader xmlReader, int nKeyIndex)
        {
            // Reads every node, but only start elements whose name equals T's type name become
            // rows. Wrapper and other elements are passed over.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.IsStartElement())
                    {
                        if (xmlReader.Name != typeof(T).Name)
                        {
                            continue;
                        }
                        T t = (T)Activator.CreateInstance(typeof(T));
                        // Each public field reads the attribute with its own name. A missing
                        // attribute gives null, which the numeric conversions reject, so that
                        // field is logged and left unchanged.
                        foreach (FieldInfo field in t.GetType().GetFields())
                        {
                            try
                            {
                                // Skips reference types that derive straight from object other
                                // than string, such as List<T>, because one attribute cannot fill
                                // them.
                                if (field.FieldType.BaseType == typeof(object) && field.FieldType != typeof(string))
                                {
                                    continue;
                                }
                                if (XXBaseFunction.ListIgnoreType.Contains(field.FieldType))
                                {
                                    continue;
                                }
                                // Enum fields are parsed as integers, so the XML must hold the
                                // number, for example "2", and not the member name.
                                if (field.FieldType.BaseType == typeof(Enum))
                                {
                                    Int32 v = Int32.Parse(xmlReader.GetAttribute(field.Name));
                                    field.SetValue(t, v);
                                }
                                else if (field.FieldType == typeof(Boolean))
                                {
                                    field.SetValue(t, XXBaseFunction.ToBoolean(xmlReader.GetAttribute(field.Name)));
                                }
                                else
                                {
                                    field.SetValue(t, Convert.ChangeType(xmlReader.GetAttribute(field.Name), field.FieldType));
                                }
                            }
                            catch (Exception ex)
                            {
                                // Logs the error and moves on to the next field, so one bad
                                // attribute does not drop the whole row.
                                Log.Error(string.Format("Configure error: {0} ", field.Name) + ex.ToString());
                            }

                        }
                        // The key is the field at position nKeyIndex, unboxed to KeyT. The
                        // unboxing throws if the types differ, for example an int field with KeyT
                        // long.
                        FieldInfo[] keyFields = t.GetType().GetFields();
                        m_Dictionary_Key_Data.Add((KeyT)keyFields[nKeyIndex].GetValue(t), t);
                    }
                }
            }
            // Closes the reader after a successful parse, so a caller must not use its reader
            // afterwards.
            xmlReader.Close();
        }
        protected void Parse(XmlDocument doc, int nKeyIndex, string node_name, string sub_node, Type sub_type)
        {
            // GetElementsByTagName searches all descendants, so every element named node_name at
            // any depth becomes a row.
            XmlNodeList xmlNodeList = doc.GetElementsByTagName(node_name);
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                XmlNode xmlNode = xmlNodeList[i];
                T t = (T)Activator.CreateInstance(typeof(T));
                FieldInfo[] fields = t.GetType().GetFields();
                for (int k = 0; k < fields.Length; k++)
                {
                    FieldInfo fieldInfo = fields[k];
                    // Matches attributes to fields by name and ignores attributes with no matching
                    // field. Conversions follow the same rules as the reader path.
                    foreach (XmlAttribute xmlAttribute in xmlNode.Attributes)
                    {
                        if (xmlAttribute.Name != fieldInfo.Name)
                        {
                            continue;
                        }
                        try
                        {
                            if (fieldInfo.FieldType.BaseType == typeof(object) && fieldInfo.FieldType != typeof(string))
                            {
                                continue;
                            }
                            if (XXBaseFunction.ListIgnoreType.Contains(fieldInfo.FieldType))
                            {
                                continue;
                            }
                            if (fieldInfo.FieldType.BaseType == typeof(Enum))
                            {
                                Int32 v = Int32.Parse(xmlAttribute.Value);
                                fieldInfo.SetValue(t, v);
                            }
                            else if (fieldInfo.FieldType == typeof(Boolean))
                            {
                                fieldInfo.SetValue(t, XXBaseFunction.ToBoolean(xmlAttribute.Value));
                            }
                            else
                            {
                                fieldInfo.SetValue(t, Convert.ChangeType(xmlAttribute.Value, fieldInfo.FieldType));
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Error(string.Format("Configure error: {0} ", fieldInfo.Name) + ex.ToString());
                        }
                    }
                }
                // Only direct children named sub_node become sub_type objects; deeper descendants
                // are not visited.
                foreach (XmlNode childNode in xmlNode.ChildNodes)
                {
                    if (childNode.Name != sub_node)
                    {
                        continue;
                    }
                    // Looks only for a public parameterless constructor. Without one, the child
                    // nodes are skipped and nothing is logged.
                    ConstructorInfo constructor = sub_type.GetConstructor(new Type[0]);
                    if (constructor != null)
                    {
                        object child = constructor.Invoke(null);
                        FieldInfo[] childFields = sub_type.GetFields();
                        for (int j = 0; j < childFields.Length; j++)
                        {
                            FieldInfo childField = childFields[j];
                            foreach (XmlAttribute childAttribute in childNode.Attributes)
                            {
                                if (childAttribute.Name != childField.Name)
                                {
                                    continue;
                                }
                                try
                                {
                                    if (childField.FieldType.BaseType == typeof(object) && childField.FieldType != typeof(string))
                                    {
                                        continue;
                                    }
                                    if (XXBaseFunction.ListIgnoreType.Contains(childField.FieldType))
                                    {
                                        continue;
                                    }
                                    if (childField.FieldType.BaseType == typeof(Enum))
                                    {
                                        Int32 v = Int32.Parse(childAttribute.Value);
                                        childField.SetValue(child, v);
                                    }
                                    else if (childField.FieldType == typeof(Boolean))
                                    {
                                        childField.SetValue(child, XXBaseFunction.ToBoolean(childAttribute.Value));
                                    }
                                    else
                                    {
                                        childField.SetValue(child, Convert.ChangeType(childAttribute.Value, childField.FieldType));
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Log.Error("configure error" + childField.Name + ex.ToString());
                                }
                            }
                        }
                        // Add is called on the field's current value, for example a List field. If
                        // that value is null the call fails and is logged, and the next field with
                        // an Add method is tried.
                        FieldInfo[] rowFields = t.GetType().GetFields();
                        for (int j = 0; j < rowFields.Length; j++)
                        {
                            try
                            {
                                var field = rowFields[j];
                                MethodInfo addMethod = field.FieldType.GetMethod("Add");
                                if (addMethod != null)
                                {
                                    object value = field.GetValue(t);
                                    addMethod.Invoke(value, new object[] { child });
                                    // Stops after the first successful Add, so each child goes
                                    // into one collection only.
                                    break;
                                }
                            }
                            catch(Exception ex)
                            {
                                Log.Error(string.Format("Configure error: {0} ", rowFields[j].Name) + ex.ToString());
                            }
                        }
                    }
                }
                // The key follows the same nKeyIndex and KeyT rule as the reader path, and a
                // duplicate key throws.
                FieldInfo[] keyFields = t.GetType().GetFields();
                m_Dictionary_Key_Data.Add((KeyT)keyFields[nKeyIndex].GetValue(t), t);
            }
        }
        public Dictionary<KeyT, T> DictData
        {
            get { return m_Dictionary_Key_Data; }
        }
        /// <summary>
        /// Returns default(T), which is null for reference types, when the key is missing, instead
        /// of throwing.
        /// </summary>
        public T GetData(KeyT key)
        {
            T outValue;
            if (m_Dictionary_Key_Data.TryGetValue(key, out outValue))
            {
                return outValue;
            }
            return default(T);
        }
    }
}
