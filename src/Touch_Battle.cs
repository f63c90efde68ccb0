using UnityEngine;

/// <summary>
/// Touch control of the main camera, which it sits on.
/// </summary>
public class Touch_Battle : MonoBehaviour
{
	/// <summary>
	/// Where the camera looks at the castle's edge, where the tavern stands.
	/// </summary>
	public Vector3 edgePosition = new Vector3(-2f, 0f, 0f);

	void Awake()
	{
		StationInjector.the.SetObject<Touch_Battle>(this);
	}

	public void MoveCameraToEdge()
	{
		transform.position = edgePosition;
		Debug.Log("CAMERA MOVED TO EDGE " + edgePosition.x + "," + edgePosition.y + "," + edgePosition.z);
	}
}
