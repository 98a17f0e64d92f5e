/// <summary>
/// Data holder: the constructor copies its nineteen arguments, in the same order, into public
/// fields of the same names, with no checking or conversion, so any range the values must keep is
/// up to the code that builds them. Three fields are floats: distanceSalary, hungry_level and
/// fatigue_level, set apart from the int fields hungry and fatigue. The other sixteen, the four
/// license fields among them, are ints.
/// </summary>
public class userDrivers {
	public int ID;
	public int photo;
	public int km;
	public int rating;
	public int hungry;
	public int fatigue;
	public int weeklySalary;
	public float distanceSalary;
	public float hungry_level;
	public float fatigue_level;
	public int contract;
	public int fragile_license;
	public int danger_license;
	public int overload_license;
	public int auto_license;
	public int odihna_update;
	public int coffe_time;
	public int snacks_time;
	public int last_salary;

	public userDrivers(int ID, int photo, int km, int rating, int hungry, int fatigue, int weeklySalary, float distanceSalary, float hungry_level, float fatigue_level, int contract, int fragile_license, int danger_license, int overload_license, int auto_license, int odihna_update, int coffe_time, int snacks_time, int last_salary) {
		this.ID = ID;
		this.photo = photo;
		this.km = km;
		this.rating = rating;
		this.hungry = hungry;
		this.fatigue = fatigue;
		this.weeklySalary = weeklySalary;
		this.distanceSalary = distanceSalary;
		this.hungry_level = hungry_level;
		this.fatigue_level = fatigue_level;
		this.contract = contract;
		this.fragile_license = fragile_license;
		this.danger_license = danger_license;
		this.overload_license = overload_license;
		this.auto_license = auto_license;
		this.odihna_update = odihna_update;
		this.coffe_time = coffe_time;
		this.snacks_time = snacks_time;
		this.last_salary = last_salary;
	}
}
