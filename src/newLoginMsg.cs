/*
 * Shows the login screen's pop-up messages and switches between its language, login and register
 * panels. printLoginMessage shows text that hides itself 0.4 s later. printAskForServer fills a
 * two-button dialog and stores a location string, which button1AskForServer later reads to route
 * the first button to languageSelect or loginScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class newLoginMsg : MonoBehaviour {
	
	public GameObject loginMessage;
	public GameObject askForServer;
	private string location;
	
	public GameObject langSelectPanel;
	public GameObject loginPanel;
	
	/* REGISTER PANEL */
	public GameObject registerPanel;
	
	
	public void printLoginMessage(string message) {
		loginMessage.SetActive(true);
		loginMessage.transform.Find("Text").GetComponent<Text>().text = message;
		
		if(IsInvoking("closePrintLoginMessage")) {
			CancelInvoke("closePrintLoginMessage");
		}
		// closePrintLoginMessage cancels its own repeat, so this acts as a single hide after 0.4
		// s; the cancel above restarts that delay for each new message.
		InvokeRepeating("closePrintLoginMessage",0.4f,0.4f);
	}
	
	private void closePrintLoginMessage() {
		loginMessage.SetActive(false);
		CancelInvoke("closePrintLoginMessage");
	}
	
	public void printAskForServer(string message, string button1, string button2, string location) {
		// This flips visibility rather than forcing it on, so a second call while the dialog is
		// open hides it.
		askForServer.SetActive(!askForServer.activeSelf);
		askForServer.transform.Find("Dialog").Find("Text").GetComponent<Text>().text = message;
		askForServer.transform.Find("Dialog").Find("Button1").Find("Text").GetComponent<Text>().text = button1;
		askForServer.transform.Find("Dialog").Find("Button2").Find("Text").GetComponent<Text>().text = button2;
		this.location = location;
	}
	
	public void closeAskForServer() {
		askForServer.SetActive(false);
	}
	
	public void button1AskForServer() {
		askForServer.SetActive(false);
		
		if(location == "web") {
			GameObject.FindObjectOfType<languageSelect>().clickOnGoToAnotherWebsite();
			return;
		}
		
		if(location == "login") {
			GameObject.FindObjectOfType<loginScript>().otherServerAccept();
			return;
		}
		
		// Any other location, such as "app", falls through to here.
		GameObject.FindObjectOfType<languageSelect>().downloadAnOtherApp();
	}

	public void selectLanguage() {
		langSelectPanel.SetActive(false);
		loginPanel.SetActive(true);
	}
	
	public void reselectLanguage() {
		langSelectPanel.SetActive(true);
		loginPanel.SetActive(false);
	}
	
	/* REGISTER PANEL */
	public void swithLoginRegister() {
		// Both panels are flipped, so this swaps them only while exactly one of the two is active.
		registerPanel.SetActive(!registerPanel.activeSelf);
		loginPanel.SetActive(!loginPanel.activeSelf);
	}
}
