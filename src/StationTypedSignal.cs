/*
 * Generic event that passes one T value to callbacks held in a linked list and run in registration
 * order. Each handle's dispatchCount is -1 for unlimited, or a remaining-call count that Dispatch
 * decrements after each call and removes at zero. Callbacks may remove handles during a dispatch.
 * Unlike StationSignal, it records nothing for DebugStationSignal.
 */
using System.Collections.Generic;
using UnityEngine;

public class StationTypedSignal<T>
{
	public class StationTypedSignalHandle
	{
		public SignalTypedCallback callback;
		public int dispatchCount;

		public StationTypedSignalHandle(SignalTypedCallback callback, int count = -1)
		{
			this.callback = callback;
			this.dispatchCount = count;
		}
	}

	public LinkedList<StationTypedSignalHandle> callbackList;
	
	public delegate void SignalTypedCallback(T value);

	public StationTypedSignal()
	{
		this.callbackList = new LinkedList<StationTypedSignalHandle>();
	}

	public void AddSingleCallback(SignalTypedCallback callback)
	{
		callbackList.AddLast(new StationTypedSignalHandle(callback, 1));
	}
	
	public void AddCountedCallback(SignalTypedCallback callback, int count)
	{
		// A count of zero or less is ignored, so nothing is registered.
		if (count > 0)
		{
			callbackList.AddLast(new StationTypedSignalHandle(callback, count));
		}
	}
	
	public void AddCallback(SignalTypedCallback callback)
	{
		callbackList.AddLast(new StationTypedSignalHandle(callback, -1));
	}
	
	public bool HasCallback(SignalTypedCallback callback)
	{
		foreach (StationTypedSignalHandle handle in callbackList)
		{
			// Delegate equality matches the same method on the same target, so the same method on
			// a different instance does not match.
			if (handle.callback == callback)
			{
				return true;
			}
		}

		return false;
	}
	
	public void RemoveCallback(SignalTypedCallback callback, bool removeAll = false)
	{
		LinkedListNode<StationTypedSignalHandle> node = callbackList.First;
		LinkedListNode<StationTypedSignalHandle> nextNode;

		while (node != null)
		{
			nextNode = node.Next;
			StationTypedSignalHandle handle = node.Value;

			if (handle.callback == callback)
			{
				callbackList.Remove(node);

				// Without removeAll, only the first matching handle, the earliest registered, is
				// removed.
				if (!removeAll)
				{
					return;
				}
			}

			node = nextNode;
		}
	}

	public void RemoveAllCallbacks()
	{
		callbackList.Clear();
	}

	public void Dispatch()
	{
		// Callbacks receive default(T), for example null or 0.
		Dispatch(default(T));
	}
	
	/// <summary>
	/// Unlike StationSignal there is no empty-list early return.
	/// </summary>
	public void Dispatch(T value)
	{
		LinkedListNode<StationTypedSignalHandle> node = callbackList.First;
		LinkedListNode<StationTypedSignalHandle> nextNode;
		
		while (node != null)
		{
			nextNode = node.Next;
			StationTypedSignalHandle handle = node.Value;
			
			handle.callback(value);

			// A callback that removed the next node leaves nextNode detached, so it is read again.
			if (nextNode != null && nextNode.List == null && node.List == callbackList)
			{
				nextNode = node.Next;
			}

			if (handle.dispatchCount != (-1))
			{
				// A count of 2 becomes 1 after the first dispatch and 0 after the second, when the
				// handle is removed.
				handle.dispatchCount--;

				if (handle.dispatchCount <= 0)
				{
					// The callback may have removed itself already.
					if (callbackList.Contains(node.Value))
					{
						callbackList.Remove(node);
					}
				}
			}

			node = nextNode;
		}
	}
}
