/*
 * Writes a prize amount into a label, then plays the panel's tween forward.
 */
using UnityEngine;

public class dailyPrize : MonoBehaviour {
	public TweenAlpha panel;
	public UILabel amount;

	public void openPanel(int prize) {
		amount.text = prize.ToString();
		panel.PlayForward();
	}
}
