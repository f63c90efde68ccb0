using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Untyped event whose callbacks run in registration order; a dispatchCount of -1 means never
/// removed.
/// </summary>
public class StationSignal
{
	public class StationSignalHandle
	{
		public SignalCallback callback;
		public int dispatchCount;

		public StationSignalHandle(SignalCallback callback, int count = -1)
		{
			this.callback = callback;
			this.dispatchCount = count;
		}
	}

	public LinkedList<StationSignalHandle> callbackList;
	
	public delegate void SignalCallback();

	public StationSignal()
	{
		this.callbackList = new LinkedList<StationSignalHandle>();
	}

	public void AddSingleCallback(SignalCallback callback)
	{
		callbackList.AddLast(new StationSignalHandle(callback, 1));
	}
	
	/// <summary>
	/// Counts of zero or less are silently ignored rather than registering a callback.
	/// </summary>
	public void AddCountedCallback(SignalCallback callback, int count)
	{
		if (count > 0)
		{
			callbackList.AddLast(new StationSignalHandle(callback, count));
		}
	}
	
	public void AddCallback(SignalCallback callback)
	{
		callbackList.AddLast(new StationSignalHandle(callback, -1));
	}
	
	/// <summary>
	/// Delegate equality compares target and method, so a new lambda never matches an earlier one.
	/// </summary>
	public bool HasCallback(SignalCallback callback)
	{
		foreach (StationSignalHandle handle in callbackList)
		{
			if (handle.callback == callback)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Removes the first match only, unless removeAll is set.
	/// </summary>
	public void RemoveCallback(SignalCallback callback, bool removeAll = false)
	{
		LinkedListNode<StationSignalHandle> node = callbackList.First;
		LinkedListNode<StationSignalHandle> nextNode;

		while (node != null)
		{
			nextNode = node.Next;
			StationSignalHandle handle = node.Value;

			if (handle.callback == callback)
			{
				callbackList.Remove(node);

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
		if (callbackList.Count == 0)
		{
			return;
		}

		LinkedListNode<StationSignalHandle> node = callbackList.First;
		LinkedListNode<StationSignalHandle> nextNode;
		
		while (node != null)
		{
			// Next is read before the callback runs so removing the current node still allows
			// iteration.
			nextNode = node.Next;
			StationSignalHandle handle = node.Value;
			
			handle.callback();

			if (handle.dispatchCount != (-1))
			{
				handle.dispatchCount--;

				if (handle.dispatchCount <= 0)
				{
					// The callback may have removed itself or been cleared; Contains avoids
					// removing a detached node, but a node removed by the callback still leaves
					// nextNode pointing into a detached chain.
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
