/*
 * Pools GameObjects. Add deactivates an object and stacks it, and Fetch reactivates the one added
 * last. When the stack is empty, a growable pool copies the first object it was ever given.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Phoenix
{
    /// <summary>A pool of inactive GameObjects; when empty it can grow by copying one it was given.</summary>
    public class GameObjectCache
    {
        readonly bool _canGrow;
        readonly Stack<GameObject> _free = new Stack<GameObject>();
        GameObject _template;

        public GameObjectCache(string name, bool canGrow)
        {
            _canGrow = canGrow;
        }

        public void Add(GameObject go)
        {
            // The first object added stays the template even after it has been fetched.
            if (_template == null)
                _template = go;
            go.SetActive(false);
            _free.Push(go);
        }

        public GameObject Fetch()
        {
            GameObject go;
            // The most recently added object comes back first; an empty fixed pool, or one never
            // given an object, gives null.
            if (_free.Count > 0)
                go = _free.Pop();
            else if (_canGrow && _template != null)
                go = Object.Instantiate(_template);
            else
                return null;
            go.SetActive(true);
            return go;
        }
    }
}
