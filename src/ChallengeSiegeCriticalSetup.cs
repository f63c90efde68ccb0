/*
 * Activates a random subset of the target's critical points, as many as enemyData.criticalPoints
 * allows, and gives each an equal share of damage.
 */
using UnityEngine;

public class ChallengeSiegeCriticalSetup : MonoBehaviour
{
    public GameObject[] criticalPoints;
    public ChallengeEnemyData enemyData;

	void Awake()
    {
        SetupCriticalPoints();
	}

    void SetupCriticalPoints()
    {
        // The count is floored and clamped to the array; for example, 2.7 with 4 points gives 2.
        int criticalCount = Mathf.Clamp(Mathf.FloorToInt(enemyData.criticalPoints), 0, criticalPoints.Length);
        // The share is rounded up to hundredths; for example, 3 points give 1/3 → 33.33 → 34 →
        // 0.34. A count of 0 skips the loop below.
        float damageMultiplier = Mathf.Ceil(1f / criticalCount * 100f) / 100f;

        for (int i = 0; i < criticalPoints.Length; i++)
        {
            criticalPoints[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < criticalCount; i++)
        {
            // From a random start, the loop probes forward with wrap-around to the next inactive
            // point, so no point is picked twice.
            int randomInitialPoint = Random.Range(0, criticalPoints.Length);
            int currentPoint = randomInitialPoint;

            while (criticalPoints[currentPoint].gameObject.activeSelf)
            {
                currentPoint = (currentPoint + 1) % criticalPoints.Length;
                if (currentPoint == randomInitialPoint)
                {
                    // The loop stops early if a full lap finds no inactive point.
                    return;
                }
            }

            criticalPoints[currentPoint].gameObject.SetActive(true);
            criticalPoints[currentPoint].GetComponent<ChallengeArrowReciever>().hitDamageMultiplier = damageMultiplier;
        }
    }
}
