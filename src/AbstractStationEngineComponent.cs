using UnityEngine;

/// <summary>
/// Base of the engine's service components; StationEngine initialises each one once.
/// </summary>
public abstract class AbstractStationEngineComponent : MonoBehaviour
{
	public enum ComponentStatus
	{
		NOT_INITIALIZED,
		INITIALIZED
	}

	public ComponentStatus status = ComponentStatus.NOT_INITIALIZED;

	public virtual void Initialize(StationEngine engine)
	{
		status = ComponentStatus.INITIALIZED;
	}
}
