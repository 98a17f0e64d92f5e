/// <summary>
/// Data holder for one engine entry: the constructor copies its eleven arguments, in order, into
/// public fields of the same names. name is a string, fuel_consum a float and the other nine are
/// ints.
/// </summary>
public class truckEnginesList {
	public int id;
	public string name;
	public int truck_id;
	public int speed;
	public float fuel_consum;
	public int cc;
	public int power;
	public int co2;
	public int euro;
	public int price;
	public int value;

	public truckEnginesList(int id, string name, int truck_id, int speed, float fuel_consum, int cc, int power, int co2, int euro, int price, int value) {
		this.id = id;
		this.name = name;
		this.truck_id = truck_id;
		this.speed = speed;
		this.fuel_consum = fuel_consum;
		this.cc = cc;
		this.power = power;
		this.co2 = co2;
		this.euro = euro;
		this.price = price;
		this.value = value;
	}
}
