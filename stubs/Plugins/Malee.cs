// Stand-in for the Malee reorderable-list plugin: the inspector attribute and the list type it draws.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Malee
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ReorderableAttribute : PropertyAttribute { }

    [Serializable]
    public class ReorderableArray<T> : IEnumerable<T>
    {
        public List<T> array = new List<T>();

        public int Length { get { return array.Count; } }

        public T this[int index] { get { return array[index]; } }

        public IEnumerator<T> GetEnumerator() { return array.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
