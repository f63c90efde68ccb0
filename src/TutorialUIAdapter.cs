/*
 * Shifts each listed RectTransform by one shared offset at startup, only when
 * UIAdapter.instance.IsIPhoneX returns true.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class TutorialUIAdapter : MonoBehaviour
{
    public Vector2 anchoredPosition;
    public RectTransform[] objectsTransform;


    private void Start()
    {
        if (UIAdapter.instance.IsIPhoneX())
        {
            for (int i = 0; i < objectsTransform.Length; i++)
            {
                // Adds to the existing position rather than replacing it, so each element keeps
                // its own layout.
                objectsTransform[i].anchoredPosition += anchoredPosition;
            }
        }
    }
}
