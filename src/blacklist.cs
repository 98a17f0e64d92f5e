/*
 * Manages the user's block list. Entries are built from usr.blockedUsers, and add and remove
 * requests go to privateMsgs.php. Each request saves the name in userHandled and its WWW in
 * response, then a 0.02 s InvokeRepeating check applies the reply. The check shows the server-lost
 * popup on error and the ban message when the reply begins with BANNED. Only the exact reply
 * SUCCESS changes the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class blacklist : MonoBehaviour {
	public User usr;
	WWW response;
	string userHandled;
	public TweenAlpha blackListPanel;
	/// <summary>
	/// Static, so one unblock request at a time across all instances; it is set in
	/// deleteFromBlacklist and cleared once the reply is done.
	/// </summary>
	static bool blocked=false;
	bool isOpened;
	public Transform parent;
	
	List<GameObject> go = new List<GameObject>();

	public void openBlackList(){
		blackListPanel.PlayForward ();
		printBlackList ();
		isOpened=true;
	}
	public void closeBlackList(){
		blackListPanel.PlayReverse ();
		deleteBlackList();
		isOpened=false;
	}
	public void printBlackList(){
		// Rows are 43 units apart from y 198: 198, 155, 112 and so on.
		int position = 198; 
		GameObject newEntry;
		foreach (string x in usr.blockedUsers) {
			newEntry = Instantiate(Resources.Load("blockedUserList")) as GameObject;
			newEntry.name = x;
			newEntry.transform.parent = parent;
			newEntry.transform.localScale = Vector3.one;
			newEntry.transform.localPosition = new Vector3(-455,position);
			newEntry.GetComponent<blacklistEach>().userblocked.text = x;
			position -= 43;
			go.Add(newEntry);
		}

	}
	public void addToBlacklist(string blockedUser){
		WWWForm chat = new WWWForm ();
		chat.AddField ("u_id", User.RUNNING_ID);
		chat.AddField ("pass", User.RUNNING_PASS);
		chat.AddField ("blocked_user", blockedUser);
		chat.AddField ("action", "addBlackList");
		// Kept for the check callback, which applies the change only after the server confirms.
		userHandled = blockedUser;
		response = _GLOBAL.getOnline ("privateMsgs.php", chat);
		// Polls every 0.02 s until the request finishes.
		InvokeRepeating ("checkAdd", 0.02f, 0.02f);
	}
	public void deleteBlackList(){
		foreach (GameObject x in go) {
			Destroy(x);
		}
		go.Clear ();
	}
	/// <summary>
	/// On success the name is added to the User object found in the scene, and the private message
	/// button is switched to the unblock label.
	/// </summary>
	void checkAdd(){
		if (response.isDone) {
			CancelInvoke ("checkAdd");
			if (response.error != null) {
				FindObjectOfType<header> ().serverLostPopUp ();
				return;
			}
			if (response.text.Split ('|') [0] == "BANNED") {
				FindObjectOfType<header> ().generalPopUp (_GLOBAL.bannedMsg(response.text), false);
				return;
			}
			if (response.text == "SUCCESS") {
				FindObjectOfType<User>().blockedUsers.Add(userHandled);
				FindObjectOfType<privateMessages>().blockUser.text = labels.unblock_this_user;
				FindObjectOfType<header>().generalPopUp(labels.blocked_user,true);
			}
		}
	}
	public void deleteFromBlacklist(string userBlocked){
		// Returns without a request while a previous unblock is still pending.
		if (blocked)
			return;
		blocked = true;
		WWWForm chat = new WWWForm ();
		chat.AddField ("u_id", User.RUNNING_ID);
		chat.AddField ("pass", User.RUNNING_PASS);
		chat.AddField ("blocked_user", userBlocked);
		chat.AddField ("action", "deleteBlackList");
		userHandled = userBlocked;
		response = _GLOBAL.getOnline ("privateMsgs.php", chat);
		InvokeRepeating ("checkDelete", 0.02f, 0.02f);
	}
	public void checkDelete(){
		if (response.isDone) {
			CancelInvoke ("checkDelete");
			// Cleared before the error checks, so a failed request still allows another attempt.
			blocked=false;
			if (response.error != null) {
				FindObjectOfType<header> ().serverLostPopUp ();
				return;
			}
			if (response.text.Split ('|') [0] == "BANNED") {
				FindObjectOfType<header> ().generalPopUp (_GLOBAL.bannedMsg(response.text), false);
				return;
			}
			if (response.text == "SUCCESS") {
				usr.blockedUsers.Remove(userHandled);
				FindObjectOfType<header>().generalPopUp(labels.unblocked_user,true);
				// When the list is open it is rebuilt from the updated names; otherwise the
				// private message button label goes back to block.
				if(isOpened){
					deleteBlackList();
					printBlackList();
				}else{
					FindObjectOfType<privateMessages>().blockUser.text = labels.block_this_user;
				}
			}
		}
	}
}
