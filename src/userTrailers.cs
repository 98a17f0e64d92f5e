/// <summary>
/// Holds three ints, ID, trailerID and contract, copied in by the constructor.
/// </summary>
public class userTrailers {
	public int ID;
	public int trailerID;
	public int contract;

	public userTrailers(int ID, int trailerID, int contract) {
		this.ID = ID;
		this.trailerID = trailerID;
		this.contract = contract;
	}
}
