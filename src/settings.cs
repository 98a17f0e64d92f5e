using UnityEngine;

public class settings : MonoBehaviour {
	// Forgets the cached catalogues, so that another server's are not reused.
	public void doTheReset() {
		PlayerPrefs.DeleteKey("saved_cities");
		PlayerPrefs.DeleteKey("saved_distances");
		PlayerPrefs.DeleteKey("saved_trailers");
		PlayerPrefs.DeleteKey("saved_trucks");
		PlayerPrefs.DeleteKey("saved_engines");
		PlayerPrefs.DeleteKey("saved_cargos");
	}
}
