/*
 * Hands out reusable lists from one pool per element type. The lambda given to the pool empties a
 * list, and a caller must not use a list after releasing it.
 */
using System.Collections.Generic;

/// <summary>
/// List object pool, used to avoid unnecessary allocations.
/// </summary>
internal static class ListPool<T>
{
    // Object pool to avoid allocations.
	private static readonly ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => { l.Clear(); } );

	public static List<T> Get()
    {
        return s_ListPool.Get();
    }
    public static void Release(List<T> toRelease)
    {
        s_ListPool.Release(toRelease);
    }
}
