/// <summary>
/// A plain record of an id and three strings, set by the constructor.
/// </summary>
public class newsList {
	public int id;
	public string title;
	public string message;
	public string date;

	public newsList(int id, string title, string message, string date) {
		this.id = id;
		this.title = title;
		this.message = message;
		this.date = date;
	}
}
