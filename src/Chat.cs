/*
 * Shows the chosen chat channel in an NGUI scroll view, built from XML sent back by
 * generalChat.php. Start waits 0.01 s. openChat then runs a full download and polls every 0.7 s.
 * When a poll's text differs from lastIDReaded, only newer messages are fetched, or everything is
 * reloaded once more than 70 are held. Each request sits in its own WWW field and is checked by an
 * InvokeRepeating callback that cancels itself once isDone. The go and msg lists hold the spawned
 * entries, named by message ID, and their data side by side.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using System;

public class Chat : MonoBehaviour {
	public Transform parent;
	XmlDocument getXml = new XmlDocument();
	public Transform chatTransform;
	public Transform rootTransform;
	public UIPanel scrollPanel;
	public UIScrollView scrollView;
	WWW response;
	WWW editResponse, deleteResponse, downloadResponse, lastMsgsResponse;
	/// <summary>
	/// Spawned message entries, each named with its message ID as a string; checkDelete finds
	/// entries to destroy by that name.
	/// </summary>
	List<GameObject> go = new List<GameObject> ();
	/// <summary>
	/// Message data kept alongside go; openEdit reads text from here, and successful edits and
	/// deletes update it.
	/// </summary>
	public List<chatMsgList> msg = new List<chatMsgList>();
	public UILabel lastMsgLabel;
	public UILabel editMsgLabel;
	public TweenAlpha contentChat;
	public TweenScale headChat;
	public GameObject scrollMsgs;
	public GameObject deletePanel;
	public GameObject editPanel;
	public UIInput editInput;
	
	/// <summary>
	/// Message ID chosen in openEdit or openDelete, read again when the request is built and when
	/// its reply is applied.
	/// </summary>
	int selectedMessage;
	
	/// <summary>
	/// Starting clip offset and position of the scroll panel, captured in Start so each full reload
	/// can put the scroll back where it began.
	/// </summary>
	Vector2 initOffset;
	Vector3 initTransform;

	void Start(){
		initOffset = scrollPanel.clipOffset;
		initTransform = scrollPanel.transform.position;
		Invoke ("openChat", .01f);
	}

	public void deactivateChat(){

	}

	void openChat(){
		// The list stays hidden until the user opens it, but the download still fills it in the
		// background.
		scrollMsgs.SetActive (false);
		downloadAllMessages ();
		// checkNewMsgs runs on every tick but returns at once while the deactivateChat preference
		// is 1.
		InvokeRepeating ("checkNewMsgs", .7f, .7f);
	}


	/// <summary>
	/// ID of the newest message shown, compared with the polled file's text; a full reload sets it
	/// to null until its first node is read.
	/// </summary>
	string lastIDReaded;
	/// <summary>
	/// Entry that the next incrementally added message is anchored beneath.
	/// </summary>
	GameObject belowMessage;

	//open Edit
	public void openEdit(int selected){
		selectedMessage = selected;
		// Find returns null when no stored message has this ID, so the ID passed in must be one
		// held in msg.
		editMsgLabel.text = msg.Find (chatMsgList => chatMsgList.ID == selected).message;
		editInput.value = editMsgLabel.text;
		editPanel.SetActive (true);
	}
	//close Edit
	public void closeEdit(){
		editPanel.SetActive (false);
	}
	//OpenDelete
	public void openDelete(int selected){
		selectedMessage = selected;
		deletePanel.SetActive (true);
	}
	//CloseDelete
	public void closeDelete(){
		deletePanel.SetActive (false);
	}
	//Edit Msg
	public void editMsg(){
		WWWForm chat = new WWWForm ();
		chat.AddField ("u_id", User.RUNNING_ID);
		chat.AddField ("pass", User.RUNNING_PASS);
		chat.AddField ("action", "edit_chat");
		chat.AddField ("messageID", selectedMessage.ToString ());
		// The edited text is taken from editMsgLabel, which openEdit filled from the stored
		// message.
		chat.AddField ("message", editMsgLabel.text);
		
		editResponse = _GLOBAL.getOnline ("adminXYZ.php", chat);
		// Polls every 0.02 s until the reply arrives.
		InvokeRepeating ("checkEdit", 0.02f, 0.02f);
	}
	//Delete Msg
	public void deleteMsg(){
		WWWForm chat = new WWWForm ();
		chat.AddField ("u_id", User.RUNNING_ID);
		chat.AddField ("pass", User.RUNNING_PASS);
		chat.AddField ("action", "delete_chat");
		chat.AddField ("messageID", selectedMessage.ToString ());
		deleteResponse = _GLOBAL.getOnline ("adminXYZ.php", chat);
		InvokeRepeating ("checkDelete", 0.02f, 0.02f);
	}
	//check Delete
	void checkDelete(){
		// A network error shows the server-lost popup, a reply whose first |-separated field is
		// BANNED shows the ban message, and only the exact text SUCCESS removes the message; any
		// other reply leaves the panel open and changes nothing.
		if (deleteResponse.isDone) {
			CancelInvoke ("checkDelete");
			if(deleteResponse.error != null){
				FindObjectOfType<header> ().serverLostPopUp();
				return;
			}
			if ( deleteResponse.text.Split('|')[0] == "BANNED"){
				FindObjectOfType<header>().generalPopUp(_GLOBAL.bannedMsg(deleteResponse.text),false);
				return;
			}
			if(deleteResponse.text=="SUCCESS"){
				msg.Remove(msg.Find(chatMsgList => chatMsgList.ID == selectedMessage));
				// Destroyed entries remain in go and compare equal to null, hence the null check;
				// every entry named with the ID is destroyed.
				for(int x=0;x<go.Count;x++){
					if(go[x] != null && go[x].name == selectedMessage.ToString()){
						Destroy(go[x]);
					}
				}
				closeDelete();
			}
		}
	}
	//check Edit
	void checkEdit(){
		// Reply handling follows the same three cases as checkDelete.
		if (editResponse.isDone) {
			CancelInvoke ("checkEdit");
			if(editResponse.error != null){
				FindObjectOfType<header> ().serverLostPopUp();
				return;
			}
			if ( editResponse.text.Split('|')[0] == "BANNED"){
				FindObjectOfType<header>().generalPopUp(_GLOBAL.bannedMsg(editResponse.text),false);
				return;
			}
			if(editResponse.text=="SUCCESS"){
				// The shown entry is found as the child of parent named with the ID, then its
				// child named Message; the stored record is updated after it.
				parent.Find(selectedMessage.ToString()).Find("Message").GetComponent<UILabel>().text = editMsgLabel.text;
				msg.Find(chatMsgList => chatMsgList.ID == selectedMessage).message = editMsgLabel.text;
				closeEdit();
			}
		}
	}

	public void toggleChat(){
		contentChat.Toggle ();
		headChat.Toggle ();
		// Visibility is flipped to match the tween toggle rather than set from a separate flag.
		if (scrollMsgs.activeSelf) {
			scrollMsgs.SetActive (false);
		} else {
			scrollMsgs.SetActive (true);
		}
	}

	public void onChat(){
		contentChat.PlayForward ();
		headChat.PlayForward ();
		scrollMsgs.SetActive (true);
	}

	public void offChat(){
		contentChat.PlayReverse ();
		headChat.PlayReverse ();
		scrollMsgs.SetActive (false);
	}

	public void checkNewMsgs(){
		// This preference is written by deactivateChat; while it is 1 no poll is made.
		if (PlayerPrefs.GetInt ("deactivateChat", 0) == 1)
			return;
		response = _GLOBAL.getPMFile ("generalChat");
		// Checks for the poll reply every 0.003 s.
		InvokeRepeating ("getCheckNewMsgs", 0.003f, 0.003f);
	}
	void getCheckNewMsgs(){
		// Cancels as soon as the request is done, even on error; a failed poll simply waits for
		// the next 0.7 s tick.
		if (response.isDone) {
			CancelInvoke ("getCheckNewMsgs");
		}
		if (response.isDone && response.error == null && response.text!=lastIDReaded) {
			// With more than 70 messages held, a full reload replaces the list instead of
			// appending to it, which clears go and msg. For example, 71 held messages plus a new
			// one leads to a fresh download.
			if(msg.Count > 70){
				downloadAllMessages();
			}else{
				WWWForm chat = new WWWForm();
				chat.AddField("action","readLastMsg");
				chat.AddField("channel",_GLOBAL.chatChannel);
				// Asks the server only for messages after lastIDReaded.
				chat.AddField("last",lastIDReaded);
				lastMsgsResponse = _GLOBAL.getOnline("generalChat.php",chat);
				InvokeRepeating("checkNewMsgLoaded", 0.003f, 0.003f);
			}
		}
	}
	
	void checkNewMsgLoaded(){
		if (lastMsgsResponse.isDone) {
			CancelInvoke("checkNewMsgLoaded");
			// On error no entries are added and lastIDReaded is unchanged, so the next differing
			// poll asks again from the same point.
			if(lastMsgsResponse.error != null)
				return;
			getXml.LoadXml (lastMsgsResponse.text);
			XmlNodeList nodelist = getXml.GetElementsByTagName ("messages");
			GameObject newEntry ;
			foreach (XmlNode node in nodelist) {
				// Each incoming message plays the new-chat sound if an AudioManager exists.
				if(FindObjectOfType<AudioManager>()!=null)
					FindObjectOfType<AudioManager>().newChat.Play();
				newEntry = Instantiate(Resources.Load("ChatMessage")) as GameObject;
				newEntry.name = node.SelectSingleNode("id").InnerText;
				newEntry.transform.parent = parent;
				newEntry.transform.localScale = Vector3.one;
				// Temporary position; the anchors set below decide where the entry finally sits.
				newEntry.transform.localPosition = new Vector3(-330, 115);
				// Messages whose user_id equals RUNNING_ID are tinted dark green and all others
				// white; the rank passed in decides whether the edit and delete buttons appear.
				newEntry.GetComponent<chatMessageEach>().Set(int.Parse(node.SelectSingleNode("id").InnerText),int.Parse(node.SelectSingleNode("user_id").InnerText),node.SelectSingleNode("user").InnerText,node.SelectSingleNode("date").InnerText,node.SelectSingleNode("message").InnerText,(int.Parse(node.SelectSingleNode("user_id").InnerText) == User.RUNNING_ID)?new Color(0,.3f,0):Color.white,User.rank);
				// NGUI relative 0 with offset -5 puts the new entry's top 5 units below the bottom
				// of the previous newest entry.
				if(belowMessage != null)
					newEntry.GetComponent<UISprite>().topAnchor.Set(belowMessage.transform, 0, -5);
				
				msg.Add (new chatMsgList(int.Parse(node.SelectSingleNode("id").InnerText),int.Parse(node.SelectSingleNode("user_id").InnerText),node.SelectSingleNode("user").InnerText,node.SelectSingleNode("message").InnerText,node.SelectSingleNode("date").InnerText));
				// Updated per node, so after the loop it holds the ID of the last node in the
				// reply.
				lastIDReaded = node.SelectSingleNode("id").InnerText;
				// Left and right edges are inset 5 units from the sides of the scroll view.
				newEntry.GetComponent<UISprite>().leftAnchor.Set(scrollView.transform, 0, 5);
				newEntry.GetComponent<UISprite>().rightAnchor.Set(scrollView.transform, 1, -5);
				if(node.SelectSingleNode("premium").InnerText=="1"){
					newEntry.GetComponent<chatMessageEach>().premiumIcon.enabled = true;
				}
				// The preview keeps 70 characters: a 100-character message shows its first 70
				// followed by "...".
				if(node.SelectSingleNode("message").InnerText.Length>70)
					lastMsgLabel.text = node.SelectSingleNode("user").InnerText+": " + node.SelectSingleNode("message").InnerText.Substring(0,70) + "...";
				else
					lastMsgLabel.text = node.SelectSingleNode("user").InnerText+": " + node.SelectSingleNode("message").InnerText;
				belowMessage = newEntry;
				go.Add(newEntry);

				// Scrolls the content up by the message label's height plus 45; a label 20 high
				// moves it 65.
				scrollView.MoveRelative(new Vector3(0, newEntry.GetComponent<chatMessageEach>().message.height + 45));
			}
		}
		
	}
	/// <summary>
	/// Adds the user's own message at once, using the ID and date given, as the same kind of entry
	/// as an incoming one but with the local user's name, dark green tint and the given premium
	/// flag.
	/// </summary>
	public void messageSent(string id, string date, string message, bool premium){
		GameObject newEntry = Instantiate(Resources.Load("ChatMessage")) as GameObject;
		newEntry.name = id;
		newEntry.transform.parent = parent;
		newEntry.transform.localScale = Vector3.one;
		newEntry.transform.localPosition = new Vector3(-330, 115);
		newEntry.GetComponent<chatMessageEach>().Set(int.Parse(id),User.RUNNING_ID,User.username,date,message,new Color(0,.3f,0),User.rank);
		if(belowMessage != null)
			newEntry.GetComponent<UISprite>().topAnchor.Set(belowMessage.transform, 0, -5);
		msg.Add (new chatMsgList(int.Parse(id),User.RUNNING_ID,User.username,message,date));
		
		// Storing this ID means a poll whose text equals it fetches nothing, so the message is not
		// added a second time.
		lastIDReaded = id;
		scrollView.MoveRelative(new Vector3(0, newEntry.GetComponent<chatMessageEach>().message.height + 45));
		newEntry.GetComponent<UISprite>().leftAnchor.Set(scrollView.transform, 0, 5);
		newEntry.GetComponent<UISprite>().rightAnchor.Set(scrollView.transform, 1, -5);
		if(premium){
			newEntry.GetComponent<chatMessageEach>().premiumIcon.enabled = true;
		}
		if(message.Length>70)
			lastMsgLabel.text = User.username+": " + message.Substring(0,70) + "...";
		else
			lastMsgLabel.text = User.username+": " + message;

		// Same 70-message cap as the poll path; the reload also replaces the entry just built.
		if (msg.Count > 70) {
			downloadAllMessages ();
		}
		belowMessage = newEntry;
		go.Add(newEntry);
		
	}

	/// <summary>
	/// Clears at once so the old channel's messages disappear before the download for the new
	/// _GLOBAL.chatChannel returns.
	/// </summary>
	public void refreshChannelMessages(){
		for (int x=0; x<go.Count; x++) {
			Destroy(go[x]);
		}
		go.Clear ();
		msg.Clear ();
		downloadAllMessages ();
	}
	
	/// <summary>
	/// Full fetch of the current channel; unlike the incremental request it sends no last field.
	/// </summary>
	public void downloadAllMessages(){

		WWWForm chat = new WWWForm();
		chat.AddField("action","readMsg");
		chat.AddField("channel",_GLOBAL.chatChannel);
			downloadResponse = _GLOBAL.getOnline("generalChat.php",chat);
		
		InvokeRepeating ("checkDownloadAll", 0.02f, 0.02f);
	}
	
	void checkDownloadAll(){
		if (downloadResponse.isDone) {
			CancelInvoke("checkDownloadAll");
		}
		// Works only on a successful reply; after an error the existing entries stay.
		if (downloadResponse.isDone && downloadResponse.error == null) {
			
			getXml.LoadXml (downloadResponse.text);
			XmlNodeList nodelist;
			GameObject newEntry;
			GameObject actual =null;
			nodelist = getXml.GetElementsByTagName ("messages");
			
			// null marks that the first node has not been read yet.
			lastIDReaded=null;
			for (int x=0; x<go.Count; x++) {
				Destroy(go[x]);
			}
			go.Clear ();
			msg.Clear ();
			// Puts the scroll back to its starting state before the entries are rebuilt.
			scrollPanel.clipOffset = initOffset;
			scrollPanel.transform.position = initTransform;

			int size = 0;
			
			foreach (XmlNode node in nodelist) {
				newEntry = Instantiate(Resources.Load("ChatMessage")) as GameObject;
				newEntry.name = node.SelectSingleNode("id").InnerText;
				newEntry.transform.parent = parent;
				newEntry.transform.localScale = Vector3.one;
				
				// Gap and starting y grow by 20 per length bracket: a 100-character message falls
				// in the 118 bracket, giving size 85 and y -150; a 300-character one gives 145 and
				// -90.
				if(node.SelectSingleNode("message").InnerText.Length <= 55){
					size = 65;
					newEntry.transform.localPosition = new Vector3(-330, -170);
				}
			else
				if(node.SelectSingleNode("message").InnerText.Length <= 118){
					size = 85;
					newEntry.transform.localPosition = new Vector3(-330, -150);
				}else
				if(node.SelectSingleNode("message").InnerText.Length <= 168){
					size = 105;
					newEntry.transform.localPosition = new Vector3(-330, -130);
				}else
				if(node.SelectSingleNode("message").InnerText.Length <= 228){
					size = 125;
					newEntry.transform.localPosition = new Vector3(-330, -110);
				}else
				if(node.SelectSingleNode("message").InnerText.Length > 228){
					size = 145;
					newEntry.transform.localPosition = new Vector3(-330, -90);
				}
				newEntry.GetComponent<chatMessageEach>().Set(int.Parse(node.SelectSingleNode("id").InnerText),int.Parse(node.SelectSingleNode("user_id").InnerText),node.SelectSingleNode("user").InnerText,node.SelectSingleNode("date").InnerText,node.SelectSingleNode("message").InnerText,(int.Parse(node.SelectSingleNode("user_id").InnerText) == User.RUNNING_ID)?new Color(0,.3f,0):Color.white,User.rank);
				// Each entry after the first is anchored with its top size units above the
				// previous entry's top, so later nodes stack upward and the first node lands at
				// the bottom.
				if(actual!=null)
					newEntry.GetComponent<UISprite>().topAnchor.Set(actual.transform, 1, size);
				newEntry.GetComponent<UISprite>().leftAnchor.Set(scrollView.transform, 0, 5);
				newEntry.GetComponent<UISprite>().rightAnchor.Set(scrollView.transform, 1, -5);
				
				if(node.SelectSingleNode("premium").InnerText=="1"){
					newEntry.GetComponent<chatMessageEach>().premiumIcon.enabled = true;
				}

				msg.Add (new chatMsgList(int.Parse(node.SelectSingleNode("id").InnerText),int.Parse(node.SelectSingleNode("user_id").InnerText),node.SelectSingleNode("user").InnerText,node.SelectSingleNode("message").InnerText,node.SelectSingleNode("date").InnerText));
				// Only the first node sets lastIDReaded, belowMessage and the preview, so the
				// bottom entry counts as newest and incremental messages go beneath it.
				if(lastIDReaded==null){
				lastIDReaded = node.SelectSingleNode("id").InnerText;
					belowMessage = newEntry;
					if(node.SelectSingleNode("message").InnerText.Length>70)
						lastMsgLabel.text = node.SelectSingleNode("user").InnerText+": " + node.SelectSingleNode("message").InnerText.Substring(0,70) + "...";
					else
						lastMsgLabel.text = node.SelectSingleNode("user").InnerText+": " + node.SelectSingleNode("message").InnerText;
				}
				actual = newEntry;
				go.Add(newEntry);
			}
			
			
		}
	}
}
