/// <summary>
/// A plain record of four ints, each copied from the constructor.
/// </summary>
public class distances {
	public int r;
	public int c1;
	public int c2;
	public int dst;

	public distances(int r, int c1, int c2, int dst) {
		this.r = r;
		this.c1 = c1;
		this.c2 = c2;
		this.dst = dst;
	}
}
