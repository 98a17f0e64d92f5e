/// <summary>
/// A plain record of an id, a marfa string and five ints (trailer and four licenta_ values), each
/// copied unchanged from the constructor's arguments.
/// </summary>
public class cargoList {
	public int id;
	public string marfa;
	public int trailer;
	public int licenta_inflamabil;
	public int licenta_fragil;
	public int licenta_auto;
	public int licenta_agabaritic;

	public cargoList(int id, string marfa, int trailer, int licenta_inflamabil, int licenta_fragil, int licenta_auto, int licenta_agabaritic) {
		this.id = id;
		this.marfa = marfa;
		this.trailer = trailer;
		this.licenta_inflamabil = licenta_inflamabil;
		this.licenta_fragil = licenta_fragil;
		this.licenta_auto = licenta_auto;
		this.licenta_agabaritic = licenta_agabaritic;
	}
}
