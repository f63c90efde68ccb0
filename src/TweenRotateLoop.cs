using UnityEngine;
using UnityEngine.UI;

public class TweenRotateLoop : MonoBehaviour
{
	public Image image;
	public float rotationTime = 1.5f;

	// Use this for initialization
	void Start ()
	{
		// One full turn every rotationTime seconds, restarting from the start angle each cycle so
		// the spin never stops.
		LeanTween.rotateAroundLocal(image.rectTransform, Vector3.forward, 360, rotationTime).setLoopClamp();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
