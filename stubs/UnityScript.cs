// Stand-in for the UnityScript/Boo runtime helpers that compiled UnityScript calls for its for-in loops.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices { }
}

namespace UnityScript.Lang
{
    public static class UnityRuntimeServices
    {
        // Loops over a snapshot, so the loop body may add, move or destroy children without upsetting it.
        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            var items = new List<object>();
            if (obj is Transform transform)
            {
                for (int i = 0; i < transform.childCount; i++) items.Add(transform.GetChild(i));
            }
            else if (obj is IEnumerator e)
            {
                return e;
            }
            else if (obj is IEnumerable en)
            {
                foreach (var item in en) items.Add(item);
            }
            else
            {
                throw new ArgumentException("Cannot iterate over " + obj.GetType().Name, nameof(obj));
            }
            return items.GetEnumerator();
        }

        // Called after a loop variable is written back; the snapshot needs nothing from it.
        public static void Update(IEnumerator e, object newValue) { }
    }
}
