/*
 * Pools objects of type T. DequeueReuse hands out an idle object or builds one with the factory,
 * and it records the object as in use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ReuseQueue<T> {

	public delegate T CreateReuseFunc();

	private CreateReuseFunc func;
	private List<T> useList = new List<T> ();
	private Queue<T> unuseQueue = new Queue<T> ();

	//构造函数
	public ReuseQueue(CreateReuseFunc createFunc) {
		func = createFunc;
	}
	public T DequeueReuse() {
		if (unuseQueue.Count == 0) {
			if (func == null) {
				Debug.LogError ("无法创建复用体");
				return default(T);
			}
			T t = func ();
			useList.Add (t);
			return t;
		}

		T tt = unuseQueue.Dequeue ();
		useList.Add (tt);
		return tt;

	}

	public void EnqueueReuse(T obj) {
		// Only objects currently tracked as in use are queued again, so a repeated or foreign
		// return is ignored and can't queue an item twice.
		if (useList.Contains (obj)) {
			useList.Remove(obj);
			unuseQueue.Enqueue (obj);
		}
	}

}
