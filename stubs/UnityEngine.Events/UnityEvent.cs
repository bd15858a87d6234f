// Stand-in for the game engine (UnityEngine): UnityEvent and UnityAction
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[System.Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke()
		{
			foreach (UnityAction a in calls.ToArray()) a();
		}

		/// <summary>A copy whose listeners on objects of an instantiated tree call the copies.</summary>
		internal UnityEvent Clone(Dictionary<Object, Object> map)
		{
			UnityEvent e = (UnityEvent)System.Activator.CreateInstance(GetType(), true);
			foreach (UnityAction a in calls)
			{
				Object target = a.Target as Object, copy;
				e.calls.Add((object)target != null && map.TryGetValue(target, out copy)
					? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), copy, a.Method) : a);
			}
			return e;
		}
	}
}
