/// <summary>
/// Holds one time and location pair, set by the constructor.
/// </summary>
public class tracking {
	public int time;
	public string location;

	public tracking(int time, string location) {
		this.time = time;
		this.location = location;
	}
}
