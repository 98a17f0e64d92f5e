/*
 * Turns chat off or on; Chat.checkNewMsgs reads the stored deactivateChat flag and skips polling
 * while it is 1.
 */
using UnityEngine;

public class deactivateChat : MonoBehaviour {
	public GameObject pcChat,mobileChat;
	public void deactivate_chat(){
		pcChat.SetActive (false);
		mobileChat.SetActive (false);
		PlayerPrefs.SetInt ("deactivateChat", 1);
		gameObject.SetActive (true);
	}
	public void activate_chat(){
		mobileChat.SetActive (true);
		PlayerPrefs.SetInt ("deactivateChat", 0);
		gameObject.SetActive (false);
	}
}
