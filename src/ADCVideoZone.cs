/// <summary>
/// An AdColony zone id with its type, as AdManager keeps them by key.
/// </summary>
public class ADCVideoZone {
	public string zoneId;
	public ADCVideoZoneType zoneType;

	public ADCVideoZone(string zoneId, ADCVideoZoneType zoneType) {
		this.zoneId = zoneId;
		this.zoneType = zoneType;
	}
}
