/*
 * Alternates the bartender's animator between a default state held for 20 seconds and a variation
 * held for 3 seconds. It times with unscaled time, so the cycle continues while the game is
 * frozen.
 */
using UnityEngine;

public class TavernBartenderController : MonoBehaviour
{

    private Animator anim;
    private float timer;
    private float timeToChange;
    private bool isDefault = true;

    private float timeToChangeDefault = 20;
    private float timeToChangeVariation = 3;

    void Awake()
    {
        anim = GetComponent<Animator>();
        timer = 0;
        timeToChange = timeToChangeDefault;
    }

    void Update()
    {
        timer += Time.unscaledDeltaTime;

        if (timer >= timeToChange)
        {
            // After flipping the state, the wait is chosen for the new state: 20 seconds back in
            // default, 3 seconds in the variation.
            isDefault = isDefault ? false : true;
            anim.SetBool("isDefault", isDefault);
            timeToChange = isDefault ? timeToChangeDefault : timeToChangeVariation;
            timer = 0;
        }
    }
}
