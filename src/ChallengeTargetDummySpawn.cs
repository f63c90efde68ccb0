/*
 * Fades a newly spawned dummy's sprite from transparent to its authored colour over spawnTime. The
 * colliders' objects stay inactive until the fade ends; then only this component is destroyed, and
 * the dummy remains.
 */
using UnityEngine;

public class ChallengeTargetDummySpawn : MonoBehaviour
{
    public float spawnTime = 1;
    public SpriteRenderer sprite;
    public Collider[] colliders;
    Color colorOff = new Color(1, 1, 1, 0f);
    Color originalColor;

    private void Start()
    {
        SetColliderActive(false);
        // The authored colour is captured before it is overwritten, so the tween has a target.
        originalColor = sprite.color;
        sprite.color = colorOff;
        LeanTween.color(sprite.gameObject, originalColor, spawnTime).setOnComplete(SpawnCompleted).setIgnoreTimeScale(false);
    }

    void SetColliderActive(bool value)
    {
        for (int i = 0; i < colliders.Length; i++)
        {
            colliders[i].gameObject.SetActive(value);
        }
    }

    void SpawnCompleted()
    {
        SetColliderActive(true);
        Destroy(this);
    }
}
