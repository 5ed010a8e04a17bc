// Stand-in for the Unity engine (see README.md): Instantiate, the deep copy of a GameObject tree with its references re-pointed into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Every GameObject of the tree is copied (name, layer, tag, active flag, transform values);
    /// every other component is copied field by field (MemberwiseClone), except its
    /// [NonSerialized] fields, which get a new instance's values, and a CanvasRenderer's mesh,
    /// which is rebuilt. Then in each copy a field
    /// that refers to an object or component of the source tree is re-pointed to its copy; List,
    /// array, Dictionary and HashSet fields are copied (their elements re-pointed the same way);
    /// nested [Serializable] classes are copied too; delegates are not carried over (Unity does
    /// not serialize them), nor the runtime listeners of a UnityEvent.
    /// </summary>
    internal static class Cloner
    {
        private static readonly MethodInfo memberwiseClone__ = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        private static readonly Dictionary<Type, FieldInfo[]> fields__ = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> plainStructs__ = new Dictionary<Type, bool>();
        private static readonly Dictionary<Type, FieldInfo[]> nonSerialized__ = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceObject = original as GameObject;
            Component sourceComponent = original as Component;
            if ((object)sourceComponent != null)
            {
                sourceObject = sourceComponent.gameObject__;
            }
            if ((object)sourceObject == null)
            {
                Object copy = original.CloneShallow();
                Dictionary<object, object> empty = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                empty[original] = copy;
                FixFields(copy, empty);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(sourceObject.transform__, null, map);
            root.name = sourceObject.name + "(Clone)";

            List<GameObject> nodes = Runtime.Subtree(root);
            foreach (GameObject node in nodes)
            {
                foreach (Component c in node.components__)
                {
                    if (!(c is Transform))
                    {
                        FixFields(c, map);
                    }
                }
            }
            foreach (GameObject node in nodes)
            {
                foreach (Component c in node.components__.ToArray())
                {
                    ISerializationCallbackReceiver receiver = c as ISerializationCallbackReceiver;
                    if (receiver != null)
                    {
                        receiver.OnAfterDeserialize();
                    }
                    if (!(c is Transform))
                    {
                        c.OnAttached();
                    }
                }
                node.inScene__ = true;
            }

            Transform rootTransform = root.transform__;
            Transform sourceTransform = sourceObject.transform__;
            if ((object)parent != null)
            {
                rootTransform.parent__ = parent;
                parent.children__.Add(rootTransform);
            }
            else
            {
                Runtime.AddSceneRoot(rootTransform);
            }
            if (position.HasValue)
            {
                rootTransform.position = position.Value;
                rootTransform.rotation = rotation.Value;
            }
            else if ((object)parent == null && (object)sourceTransform.parent__ != null)
            {
                rootTransform.rotation = sourceTransform.rotation;
                rootTransform.position = sourceTransform.position;
            }
            else if (worldPositionStays && (object)parent != null)
            {
                Vector3 worldScale = sourceTransform.lossyScale;
                Vector3 parentScale = parent.lossyScale;
                rootTransform.rotation = sourceTransform.rotation;
                rootTransform.localScale = Transform.Div(worldScale, parentScale);
                rootTransform.position = sourceTransform.position;
            }

            Canvas.UpdateRootCanvases();
            foreach (GameObject node in nodes)
            {
                if (!node.destroyed__ && node.activeInHierarchy)
                {
                    Runtime.ActivateNode(node);
                }
            }

            if ((object)sourceComponent != null)
            {
                object mapped;
                map.TryGetValue(sourceComponent, out mapped);
                return (Object)mapped;
            }
            return root;
        }

        /// <summary>
        /// The copies stay outside the scene until the whole tree is done.
        /// </summary>
        private static GameObject CopyTree(Transform source, Transform parentCopy, Dictionary<object, object> map)
        {
            GameObject sourceObject = source.gameObject__;
            GameObject copy = new GameObject(sourceObject.name, false);
            copy.layer = sourceObject.layer;
            copy.tag = sourceObject.tag;
            copy.activeSelf__ = sourceObject.activeSelf__;
            map[sourceObject] = copy;

            Transform t = copy.transform__;
            RectTransform sourceRect = source as RectTransform;
            if ((object)parentCopy != null)
            {
                t.parent__ = parentCopy;
                parentCopy.children__.Add(t);
            }
            if ((object)sourceRect != null)
            {
                RectTransform rt = Runtime.UseRectTransform(copy);
                rt.anchorMin = sourceRect.anchorMin;
                rt.anchorMax = sourceRect.anchorMax;
                rt.pivot = sourceRect.pivot;
                rt.sizeDelta = sourceRect.sizeDelta;
                rt.anchoredPosition3D = sourceRect.anchoredPosition3D;
                t = rt;
            }
            else
            {
                t.localPosition__ = source.localPosition__;
            }
            t.localRotation = source.localRotation;
            t.localScale = source.localScale;
            map[source] = t;

            foreach (Component c in sourceObject.components__)
            {
                if (c is Transform || c.destroyed__)
                {
                    continue;
                }
                ISerializationCallbackReceiver receiver = c as ISerializationCallbackReceiver;
                if (receiver != null)
                {
                    receiver.OnBeforeSerialize();
                }
                // Unlike Unity, whose Instantiate copies only serialized fields (public ones and
                // those marked SerializeField), this copy carries over every field of the
                // component, private ones included; only the [NonSerialized] fields are reset
                // below.
                Component cc = (Component)c.CloneShallow();
                cc.gameObject__ = copy;
                ResetNonSerialized(cc);
                CanvasRenderer canvasRenderer = cc as CanvasRenderer;
                if ((object)canvasRenderer != null)
                {
                    canvasRenderer.Clear();
                }
                MonoBehaviour mono = cc as MonoBehaviour;
                if ((object)mono != null)
                {
                    mono.awoken__ = false;
                    mono.started__ = false;
                    mono.enableCalled__ = false;
                }
                copy.components__.Add(cc);
                map[c] = cc;
            }

            foreach (Transform child in source.children__)
            {
                CopyTree(child, t, map);
            }
            return copy;
        }

        // ---- field copies ----

        /// <summary>
        /// [NonSerialized] fields get the value a new instance has (their initializer), as Unity
        /// does not copy them.
        /// </summary>
        private static void ResetNonSerialized(Component copy)
        {
            Type type = copy.GetType();
            FieldInfo[] fields;
            if (!nonSerialized__.TryGetValue(type, out fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (f.IsNotSerialized)
                        {
                            list.Add(f);
                        }
                    }
                }
                fields = list.ToArray();
                nonSerialized__[type] = fields;
            }
            if (fields.Length == 0)
            {
                return;
            }
            object fresh = null;
            try
            {
                fresh = Activator.CreateInstance(type, true);
            }
            catch (Exception)
            {
                fresh = null;
            }
            foreach (FieldInfo f in fields)
            {
                object value = fresh != null ? f.GetValue(fresh) : (f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                f.SetValue(copy, value);
            }
        }

        /// <summary>
        /// Re-points and copies the fields of one copied object (declared on its class and the base
        /// classes up to Component).
        /// </summary>
        internal static void FixFields(object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in FieldsOf(target.GetType()))
            {
                object value = field.GetValue(target);
                object copy = Remap(value, map);
                if (!ReferenceEquals(copy, value))
                {
                    field.SetValue(target, copy);
                }
            }
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            FieldInfo[] result;
            if (fields__.TryGetValue(type, out result))
            {
                return result;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || IsPlainStruct(f.FieldType))
                    {
                        continue;
                    }
                    list.Add(f);
                }
            }
            result = list.ToArray();
            fields__[type] = result;
            return result;
        }

        /// <summary>
        /// A struct with no reference-typed field anywhere inside (Vector3, Color, ...).
        /// </summary>
        private static bool IsPlainStruct(Type type)
        {
            if (!type.IsValueType)
            {
                return false;
            }
            if (type.IsPrimitive || type.IsEnum)
            {
                return true;
            }
            bool plain;
            if (plainStructs__.TryGetValue(type, out plain))
            {
                return plain;
            }
            plainStructs__[type] = true;
            plain = true;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!f.FieldType.IsValueType || !IsPlainStruct(f.FieldType))
                {
                    plain = false;
                    break;
                }
            }
            plainStructs__[type] = plain;
            return plain;
        }

        private static bool IsCopiedClass(Type type)
        {
            if (type.IsValueType || type.Assembly == typeof(object).Assembly || (type.Namespace != null && type.Namespace.StartsWith("System")))
            {
                return false;
            }
            return type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            object mapped;
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            if (value is Object)
            {
                return value;
            }
            if (value is Delegate)
            {
                return null;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || IsPlainStruct(type))
            {
                return value;
            }

            UnityEventBase unityEvent = value as UnityEventBase;
            if (unityEvent != null)
            {
                object eventCopy = unityEvent.CloneForInstantiate();
                map[value] = eventCopy;
                return eventCopy;
            }

            Array array = value as Array;
            if (array != null)
            {
                Type elementType = type.GetElementType();
                if (elementType.IsPrimitive || elementType.IsEnum || elementType == typeof(string) || IsPlainStruct(elementType))
                {
                    object plainCopy = array.Clone();
                    map[value] = plainCopy;
                    return plainCopy;
                }
                Array arrayCopy = Array.CreateInstance(elementType, array.Length);
                map[value] = arrayCopy;
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }

            if (type.IsGenericType)
            {
                Type definition = type.GetGenericTypeDefinition();
                if (definition == typeof(List<>))
                {
                    IList list = (IList)value;
                    IList listCopy = (IList)Activator.CreateInstance(type, list.Count);
                    map[value] = listCopy;
                    bool delegates = typeof(Delegate).IsAssignableFrom(type.GetGenericArguments()[0]);
                    foreach (object item in list)
                    {
                        if (!delegates)
                        {
                            listCopy.Add(Remap(item, map));
                        }
                    }
                    return listCopy;
                }
                // Unity does not serialize Dictionary or HashSet fields, so in Unity the copy gets
                // the value a new instance has; this stub copies them instead and re-points their
                // keys, values and items.
                if (definition == typeof(Dictionary<,>))
                {
                    object comparer = type.GetProperty("Comparer").GetValue(value);
                    IDictionary dictionary = (IDictionary)value;
                    IDictionary dictionaryCopy = (IDictionary)Activator.CreateInstance(type, comparer);
                    map[value] = dictionaryCopy;
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        dictionaryCopy[Remap(entry.Key, map)] = Remap(entry.Value, map);
                    }
                    return dictionaryCopy;
                }
                if (definition == typeof(HashSet<>))
                {
                    object comparer = type.GetProperty("Comparer").GetValue(value);
                    object setCopy = Activator.CreateInstance(type, comparer);
                    map[value] = setCopy;
                    MethodInfo add = type.GetMethod("Add");
                    foreach (object item in (IEnumerable)value)
                    {
                        add.Invoke(setCopy, new object[] { Remap(item, map) });
                    }
                    return setCopy;
                }
            }

            if (type.IsValueType)
            {
                object boxed = memberwiseClone__.Invoke(value, null);
                FixNested(boxed, map);
                return boxed;
            }

            if (IsCopiedClass(type))
            {
                object classCopy = memberwiseClone__.Invoke(value, null);
                // Recording the copy in the map lets two fields that share one [Serializable]
                // object share its copy as well. Unity's serializer copies such plain classes by
                // value, so there each field gets its own instance.
                map[value] = classCopy;
                FixNested(classCopy, map);
                return classCopy;
            }
            return value;
        }

        private static void FixNested(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || IsPlainStruct(f.FieldType))
                    {
                        continue;
                    }
                    object value = f.GetValue(target);
                    object copy = Remap(value, map);
                    if (!ReferenceEquals(copy, value))
                    {
                        f.SetValue(target, copy);
                    }
                }
            }
        }
    }
}
