/*
 * Keeps released objects on a stack and hands them out again, making a new one only when the
 * stack is empty. onGet runs on each object handed out and onRelease on each one given back;
 * either may be null.
 */
using System.Collections.Generic;
using UnityEngine.Events;

internal class ObjectPool<T> where T : new()
{
	private readonly Stack<T> pool = new Stack<T>();
	private readonly UnityAction<T> onGet;
	private readonly UnityAction<T> onRelease;

	public ObjectPool(UnityAction<T> onGet, UnityAction<T> onRelease)
	{
		this.onGet = onGet;
		this.onRelease = onRelease;
	}

	public T Get()
	{
		T obj = pool.Count > 0 ? pool.Pop() : new T();
		if (onGet != null) onGet(obj);
		return obj;
	}

	public void Release(T obj)
	{
		if (onRelease != null) onRelease(obj);
		pool.Push(obj);
	}
}
