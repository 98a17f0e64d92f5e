/// <summary>
/// A plain record of one message, with its id, sender and receiver ids and names, text, time,
/// conversation and read_msg. privateMessages.checkMessagesIcon compares read_msg with the string
/// "0" and receiver_id with the running player's id.
/// </summary>
public class privateMsgList {
	public int id;
	public int sender_id;
	public string sender_name;
	public int receiver_id;
	public string receiver_name;
	public string message;
	public string time;
	public string conversation;
	public string read_msg;

	public privateMsgList(int id, int sender_id, string sender_name, int receiver_id, string receiver_name, string message, string time, string conversation, string read_msg) {
		this.id = id;
		this.sender_id = sender_id;
		this.sender_name = sender_name;
		this.receiver_id = receiver_id;
		this.receiver_name = receiver_name;
		this.message = message;
		this.time = time;
		this.conversation = conversation;
		this.read_msg = read_msg;
	}
}
