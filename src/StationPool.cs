/*
 * Recycles copies of a prefab. PoolInstance pushes itself onto its owner's inactive queue whenever
 * it is disabled. GetInstance takes from that queue first, otherwise creates a new copy while
 * under maxPoolSize (-1 means no limit), otherwise reuses the instance with the oldest
 * lastInstancedTime if fifoWhenFull is set. The returned instance is time-stamped and, by default,
 * activated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoolInstance : MonoBehaviour {
	public StationPool pool;
	public float lastInstancedTime;

	void OnDisable() {
		pool.inactiveObjects.Enqueue(this);
	}
}
public class StationPool : MonoBehaviour {

	public GameObject prefab;
	public List<PoolInstance> poolObjects;
	public Queue<PoolInstance> inactiveObjects;

	public int maxPoolSize = -1;

	/// <summary>
	/// If the pool is full, this option is defining how to get an already existing
	/// GameObject . It will be the one which has the oldest lastInstancedTime ( FIFO )
	/// </summary>
	public bool fifoWhenFull;

	/// <summary>
	/// The collections are created here, so GetInstance relies on Start having run.
	/// </summary>
	void Start () {
		poolObjects = new List<PoolInstance>();
		inactiveObjects = new Queue<PoolInstance>();
	}

	public PoolInstance GetInstance(bool setActive = true) {
		PoolInstance ret = null;
		if(!TryToGetFromPool(out ret)) {
			if (maxPoolSize == -1 || poolObjects.Count < maxPoolSize) {
				ret = CreateInstance();
			} else {
				if (fifoWhenFull) {
					GetFIFOInstance(out ret);
				}
			}
		}

		// The result is null when the pool is full and fifoWhenFull is off, for example with
		// maxPoolSize 3 and three active copies.
		if(ret == null)
			return ret;
		
		ret.lastInstancedTime = Time.time;

		if (setActive) {
			ret.gameObject.SetActive(true);
		}

		return ret;
	}

	bool TryToGetFromPool(out PoolInstance instance) {
	
		if (inactiveObjects.Count > 0) {
			instance = inactiveObjects.Dequeue();
			return true;
		} else {
			instance = null;
			return false;
		}
	}

	private void GetFIFOInstance(out PoolInstance instance) {
		instance = null;

		foreach (PoolInstance createdInstance in poolObjects) {
			if (instance == null || instance.lastInstancedTime > createdInstance.lastInstancedTime) {
				instance = createdInstance;
			}
		}
	}

	private PoolInstance CreateInstance() {
		PoolInstance ret;
		GameObject go = GameObject.Instantiate(prefab);
		ret = go.AddComponent<PoolInstance>();
		ret.pool = this;
		poolObjects.Add(ret);
		return ret;
	}

}
