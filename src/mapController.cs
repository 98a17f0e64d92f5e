using System.Linq;
using UnityEngine;

public class mapController : MonoBehaviour {
	public static bool checkAuto;
	public User usr;
	public UILabel routes;

	// Once the player is loaded, writes each contract's route on this map.
	public void checkNewRoute() {
		if (!User.LOADED_USER) {
			return;
		}
		routes.text = string.Join("\n", usr.contracts.Select(contract => usr.city.Find(c => c.id == contract.loadCity).name + " - " + usr.city.Find(c => c.id == contract.destination_id).name));
		checkAuto = true;
	}
}
