/*
 * Cycles the stake for each bet through 5, 10 and 20 on every button click, shows it in the child
 * text, and exposes it through the static Main for slots to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class BetMoney : MonoBehaviour {

	public static BetMoney Main;
	private int betValueId;
	public int Money;
	private int[] betValues = new int[] { 5, 10, 20 };

	// Use this for initialization
	void Start () {
		Money = betValues[0];
		GetComponentInChildren<Text>().text = Money.ToString();

		Main = this;

		GetComponent<Button>().onClick.AddListener(()=>{
			betValueId++;
			if(betValueId == betValues.Length) {
				betValueId = 0;
			}

			Money = betValues[betValueId];
			GetComponentInChildren<Text>().text = Money.ToString();
		});
	}
}
