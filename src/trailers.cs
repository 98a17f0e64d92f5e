/// <summary>
/// Data holder: the constructor copies id, type, capacity, price and value into public int fields.
/// </summary>
public class trailers {
	public int id;
	public int type;
	public int capacity;
	public int price;
	public int value;

	public trailers(int id, int type, int capacity, int price, int value) {
		this.id = id;
		this.type = type;
		this.capacity = capacity;
		this.price = price;
		this.value = value;
	}
}
