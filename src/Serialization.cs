/*
 * Wraps a list in an object so that JsonUtility, which cannot serialize a bare list, can handle
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Serialization<T>
{
    [SerializeField]
    private List<T> target;
    public Serialization(List<T> target)
    {
        this.target = target;
    }

    public List<T> ToList()
    { return target; }
}
