/*
 * A spawner pulls a pooled instance every spawnTime seconds, then parents it, places it and sets
 * its velocity. The instance moves by MovePosition at that velocity, takes a random colour on each
 * enable, and deactivates on leaving a trigger, which returns it to its StationPool.
 */
using UnityEngine;

public class PoolInstanceBehaviour : MonoBehaviour {
	
	Rigidbody rigidbody;

	public Vector3 velocity = new Vector3(0, 0, 1.0f);

	void Start() {

		rigidbody = GetComponent<Rigidbody>();
		if(rigidbody == null) {
			rigidbody = gameObject.AddComponent<Rigidbody>();	
		}
	}

	void OnEnable() {
		GetComponent<Renderer>().material.color = new Color(Random.Range (0f, 1f), Random.Range (0f, 1f), Random.Range (0f, 1f));
	}

	void FixedUpdate() {
		rigidbody.MovePosition (transform.position + velocity * Time.fixedDeltaTime);
	}

	void OnTriggerExit(Collider other) {
		gameObject.SetActive(false);
	}
}

public class SpawnerBehaviour : MonoBehaviour {

	public StationPool pool;

	public Vector3 velocity;
	public float spawnTime;

	private float timer = 0;


	void Start () {
		
	}

	void Update () {

		timer += Time.deltaTime;
		if(timer > spawnTime) {
			
			PoolInstance instance = pool.GetInstance();

			if(instance != null) {
				instance.transform.parent = transform;
				instance.transform.position = transform.position;
				PoolInstanceBehaviour behaviour = instance.GetComponent<PoolInstanceBehaviour>();
				behaviour.velocity = velocity;
				// The timer drops only after a successful spawn, so an exhausted pool is retried
				// every frame.
				timer -= spawnTime;
			}
		}
	}
}
