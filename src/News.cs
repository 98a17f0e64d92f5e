/*
 * Shows newsLst as a scrolling panel of spawned newsEach entries and raises a popup for newsLst[0]
 * when its id is above the one stored in PlayerPrefs. Both close methods play the reverse tween,
 * then finish the work after a short Invoke delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class News : MonoBehaviour {
	public List<newsList> newsLst = new List<newsList>();
	List<GameObject> go = new List<GameObject>();
	public TweenAlpha newsPopup, panel;
	
	public UILabel newsTitle, newsMsg, newsDate;
	public Transform parent;
	
	public void openPanel () {
		panel.gameObject.SetActive (true);
		panel.PlayForward ();
		printAllNews ();
	}
	public void closePanel(){
		panel.PlayReverse ();
		Invoke("closePanelX",.03f);
	}
	void closePanelX(){
		deleteGameObjects ();
		panel.gameObject.SetActive (false);
	}
	
	public void printAllNews(){
		GameObject newEntry ;
		// Entries are 250 units apart starting at y 200, so three items sit at 200, -50 and -300.
		float position = 200;
		foreach (newsList x in newsLst) {
			newEntry = Instantiate(Resources.Load("newsEach")) as GameObject;
			
			newEntry.transform.parent = parent;
			newEntry.transform.localScale = Vector3.one;
			newEntry.transform.localPosition = new Vector3(-498,position);
			
			newEntry.transform.Find("title").GetComponent<UILabel>().text = x.title;
			newEntry.transform.Find("message").GetComponent<UILabel>().text = x.message;
			newEntry.transform.Find("date").GetComponent<UILabel>().text = x.date;
			position -= 250;
			go.Add(newEntry);
		}
	}
	
	public void closePopup(){
		newsPopup.PlayReverse ();
		Invoke ("closePopupX", .02f);
	}
	void closePopupX(){
		newsPopup.gameObject.SetActive (false);
	}
	
	public void checkNewNews(){
		if (!PlayerPrefs.HasKey ("lastNewsID")) {
			// On the first run the current id is stored, so no popup appears; newsLst must hold at
			// least one item.
			PlayerPrefs.SetInt ("lastNewsID", newsLst [0].id);
		}
		// The popup shows only when newsLst[0].id is above the stored id, and storing the new id
		// afterwards shows it only once.
		if (PlayerPrefs.GetInt ("lastNewsID") < newsLst [0].id) {
			newsPopup.gameObject.SetActive (true);
			newsTitle.text = newsLst [0].title;
			newsMsg.text = newsLst [0].message;
			newsDate.text = newsLst [0].date;
			newsPopup.PlayForward ();
			PlayerPrefs.SetInt ("lastNewsID", newsLst [0].id);
		}
	}
	public void deleteGameObjects(){
		foreach (GameObject x in go) {
			Destroy (x);
		}
		go.Clear ();
	}
	
}
