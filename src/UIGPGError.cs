/*
 * Window for a failed GPG connection: the player either retries the connection, or marks the
 * warning passed and initializes engine components. Both choices destroy the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGPGError : MonoBehaviour
{

    StationEngine stationEngine;

    void Start()
    {
        stationEngine = StationInjector.the.InjectInstance<StationEngine>();
    }

    public void RetryConnection()
    {
        stationEngine.TryGPGConnection(false);

        CloseWindow();
    }

    public void ContinueGame()
    {
        PlayerPrefsController.gpgWarningPassed = true;
        stationEngine.InitializeComponents();

        CloseWindow();
    }

    void CloseWindow()
    {
        Destroy(gameObject);
    }

}
