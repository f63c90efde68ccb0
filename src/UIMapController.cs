using UnityEngine;

/// <summary>
/// The map screen's interface; its main menu hides while a colony menu is open.
/// </summary>
public class UIMapController : MonoBehaviour
{
	public GameObject mainMenu;
}
