/// <summary>
/// Data holder for one truck entry: the constructor copies its eleven arguments, in order, into
/// public fields of the same names. name is a string and the other ten are ints.
/// </summary>
public class trucksList {
	public int id;
	public string name;
	public int year;
	public int tank;
	public int damage;
	public int fatigue;
	public int price;
	public int value;
	public int rating;
	public int adaos;
	public int overload;

	public trucksList(int id, string name, int year, int tank, int damage, int fatigue, int price, int value, int rating, int adaos, int overload) {
		this.id = id;
		this.name = name;
		this.year = year;
		this.tank = tank;
		this.damage = damage;
		this.fatigue = fatigue;
		this.price = price;
		this.value = value;
		this.rating = rating;
		this.adaos = adaos;
		this.overload = overload;
	}
}
