// Replacement for the outside pooling library gardador.Pooling: pools of objects that deactivate after their life time.
using System.Collections.Generic;
using UnityEngine;

namespace gardador.Pooling
{
	/// <summary>On enable, deactivates itself (back to its pool) after lifeTime seconds of scaled time.</summary>
	public class PoolableObject : MonoBehaviour
	{
		public string pool;
		public float lifeTime = 1f;
		float endTime;

		void OnEnable()
		{
			endTime = Time.time + lifeTime;
		}

		void Update()
		{
			if(Time.time >= endTime)
			{
				gameObject.SetActive(false);
			}
		}
	}

	public static class PoolingManager
	{
		static readonly Dictionary<string, List<PoolableObject>> pools = new Dictionary<string, List<PoolableObject>>();

		/// <summary>An inactive object of that pool, made (kept across loads) when none is free; destroyed ones are dropped.</summary>
		public static PoolableObject Get(string pool)
		{
			List<PoolableObject> list;
			if(!pools.TryGetValue(pool, out list))
			{
				pools[pool] = list = new List<PoolableObject>();
			}
			list.RemoveAll(p => p == null);
			foreach(PoolableObject p in list)
			{
				if(!p.gameObject.activeSelf)
				{
					return p;
				}
			}

			GameObject go = new GameObject(pool);
			go.SetActive(false);
			PoolableObject made = go.AddComponent<PoolableObject>();
			made.pool = pool;
			Object.DontDestroyOnLoad(go);
			list.Add(made);
			return made;
		}
	}
}
