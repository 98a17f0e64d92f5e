using UnityEngine;

public class privateMessages : MonoBehaviour {
	public UILabel blockUser;
	public User usr;
	public GameObject newMessageIcon;

	// The icon shows while a message to this player is not read yet.
	public void checkMessagesIcon() {
		newMessageIcon.SetActive(usr.PMs.Exists(pm => pm.receiver_id == User.RUNNING_ID && pm.read_msg == "0"));
	}
}
