/*
 * Unity component whose start, update, enable and disable handlers are empty.
 */
using UnityEngine;

public class CheckActive : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {

    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }
}
