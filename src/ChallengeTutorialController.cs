/*
 * Runs a one-time archery tutorial before enabling the challenge spawner, and records completion
 * in PlayerPrefs. While it is unfinished, it starts a manager wave and listens to onUnitExpired.
 * StartDummyTutorial spawns a simple dummy, the first expiry spawns a shield dummy, and the second
 * marks the tutorial done, unsubscribes and schedules EndTutorial. EndTutorial can show a timed
 * dialog, activates the spawner and destroys this object. When the tutorial is already done, it
 * runs at once without the dialog.
 */
using UnityEngine;

public class ChallengeTutorialController : MonoBehaviour
{
    public ChallengeConfigurableSpawner challengeSpawner;
    public string tutorialEndDialogTextKey;

    const string TARGET_DUMMY_SIMPLE_PATH = "Challenge/ChallengeEnemyTargetDummySimple";
    const string TARGET_DUMMY_SHIELD_PATH = "Challenge/ChallengeEnemyTargetDummyShield";

    public const string CHALLENGE_TUTORIAL_DONE = "ChallengeTutorialDone";

    const int DUMMY_COUNT = 2;

    bool showEndDialog = true;

    public Transform dummySpawnPoint;

    public float spawnUnitDelay = 0.5f;
    public float tutorialEndTime = 1.0f;

    ChallengeGameManager challengeGameManager;

    public bool challengeTutorialDone
    {
        get
        {
            return PlayerPrefs.GetInt(CHALLENGE_TUTORIAL_DONE, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(CHALLENGE_TUTORIAL_DONE, value ? 1 : 0);
        }
    }

    private void Start()
    {
        if (!challengeTutorialDone)
        {
            InitChallengeTutorial();
        }
        else
        {
            // Players who have already finished skip straight to the spawner without the end
            // dialog.
            showEndDialog = false;
            EndTutorial();
        }
    }

    void EndTutorial()
    {
        if (showEndDialog)
        {
            UIGenericDialog.CreateGenericDialogTimed(tutorialEndDialogTextKey, 3f, 500f, 100f, true);
        }

        challengeSpawner.gameObject.SetActive(true);
        Destroy(gameObject);
    }

    void InitChallengeTutorial()
    {
        challengeGameManager = StationInjector.the.InjectInstance<ChallengeGameManager>();
        // The wave is sized 3 while the tutorial waits for only 2 expiries, so the manager's check
        // (2 < 3) does not declare victory during the tutorial.
        challengeGameManager.StartWave(3);
        challengeGameManager.onUnitExpired.AddCallback(CheckTutorialEnd);
    }

    public void StartDummyTutorial()
    {
        LeanTween.delayedCall(spawnUnitDelay, CreateTargetDummySimple);
    }

    void CreateTargetDummySimple()
    {
        Instantiate(Resources.Load(TARGET_DUMMY_SIMPLE_PATH) as GameObject, dummySpawnPoint);
    }

    void CreateTargetDummyShield()
    {
        Instantiate(Resources.Load(TARGET_DUMMY_SHIELD_PATH) as GameObject, dummySpawnPoint);
    }

    void CheckTutorialEnd()
    {
        // Only counts 1 and 2 matter here; the listener is removed at 2, so later expiries are
        // ignored.
        if (challengeGameManager.unitsExpired == 1)
        {
            LeanTween.delayedCall(spawnUnitDelay, CreateTargetDummyShield);
        }
        else if (challengeGameManager.unitsExpired == 2)
        {
            challengeTutorialDone = true;
            challengeGameManager.onUnitExpired.RemoveCallback(CheckTutorialEnd);
            LeanTween.delayedCall(tutorialEndTime, EndTutorial);
        }
    }
}
