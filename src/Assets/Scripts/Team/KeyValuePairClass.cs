/*
 * Holds a key and a value set only through serialization; code can read them but not change them.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyValuePairClass<TKey, TValue>
{
	[SerializeField]
	private TKey key;

	[SerializeField]
	private TValue value;

	public TKey Key
	{
		get
		{
			return this.key;
		}
	}

	public TValue Value
	{
		get
		{
			return this.value;
		}
	}
}
