/*
 * Handles chat channel choice, but only on the eu server; on any other server the object is
 * destroyed. The channel index is taken from the first character of the clicked object's name. It
 * is saved in PlayerPrefs and copied to _GLOBAL.chatChannel, and Chat then reloads.
 */
using UnityEngine;

public class chatChannels : MonoBehaviour {
	public UISprite[] channels;
	public TweenAlpha channelList;
	// Use this for initialization
	void Start () {
		if (_GLOBAL.server != "eu") {
			// Destroy is deferred to the end of the frame, so the rest of Start still runs.
			Destroy(gameObject);
		}
		if (_GLOBAL.server == "eu")
			_GLOBAL.chatChannel = PlayerPrefs.GetInt("chatChannel",0);

		highlightChannel (_GLOBAL.chatChannel);
	}
	public void clickChannel(GameObject g){
		try{
			// A name beginning with 2 selects channel 2, and a name that cannot be parsed
			// highlights channel 0.
			highlightChannel(int.Parse(g.name.Substring(0,1)));
		}catch(System.Exception){
			highlightChannel (0);
		}
		PlayerPrefs.SetInt ("chatChannel", int.Parse (g.name.Substring (0, 1)));
		if(_GLOBAL.server=="eu")
			_GLOBAL.chatChannel = PlayerPrefs.GetInt("chatChannel",0);
		FindObjectOfType<Chat>().refreshChannelMessages();
		channelList.PlayReverse ();
		
	}

	void highlightChannel(int channel){
		for (int x=0; x<channels.Length; x++) {
			// The selected index is shown in green and every other channel in grey.
			if(channel==x){
				channels[x].color = new Color(0.072f, 0.816f, 0.0771f);
			}else{
				channels[x].color = new Color(0.274f, 0.349f, 0.396f);
			}
		}
	}
}
