/*
 * On Awake, shows one randomly chosen sprite from the array in the assigned image.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomImageSelector : MonoBehaviour
{
    public Sprite[] splashSprites;
    public Image splashImage;

    void Awake()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Length minus
        // one.
        splashImage.sprite = splashSprites[Random.Range(0, splashSprites.Length)];
    }
}
