/*
 * Picks a canvas scale factor once at start, and only for screens at least 1.5 times as wide as
 * they are tall. Narrower screens keep the scaler's own value. Heights below 500 get 0.32.
 * Otherwise the diagonal band and then the height band choose the factor, so a 1920x1080 screen of
 * 5.0 inches gets 0.65.
 */
using UnityEngine;

public class CanvasScalerMobile : MonoBehaviour {
	public UnityEngine.UI.CanvasScaler canvas;

	void Start () {
		if((float)Screen.width / (float)Screen.height >= 1.5) {
			if(Screen.height < 500) {
				canvas.scaleFactor = 0.32f;
			} else {
				if(_GLOBAL.DeviceDiagonalSizeInInches() < 5.25f) {
					if(Screen.height < 820) {
						canvas.scaleFactor = 0.44f;
					} else if(Screen.height < 1210) {
						canvas.scaleFactor = 0.65f;
					} else {
						canvas.scaleFactor = 0.85f;
					}
				} else if(_GLOBAL.DeviceDiagonalSizeInInches() >= 5.25f && _GLOBAL.DeviceDiagonalSizeInInches() < 7.1f) {
					if(Screen.height < 820) {
						canvas.scaleFactor = 0.44f;
					} else if(Screen.height < 1210) {
						canvas.scaleFactor = 0.6f;
					} else {
						canvas.scaleFactor = 0.8f;
					}
				} else {
					if(Screen.height < 820) {
						canvas.scaleFactor = 0.39f;
					} else if(Screen.height < 1210) {
						canvas.scaleFactor = 0.55f;
					} else {
						canvas.scaleFactor = 0.75f;
					}
				}
			}
		}
	}
}
