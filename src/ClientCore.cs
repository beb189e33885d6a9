/*
 * Holds the shared plumbing of the game's scripts: a lazily created one-instance holder, a loader
 * that turns an XML resource into a list of objects by matching attribute names to public fields,
 * and a registry that copies each window prefab once and reuses that copy. The manager classes
 * load their config lists through LoadXML when TSingleton first creates them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

namespace ClientCore
{
    public interface WPanelInterface
    {
        GameObject GetGameObject();
    }

    public class TSingleton<T> where T : new()
    {
        private static T _singleton;

        public static T Singleton
        {
            get
            {
                // The first read of Singleton runs T's constructor and, with it, any field
                // initializers, such as a config load.
                if (_singleton == null)
                    _singleton = new T();
                return _singleton;
            }
        }
    }

    public class Utils
    {
        /// <summary>
        /// Each element under the root is one T; its attributes set the fields of the same name
        /// (numbers, text, comma lists for arrays).
        /// </summary>
        public static List<T> LoadXML<T>(string path) where T : new()
        {
            List<T> list = new List<T>();
            // A missing resource makes Resources.Load return null, and reading .text then throws.
            foreach (XElement row in XElement.Parse(Resources.Load<TextAsset>(path).text).Elements())
            {
                T item = new T();
                foreach (XAttribute attr in row.Attributes())
                {
                    // An attribute with no public field of that name leaves field null and
                    // SetValue throws, so every attribute in the file needs a field.
                    FieldInfo field = typeof(T).GetField(attr.Name.LocalName);
                    field.SetValue(item, Parse(attr.Value, field.FieldType));
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// For an int[] field, "10, 20" splits on commas and each part is trimmed, giving {10, 20}.
        /// An empty value gives one empty part, which fails to convert to a number.
        /// </summary>
        static object Parse(string text, System.Type type)
        {
            if (!type.IsArray)
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            string[] parts = text.Split(',');
            System.Array array = System.Array.CreateInstance(type.GetElementType(), parts.Length);
            for (int i = 0; i < parts.Length; i++)
                array.SetValue(Parse(parts[i].Trim(), type.GetElementType()), i);
            return array;
        }
    }

    public class UIManagerT
    {
        /// <summary>
        /// One live copy per window name, kept after it is hidden, so showing that window again
        /// reuses the copy with its state.
        /// </summary>
        Dictionary<string, GameObject> _windows = new Dictionary<string, GameObject>();

        /// <summary>Makes the window from the prefab UI/name the first time, then shows it.</summary>
        public WPanelInterface ShowWindow(string name)
        {
            GameObject window;
            if (!_windows.TryGetValue(name, out window))
            {
                // Instantiate also runs Awake on the copy; a name with no prefab under UI/ fails
                // here.
                window = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + name));
                _windows[name] = window;
            }
            window.SetActive(true);
            // Null when the window has no component that implements WPanelInterface.
            return window.GetComponent<WPanelInterface>();
        }

        public bool GetWindowActive(string name)
        {
            GameObject window;
            // False both for a name never shown and for a hidden window.
            return _windows.TryGetValue(name, out window) && window.activeSelf;
        }
    }
}
