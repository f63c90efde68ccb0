// Plain stand-in for an outside service: the server time. Here the time is the machine's own clock, so
// nothing is fetched: the time counts as retrieved (INITIALIZED) once StationEngine initialises its
// components, and onTimeRetrieved is dispatched then.
public class StationEngineTimeRetriever : AbstractStationEngineComponent
{
	public StationSignal onTimeRetrieved = new StationSignal();

	void Awake()
	{
		StationInjector.the.SetObject<StationEngineTimeRetriever>(this);
	}

	public override void Initialize(StationEngine engine)
	{
		base.Initialize(engine);
		onTimeRetrieved.Dispatch();
	}
}
