/*
 * Declares a two-level reorderable inspector list: each element of list holds its own reorderable
 * list of float values, both drawn through the Malee Reorderable attribute.
 */
using UnityEngine;

public class NestedExample : MonoBehaviour
{
    [System.Serializable]
    public class ExampleChild
    {
        [Malee.Reorderable]
        public NestedChildList nested;
    }

    [System.Serializable]
    public class NestedChild
    {
        public float myValue;
    }

    [System.Serializable] public class ExampleChildList : Malee.ReorderableArray<ExampleChild> { }
    [System.Serializable] public class NestedChildList : Malee.ReorderableArray<NestedChild> { }

    [Malee.Reorderable]
    public ExampleChildList list;
}
