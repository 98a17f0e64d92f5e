/*
 * Holds game-wide static state and helpers: server selection and request building, driver and
 * truck rating tables, popup wiring and screen-size checks. The static server field decides which
 * of the three site and endpoint strings the path helpers return, and the rating and truck-prefix
 * helpers read it on every call. Start, on the scene instance, sizes the UI root from the screen
 * diagonal and starts a once-per-second tick. The tick advances the shared serverTime and picks
 * the active map from the root's height. serverTime also feeds ban messages, tracking records and
 * premium checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class _GLOBAL : MonoBehaviour {

	public static string CURRENT_SERVER = "RO";

	public static string ro_website = "http://ro.haulage.example/";
	public static string eu_website = "http://eu.haulage.example/";
	public static string us_website = "http://us.haulage.example/";

	/// <summary>
	/// These are built once from the site strings during static initialization, so later changes to
	/// a site field do not reach them.
	/// </summary>
	public static string ro_server = ro_website + "_server/v1.3/";
	public static string eu_server = eu_website + "_server/v1.3/";
	public static string us_server = us_website + "_server/v1.3/";
	public static string ro_server_pm = ro_website + "_server/privateMsgs/";
	public static string eu_server_pm = eu_website + "_server/privateMsgs/";
	public static string us_server_pm = us_website + "_server/privateMsgs/";
	public static int versionNumber = 44;

	public static string version = "1.3.3";
	public static bool old_version_warning = false;

	public static string _lang;
	public static string uniqueClientID;

	public static bool developmentMode = true;
	public static int tutorial = 0;
	public static int serverTime;
	public static int receivedDailyPrize;

	public static bool smallDisplay = false;

	public UIRoot uiRoot;
	public dailyPrize prize;
	public GameObject exitButton;

	public GameObject smallMap;
	public GameObject largeMap;
	public GameObject pcMap;

	public static string trucksPrefix = "";

	/// <summary>
	/// Only ro, eu and us are recognized. Any other value makes the path helpers return an empty
	/// string, so requests go to the bare file name.
	/// </summary>
	public static string server = "ro";

	public GameObject headerBar;
	public GameObject companyMap;

	public static int chatChannel = 0;

	public GameObject loginMessage;

	public static string _serverPath() {
		if (server == "ro") {
			return ro_server;
		} else if (server == "eu") {
			return eu_server;
		} else if (server == "us") {
			return us_server;
		} else {
			return "";
		}
	}

	public static string webSite() {
		if (server == "ro") {
			return ro_website;
		} else if (server == "eu") {
			return eu_website;
		} else if (server == "us") {
			return us_website;
		} else {
			return "";
		}
	}

	public static string _serverPathPM() {
		if (server == "ro") {
			return ro_server_pm;
		} else if (server == "eu") {
			return eu_server_pm;
		} else if (server == "us") {
			return us_server_pm;
		} else {
			return "";
		}
	}

	public static WWW getPMFile(string file) {
		return new WWW(_serverPathPM() + file);
	}

	/// <summary>
	/// Adds a UnityVersion field holding versionNumber to every post, creating an empty form when
	/// none is given, then posts to the selected endpoint plus file.
	/// </summary>
	public static WWW getOnline(string file, WWWForm postData = null) {
		if (postData == null) {
			postData = new WWWForm();
		}
		postData.AddField("UnityVersion", versionNumber);
		return new WWW(_serverPath() + file, postData);
	}

	//Set slider color based on truck life
	public static Color sliderColor(int truckValue) {
		Color retColor = Color.white;
		// Values 9 down to 1 grade from pure red through orange to yellow-green. Any other value,
		// including 0 and 10, stays white.
		switch (truckValue) {
		case 9:
			retColor = new Color(1f, 0f, 0f);
			break;
		case 8:
			retColor = new Color(1f, 0.15f, 0f);
			break;
		case 7:
			retColor = new Color(1f, 0.35f, 0f);
			break;
		case 6:
			retColor = new Color(1f, 0.5f, 0f);
			break;
		case 5:
			retColor = new Color(1f, 0.75f, 0f);
			break;
		case 4:
			retColor = new Color(0.9f, 1f, 0f);
			break;
		case 3:
			retColor = new Color(0.75f, 1f, 0f);
			break;
		case 2:
			retColor = new Color(0.6f, 1f, 0f);
			break;
		case 1:
			retColor = new Color(0.4f, 1f, 0f);
			break;
		}
		return retColor;
	}

	/// <summary>
	/// adaos counts thousands, and damage lowers a percentage by half its value using integer
	/// division. The sum is scaled by that percentage over 100, then divided by 1000. For cc 2000,
	/// viteza 150, cai 100, damage 20 and adaos 1: (1000+2000+3000+1500)/100*90/1000 gives 6.75.
	/// </summary>
	public static float incarcatura(int cc, int viteza, int cai, int damage, int adaos) {
		int greutatePietre = adaos * 1000;
		int deformation_damage = 100 - (damage / 2);
		float real_weigth = (greutatePietre + cc + viteza * 20 + cai * 15) / 100f * deformation_damage;
		return real_weigth / 1000;
	}

	/// <summary>
	/// Ratings 1 to 3 map to fixed distances. Every other rating, including 0 or a negative one,
	/// returns 1000000.
	/// </summary>
	public static int driverRatingKm(int rating) {
		if (rating == 1) {
			return 20000;
		} else if (rating == 2) {
			return 100000;
		} else if (rating == 3) {
			return 500000;
		} else {
			return 1000000;
		}
	}

	/// <summary>
	/// Uses the lower table when server is us. The premium column applies while
	/// User.drivers_premium is not below serverTime, so rating 3 off us with expired premium gives
	/// 550. Ratings outside 1 to 5 fall through to 0.
	/// </summary>
	public static int ratingDriverKm(int rating) {
		if (server == "us") {
			if (User.drivers_premium < serverTime) {
				if (rating == 1) {
					return 300;
				} else if (rating == 2) {
					return 350;
				} else if (rating == 3) {
					return 400;
				} else if (rating == 4) {
					return 450;
				} else if (rating == 5) {
					return 550;
				}
			} else {
				if (rating == 1) {
					return 350;
				} else if (rating == 2) {
					return 400;
				} else if (rating == 3) {
					return 450;
				} else if (rating == 4) {
					return 500;
				} else if (rating == 5) {
					return 600;
				}
			}
		} else {
			if (User.drivers_premium < serverTime) {
				if (rating == 1) {
					return 350;
				} else if (rating == 2) {
					return 450;
				} else if (rating == 3) {
					return 550;
				} else if (rating == 4) {
					return 650;
				} else if (rating == 5) {
					return 800;
				}
			} else {
				if (rating == 1) {
					return 450;
				} else if (rating == 2) {
					return 600;
				} else if (rating == 3) {
					return 700;
				} else if (rating == 4) {
					return 800;
				} else if (rating == 5) {
					return 1000;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Uses the same tables as ratingDriverKm, but the caller's flag picks the premium column
	/// instead of comparing User.drivers_premium with serverTime.
	/// </summary>
	public static int ratingDriverKmForcePremium(int rating, bool premium) {
		if (server == "us") {
			if (premium == false) {
				if (rating == 1) {
					return 300;
				} else if (rating == 2) {
					return 350;
				} else if (rating == 3) {
					return 400;
				} else if (rating == 4) {
					return 450;
				} else if (rating == 5) {
					return 550;
				}
			} else {
				if (rating == 1) {
					return 350;
				} else if (rating == 2) {
					return 400;
				} else if (rating == 3) {
					return 450;
				} else if (rating == 4) {
					return 500;
				} else if (rating == 5) {
					return 600;
				}
			}
		} else {
			if (premium == false) {
				if (rating == 1) {
					return 350;
				} else if (rating == 2) {
					return 450;
				} else if (rating == 3) {
					return 550;
				} else if (rating == 4) {
					return 650;
				} else if (rating == 5) {
					return 800;
				}
			} else {
				if (rating == 1) {
					return 450;
				} else if (rating == 2) {
					return 600;
				} else if (rating == 3) {
					return 700;
				} else if (rating == 4) {
					return 800;
				} else if (rating == 5) {
					return 1000;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// Both need a header component in the scene, and they differ only in the flag passed to its
	/// generalPopUp.
	/// </summary>
	public static void error(string text) {
		FindObjectOfType<header>().generalPopUp(text, false);
	}

	public static void success(string text) {
		FindObjectOfType<header>().generalPopUp(text, true);
	}

	/// <summary>
	/// Splits the reply on pipes. Field 2 minus serverTime is divided by 3600 and rounded up, and
	/// field 1 goes after the second label, so a gap of 5400 shows 2. Fewer than three fields, or a
	/// non-numeric field 2, throws.
	/// </summary>
	public static string bannedMsg(string returning) {
		return labels.you_are_banned_for + Mathf.Ceil((int.Parse(returning.Split(new char[] { '|' })[2]) - serverTime) / 3600f) + labels.you_are_banned_for2 + returning.Split(new char[] { '|' })[1];
	}

	/// <summary>
	/// The remaining time here is field 2 minus field 3 of the reply rather than serverTime.
	/// </summary>
	public static string bannedMsgLogin(string returning) {
		return labels.you_are_banned_for + Mathf.Ceil((int.Parse(returning.Split(new char[] { '|' })[2]) - int.Parse(returning.Split(new char[] { '|' })[3])) / 3600f) +	labels.you_are_banned_for2 + returning.Split(new char[] { '|' })[1];
	}

	//calculez MD5
	public static string md5(string strToEncrypt) {
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);

		// Convert the hash bytes to a string (base 16)
		string hashString = "";

		// Each of the 16 hash bytes becomes two lowercase hex digits, with a leading zero added
		// where needed, so 0x0a gives 0a.
		for (int i = 0; i < hashBytes.Length; i++) {
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

	/// <summary>
	/// Ratings 1 to 4 step up from 0 to 65. Rating 5 and any value outside 1 to 4 return 150.
	/// </summary>
	public static int ratingNeed(int rating) {
		if (rating == 1) {
			return 0;
		} else if (rating == 2) {
			return 5;
		} else if (rating == 3) {
			return 25;
		} else if (rating == 4) {
			return 65;
		} else {
			return 150;
		}
	}

	// Select a new pop-up and add a listener on the "do" button
	public static void askPopup(string msg, string doL, string function, MonoBehaviour behavior) {
		// Finds the popup parts by object name, so these objects must exist and be active. The DO
		// IT click list is cleared before adding, so only the method just named on behavior runs.
		GameObject.Find("MasterPopUp").GetComponent<TweenAlpha>().PlayForward();
		GameObject.Find("MasterMessage").GetComponent<UILabel>().text = msg;
		GameObject.Find("MasterDoLabel").GetComponent<UILabel>().text = doL;
		GameObject.Find("DO IT").GetComponent<UIButton>().onClick.Clear();
		GameObject.Find("DO IT").GetComponent<UIButton>().onClick.Add(new EventDelegate(behavior, function));
		GameObject.Find("MasterDoLabel").GetComponent<UILabel>().text = doL;
	}

	public static void backPopup() {
		GameObject.Find("MasterPopUp").GetComponent<TweenAlpha>().PlayReverse();
	}

	// Use this for initialization
	void Start() {
		if (receivedDailyPrize > 0) {
			prize.openPanel(receivedDailyPrize);
		}
		InvokeRepeating("serverTimeCount", 0.0f, 1f);

		// Screens narrower than 3:2 shift the company map further left.
		if ((float)Screen.width / (float)Screen.height < 1.5) {
			companyMap.GetComponent<UITexture>().leftAnchor.absolute = -150;
		} else {
			companyMap.GetComponent<UITexture>().leftAnchor.absolute = -10;
		}

		// This is the default scale, replaced below for diagonals under 6.8 inches. A 5-inch phone
		// gets manual height 730 and scale 1.52 by 1.30.
		headerBar.transform.localScale = new Vector3(1.43f, 1.24f, 1f);
		if (DeviceDiagonalSizeInInches() < 6.8f) {
			uiRoot.manualHeight = 730;
			headerBar.transform.localScale = new Vector3(1.52f, 1.30f, 1f);
		} else if (DeviceDiagonalSizeInInches() >= 6.8f && DeviceDiagonalSizeInInches() <= 9) {
			uiRoot.manualHeight = 840;
		} else if (DeviceDiagonalSizeInInches() > 9) {
			uiRoot.manualHeight = 950;
		}

		//for US version of the game; US trucks need an "u" before the vehicle info.
		if (server == "us") {
			trucksPrefix = "u";
		}

		//PC
		if (uiRoot.scalingStyle == UIRoot.Scaling.Flexible) {
			if (DeviceDiagonalSizeInInches() <= 16) {
				uiRoot.minimumHeight = 920;
				uiRoot.maximumHeight = 920;
			} else if (DeviceDiagonalSizeInInches() > 16) {
				uiRoot.minimumHeight = 990;
				uiRoot.maximumHeight = 990;
			}
		}
	}

	/// <summary>
	/// Returns u when the server is us and special is 0, or when any other server has special 1.
	/// Every other combination, including unknown special values, returns empty.
	/// </summary>
	public static string truckPrefix(string special = "0") {
		if (server == "us" && special == "0") {
			return "u";
		} else if (server == "us" && special == "1") {
			return "";
		} else if (server != "us" && special == "1") {
			return "u";
		} else {
			return "";
		}
	}

	/// <summary>
	/// Runs once per second from Start. Under ConstrainedOnMobiles, a manual height up to 800 shows
	/// the small map and sets smallDisplay, so the 730 that Start gives small diagonals selects it.
	/// Larger heights and Flexible scaling show the large map.
	/// </summary>
	void serverTimeCount() {
		serverTime++;
		if (uiRoot.scalingStyle == UIRoot.Scaling.ConstrainedOnMobiles && uiRoot.manualHeight <= 800) {
			smallMap.SetActive(true);
			largeMap.SetActive(false);
			pcMap.SetActive(false);

			smallDisplay = true;
		} else if (uiRoot.scalingStyle == UIRoot.Scaling.ConstrainedOnMobiles && uiRoot.manualHeight >= 800) {
			smallMap.SetActive(false);
			largeMap.SetActive(true);
			pcMap.SetActive(false);

			smallDisplay = false;
		} else if (uiRoot.scalingStyle == UIRoot.Scaling.Flexible) {
			pcMap.SetActive(false);
			smallMap.SetActive(false);
			largeMap.SetActive(true);

			smallDisplay = false;
		}
	}

	//Tracking
	private static List<tracking> track = new List<tracking>();

	/// <summary>
	/// Records serverTime with the location in the static list, then rebuilds the tracking string
	/// from every step so far.
	/// </summary>
	public static void saveTrack(string location) {
		track.Add(new tracking(serverTime, location));
		sendTracking();
	}

	/// <summary>
	/// Joins the steps with " }{ " and trims the last four characters, so two steps give "10 | a }{
	/// 12 | b". saveTrack adds a step first, so the list is never empty here and the trim cannot go
	/// negative.
	/// </summary>
	private static void sendTracking() {
		string trackData = "";
		foreach (tracking step in track) {
			trackData += step.time + " | " + step.location + " }{ ";
		}
		trackData = trackData.Substring(0, trackData.Length - 4);
	}

	/// <summary>
	/// Converts pixel size to inches through Screen.dpi and returns the diagonal. A 1080 by 1920
	/// screen at 440 dpi gives about 5.0 inches, and a dpi of 0 makes the result infinite.
	/// </summary>
	public static float DeviceDiagonalSizeInInches() {
		float screenWidth = Screen.width / Screen.dpi;
		float screenHeight = Screen.height / Screen.dpi;
		float diagonalInches = Mathf.Sqrt(Mathf.Pow(screenWidth, 2) + Mathf.Pow(screenHeight, 2));
		return diagonalInches;
	}
} // END class _GLOBAL
