/// <summary>
/// A receiver of iBeacons (the scene plant keeps one; its callbacks are syvelinOnBeacon*Callback).
/// </summary>
public interface syvelinIIBeaconReceiverController
{
}
