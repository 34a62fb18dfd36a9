using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {

	bool soundOn=true;

	// Use this for initialization
	void Start () {
	
		// This sets the global listener volume, so it mutes every sound in the game. The label is
		// only written on a click.
		GetComponent<Button>().onClick.AddListener(()=>{
			if(soundOn==false)
			{
				GetComponentInChildren<Text>().text = "Âm thanh: Bật";
				AudioListener.volume = 1.0f;
				soundOn=true;
			}
			else
			{
				GetComponentInChildren<Text>().text = "Âm thanh: Tắt";
				AudioListener.volume = 0f;
				soundOn=false;
			}
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
