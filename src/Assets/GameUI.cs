/*
 * Hides the confirm dialog at start and shows it whenever Escape is pressed; GotoLevel loads a
 * scene by name and Exit quits the application.
 */
using UnityEngine;

public class GameUI : MonoBehaviour {

	public GameObject ConfirmDialog;
	// Use this for initialization
	void Start () {
		if (ConfirmDialog != null) {
			ConfirmDialog.SetActive(false);
		}
	}
	
	public void GotoLevel(string name) {
		Application.LoadLevel(name);
	}

	public void Exit() {
		Application.Quit();
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if (ConfirmDialog != null) {
				ConfirmDialog.SetActive(true);
			}
		}
	}
}
