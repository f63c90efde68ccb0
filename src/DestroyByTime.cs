using UnityEngine;

public class DestroyByTime : MonoBehaviour
{

	public float destroyTime = 1f;
	private float counter;

	// Update is called once per frame
	void Update ()
	{
		// Scaled time is used, so a zero Time.timeScale holds off destruction.
		counter += Time.deltaTime;
		if (counter >= destroyTime)
		{
			Destroy(gameObject);
		}
	}
}
