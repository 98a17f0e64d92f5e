/*
 * Exposes two editor-assigned audio sources for other components to play.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public AudioSource newPM;
	public AudioSource newChat;
}
