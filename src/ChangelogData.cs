/*
 * Editor-created Unity asset that stores an array of what's-new string keys.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChangelogData", menuName = "UI/ChangelogXX.XX.XX")]
public class ChangelogData : ScriptableObject
{
    public string[] whatsNewKeys;
}
