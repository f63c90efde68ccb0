using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Untyped event whose callbacks run in registration order; a dispatchCount of -1 means never
/// removed. Each signal and its callbacks are listed, with where they came from, in DebugStationSignal.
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
	private StationSignalDebugData debugData;
	
	public delegate void SignalCallback();

	public StationSignal()
	{
		this.callbackList = new LinkedList<StationSignalHandle>();

		string className;
		int classLine;
		DebugUtils.GetParentClassAndLine(out className, out classLine);
		debugData = new StationSignalDebugData(this, className, classLine);
		DebugStationSignal.dataActiveSignals.Add(debugData);
	}

	/// <summary>
	/// Registers the handle and records where it came from in the signal's debug entry.
	/// </summary>
	private void AddHandle(StationSignalHandle handle)
	{
		callbackList.AddLast(handle);

		string className;
		int classLine;
		DebugUtils.GetParentClassAndLine(out className, out classLine);
		debugData.callbackDebug.Add(new StationSignalCallbackDebugData(this, handle, className, classLine));
		DebugStationSignal.dirty = true;
	}

	private void RemoveNode(LinkedListNode<StationSignalHandle> node)
	{
		debugData.callbackDebug.RemoveAll(data => data.callback == node.Value);
		callbackList.Remove(node);
		DebugStationSignal.dirty = true;
	}

	public void AddSingleCallback(SignalCallback callback)
	{
		AddHandle(new StationSignalHandle(callback, 1));
	}
	
	/// <summary>
	/// Counts of zero or less are silently ignored rather than registering a callback.
	/// </summary>
	public void AddCountedCallback(SignalCallback callback, int count)
	{
		if (count > 0)
		{
			AddHandle(new StationSignalHandle(callback, count));
		}
	}
	
	public void AddCallback(SignalCallback callback)
	{
		AddHandle(new StationSignalHandle(callback, -1));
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
				RemoveNode(node);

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
		debugData.callbackDebug.Clear();
		DebugStationSignal.dirty = true;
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

			// A callback that removed the next node leaves nextNode detached, so it is read again.
			if (nextNode != null && nextNode.List == null && node.List == callbackList)
			{
				nextNode = node.Next;
			}

			if (handle.dispatchCount != (-1))
			{
				handle.dispatchCount--;

				if (handle.dispatchCount <= 0)
				{
					// The callback may have removed itself or been cleared; Contains avoids
					// removing a detached node.
					if (callbackList.Contains(node.Value))
					{
						RemoveNode(node);
					}
				}
			}

			node = nextNode;
		}
	}
}
