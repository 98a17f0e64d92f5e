/// <summary>
/// A plain record of two ids and three strings (user, message, date), set by the constructor.
/// </summary>
public class chatMsgList {
	public int ID;
	public int user_id;
	public string user;
	public string message;
	public string date;

	public chatMsgList(int ID, int user_id, string user, string message, string date) {
		this.ID = ID;
		this.user_id = user_id;
		this.user = user;
		this.message = message;
		this.date = date;
	}
}
