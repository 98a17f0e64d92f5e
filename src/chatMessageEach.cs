/*
 * A single chat entry. Set fills the labels, and edit, delete and profile buttons route back to
 * Chat or usersInfo. Objects marked part belong to the partnership view and never show the
 * moderator buttons.
 */
using UnityEngine;

public class chatMessageEach : MonoBehaviour {
	public UILabel buddy, msgDate, message;
	public UISprite premiumIcon;
	public int buddyID;
	public int messageID;
	public GameObject edit, delete;
	public GameObject[] GOs;
	public bool part;
	public void Set (int ID,int usrID,string buddyName, string date, string _message, Color col, int rank) {
		messageID = ID;
		buddyID = usrID;
		buddy.text = buddyName;
		msgDate.text = date;
		message.text = _message;
		buddy.color = Color.white;
		msgDate.color = Color.white;
		// Edit and delete appear only for a positive rank outside the partnership view; the
		// handlers below check User.rank again.
		if (rank > 0 && !part) {
			edit.SetActive(true);
			delete.SetActive(true);
		}
	}
	public void editMsg(){
		if(User.rank>0)
			FindObjectOfType<Chat> ().openEdit (messageID);
	}
	public void deleteMsg(){
		if(User.rank>0)
			FindObjectOfType<Chat> ().openDelete (messageID);
	}
	public void openProfile(){
		// Sets the target user and the return location for usersInfo, then hides the chat or
		// partnership view that was showing.
		usersInfo.currentUser = buddyID;
		FindObjectOfType<usersInfo>().openPanel(0);
		if(part){
			usersInfo.currentLocation="Partnership";
			FindObjectOfType<partnershipPanel>().gameObject.SetActive(false);
		}else{
			usersInfo.currentLocation="Chat";
			FindObjectOfType<Chat>().toggleChat();
		}
	}
	void Start(){
		Invoke ("wakeGO", .03f);
	}
	/// <summary>
	/// Runs 0.03 s after Start and places four fixed children, so GOs needs at least four elements.
	/// </summary>
	void wakeGO(){
		GOs [0].transform.localPosition = new Vector3 (-222, -15);
		GOs [1].transform.localPosition = new Vector3 (229, -15);
		GOs [2].transform.localPosition = new Vector3 (-238, -31);
		GOs [3].transform.localPosition = new Vector3 (-233, -14);
	}
}
