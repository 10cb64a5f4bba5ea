/*
 * Adds a dictionary lookup that returns a given fallback, or the type's default, when the key is
 * missing.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DictionaryExtensions
{
    // キーが存在しない場合、指定した値を返します。
    public static TV GetOrDefault<TK, TV>(this Dictionary<TK, TV> dic, TK key, TV defaultValue = default(TV))
    {
        TV value;
        return dic.TryGetValue(key, out value) ? value : defaultValue;
    }
}
