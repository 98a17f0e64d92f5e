/*
 * One block-list row; its button asks blacklist to unblock the shown name and hides itself for
 * 0.15 s.
 */
using UnityEngine;

public class blacklistEach : MonoBehaviour {
	public UILabel userblocked;
	public GameObject deleteButton;
	public GameObject spinner;

	public void blockDeleteUser(){
		FindObjectOfType<blacklist> ().deleteFromBlacklist (userblocked.text);
		deleteButton.SetActive (false);
		Invoke ("backDeleteButton", .15f);
	}
	void backDeleteButton(){
		deleteButton.SetActive (true);
	}
}
