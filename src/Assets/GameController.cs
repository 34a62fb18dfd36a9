/*
 * Holds the player's coin balance, loaded from PlayerPrefs with 200 as the default; every
 * assignment refreshes the label and writes the value back, so bets and prizes persist
 * immediately.
 */
using UnityEngine;
using UnityEngine.UI;


public class GameController : MonoBehaviour
{

	public static GameController Main;
	public Text MoneyText;
    public Text NicknameText;

	private int _money;

	public int Money {
		get {
			return _money;
		}
		set {
			_money = value;
			_updateMoney();
		}
	}

	void Start () {
		Main = this;
		Money = PlayerPrefs.GetInt("Money", 200);
        NicknameText.text = "player123";
	}

	void OnApplicationPause(bool pauseStatus)
	{		
	}

	void _updateMoney() {
		if (MoneyText != null) {
			MoneyText.text = Money.ToString();
		}

		PlayerPrefs.SetInt("Money", _money);
	}
}
