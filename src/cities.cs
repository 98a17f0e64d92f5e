/// <summary>
/// A plain record of an id, a name, the contry and contry_s strings and three price ints, each set
/// unchanged by the constructor.
/// </summary>
public class cities {
	public int id;
	public string name;
	public string contry;
	public string contry_s;
	public int fuel_price;
	public int service_price;
	public int food_price;

	public cities(int id, string name, string contry, string contry_s, int fuel_price, int service_price, int food_price) {
		this.id = id;
		this.name = name;
		this.contry = contry;
		this.contry_s = contry_s;
		this.fuel_price = fuel_price;
		this.service_price = service_price;
		this.food_price = food_price;
	}
}
