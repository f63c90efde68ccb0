/*
 * Wraps Time.timeScale: its properties report frozen, running or fast state, its setters apply the
 * configured normal or fast speed, and FreezeGame and UnfreezeGame pause and restore the scale.
 * Awake registers the instance with StationInjector.
 */
using UnityEngine;

public class TimeController : MonoBehaviour
{
    #region PRIVATE_PROPERTIES
    /// <summary>
    /// Holds the scale saved by the last FreezeGame; it starts at 0, so calling UnfreezeGame before
    /// any freeze sets timeScale to 0.
    /// </summary>
    private float freezedTimescale;
    #endregion

    #region PUBLIC_PROPERTIES

    public bool gameFrezed
    {
        get
        {
            return (Time.timeScale == 0f);
        }
    }

    public bool gameRunning
    {
        get
        {
            return (Time.timeScale != 0f);
        }
    }

    public bool gameFastSpeed
    {
        get
        {
            // Exact float comparison, so this is true only when the scale equals speedFast
            // exactly.
            return Time.timeScale == ConfigPrefsController.speedFast;
        }
    }

    public float currentTimescale
    {
        get
        {
            return Time.timeScale;
        }
    }
    #endregion

    #region CONSTRUCTORS
    #endregion

    #region MONOBEHAVIOUR_METHODS
    private void Awake()
    {
        StationInjector.the.SetObject<TimeController>(this);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region PUBLIC_METHODS
    public void SetGameSpeed()
    {
        // The fast-forward preference applies only outside the Castle, Attack and Defend screens;
        // those three run at normal speed either way.
        if (PlayerPrefsController.isFastForward)
        {
            switch (MainController.worldScreen)
            {
                case WorldScreen.Castle:
                case WorldScreen.Attack:
                case WorldScreen.Defend:
                    Time.timeScale = ConfigPrefsController.speedNormal;
                    break;
                default:
                    Time.timeScale = ConfigPrefsController.speedFast;
                    break;
            }
        }
        else
        {
            Time.timeScale = ConfigPrefsController.speedNormal;
        }
    }

    public void SetFastSpeed()
    {
        Time.timeScale = ConfigPrefsController.speedFast;
    }

    public void SetNormalSpeed()
    {
        Time.timeScale = ConfigPrefsController.speedNormal;
    }

    public void FreezeGame()
    {
        // The guard stops a second freeze from overwriting the saved scale with 0, so one
        // UnfreezeGame still restores the earlier speed.
        if (Time.timeScale != 0f)
        {
            freezedTimescale = Time.timeScale;
            Time.timeScale = 0f;
        }
    }

    public void UnfreezeGame()
    {
        Time.timeScale = freezedTimescale;
    }
    #endregion
}
