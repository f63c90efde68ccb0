using System;
using System.Collections.Generic;

/// <summary>
/// Holds one instance per type so scripts can find each other; a callback asked for a type that is
/// not registered yet waits until SetObject registers it.
/// </summary>
public class StationInjector
{
	public static StationInjector the = new StationInjector();

	private Dictionary<Type, object> instances = new Dictionary<Type, object>();
	private Dictionary<Type, List<Action<object>>> pendingInjections = new Dictionary<Type, List<Action<object>>>();

	public void SetObject<T>(T instance)
	{
		instances[typeof(T)] = instance;

		List<Action<object>> callbacks;
		if (pendingInjections.TryGetValue(typeof(T), out callbacks))
		{
			pendingInjections.Remove(typeof(T));
			foreach (Action<object> callback in callbacks)
			{
				callback(instance);
			}
		}
	}

	/// <summary>
	/// Returns null (default) when nothing of type T is registered.
	/// </summary>
	public T InjectInstance<T>()
	{
		object instance;
		return instances.TryGetValue(typeof(T), out instance) ? (T)instance : default(T);
	}

	/// <summary>
	/// A registered UnityEngine.Object that has been destroyed does not count.
	/// </summary>
	public bool HasInstance<T>()
	{
		object instance;
		if (!instances.TryGetValue(typeof(T), out instance) || instance == null)
		{
			return false;
		}
		UnityEngine.Object unityObject = instance as UnityEngine.Object;
		return (object)unityObject == null || unityObject != null;
	}

	/// <summary>
	/// Runs the callback now when T is registered, otherwise once SetObject registers it.
	/// </summary>
	public void TryOrDelegateInjection<T>(Action<object> callback)
	{
		object instance;
		if (instances.TryGetValue(typeof(T), out instance))
		{
			callback(instance);
			return;
		}

		if (!pendingInjections.ContainsKey(typeof(T)))
		{
			pendingInjections[typeof(T)] = new List<Action<object>>();
		}
		pendingInjections[typeof(T)].Add(callback);
	}

	/// <summary>
	/// Passing an instance of T that is not the registered one leaves the registration alone, so an
	/// old object being destroyed does not unregister its replacement. Any other argument is ignored.
	/// </summary>
	public void RemoveObject<T>(object instance = null)
	{
		object registered;
		if (instance is T && instances.TryGetValue(typeof(T), out registered) && !ReferenceEquals(registered, instance))
		{
			return;
		}
		instances.Remove(typeof(T));
	}
}
