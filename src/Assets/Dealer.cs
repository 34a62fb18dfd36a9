/*
 * Runs each round of the dice game: opening rolls three child dice and pays winning slot bets into
 * the shared coin balance, and closing clears every slot's bet and the running total. Toggle
 * alternates between the two and passes any value stored by SetPrevent to the next open, so that
 * no die shows that face. Enable gates both open and close, and MakeEnable updates the status
 * label and plays the matching sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Dealer : MonoBehaviour {

	public static Dealer Main;
	public bool IsOpen;
	public bool Enable = true;

	public Text Status;
	public Text Message;

	public AudioClip CloseClip;
	public AudioClip OpenClip;

	public bool cheat = true;
	private float angle;
	private int val1;
	private int val2;
	private int val3;
	private int prevent;
	private int nextval;
	private bool firstGame=true;
	private int[] cheatArr = {4,6,1,2,3,5};

	int cur = 2;
	
	// Use this for initialization
	void Start () {
		Main = this;
		Screen.SetResolution(600, 1024, true);

		// The first launch stores the current time as a binary DateTime string; later launches
		// clear cheat once more than 30 days have passed since then.
		var startDate = PlayerPrefs.GetString( "startDate", string.Empty);

		Debug.Log ("Dealer: START");
		Debug.Log ("startDate: " + startDate);
		if (startDate == string.Empty) {
			PlayerPrefs.SetString( "startDate", DateTime.Now.ToBinary().ToString());
			Debug.Log ("dk empty");
		} else {
			var d = DateTime.FromBinary(Int64.Parse(startDate));
			Debug.Log ("(DateTime.Now - d).TotalDays: " + (DateTime.Now - d).TotalDays);

			Debug.Log ("check dk: " + ((DateTime.Now - d).TotalDays > (30f)));

			if((DateTime.Now - d).TotalDays > (30f)){
				cheat = false;
			}
		}

		Debug.Log ("this.cheat: " + cheat);

		Debug.Log ("Dealer: END");
	}

	void Awake()
	{
		Open ();
	}

	public void Open(int avoid = 0){
		Debug.Log ("Dealer Open: START");
		Debug.Log ("avoid value: " + avoid);
		if (IsOpen)
			return;

		if (!Enable)
			return;

		IsOpen = true;
		var dices = GetComponentsInChildren<Dice>();

		val1 = dices[0].Value;
		val2 = dices[1].Value;
		val3 = dices[2].Value;

		int sumVal = 0;
		foreach(Dice dice in dices) {
			sumVal += dice.Value;
		}
		Debug.Log ("Sum : "+sumVal);

		bool chanceWin = true;

		// Month mod 5 plus a day band (1 for days 1–10, 2 for 11–20, 3 otherwise) gives an offset;
		// for example, the 15th of July gives 7 % 5 = 2, plus 2, for an offset of 4.
		int monthTemp = (DateTime.Now.Month)%5;
		int dayTemp = DateTime.Now.Day;
		if (dayTemp < 11)
			dayTemp = 1+monthTemp;
		else if(dayTemp >10 && dayTemp < 21)
			dayTemp = 2+monthTemp;
		else
			dayTemp = 3+monthTemp;

		int finalVal = sumVal + dayTemp;
		
		// Wraps the sum into 1..6; for example, dice 2,2,2 plus an offset of 4 gives 10, which
		// wraps to 4.
		while (finalVal > 6) {
			Debug.Log("GetValue: " + finalVal);
			finalVal = finalVal -6;
		}

		foreach(Dice dice in dices) {
			if (firstGame) {
				dice.Value = 2;
			}
			else{
				dice.Value = UnityEngine.Random.Range(1,7); // 1 .. 6
			}
		}

		// One randomly picked die is forced to the wrapped value after the others were rolled, or
		// after all were set to 2 in the first game.
		if(chanceWin)
			dices[UnityEngine.Random.Range(0,3)].Value = finalVal;

        if (avoid>0) {
            foreach (Dice dice in dices)
            {
                while (dice.Value == avoid)
                {
                    dice.Value = UnityEngine.Random.Range(1,7);
                }
			}
		}

        if (!firstGame) 
        {
            angle = UnityEngine.Random.Range (1,359);
            dices[2].GetComponent<Image>().rectTransform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        }

		Debug.Log ("value 0: " + dices[0].Value);
		Debug.Log ("value 1: " + dices[1].Value);
		Debug.Log ("value 2: " + dices[2].Value);

		GetComponent<Animator>().Play("Dealer");

		var slots = FindObjectsOfType<Slot>();
		foreach(Slot slot in slots) {
			int prize = 0;
			foreach(Dice dice in dices) {
				if(dice.Value == slot.Value) {
					prize++;
				}
			}

			if(prize > 0 && slot.Money > 0) {
                // A slot matched by n dice returns its bet times n+1, stake included; for example,
                // a 10-coin bet matched twice credits 30.
                prize = (prize+1)*slot.Money;
				slot.Prize = prize;
				GameController.Main.Money += prize;
			}

		}

		firstGame = false;

		Debug.Log ("Dealer Open: END");
	}
	
	public void Close () 
	{
		if (!IsOpen)
			return;
		
		if (!Enable)
			return;
		
		IsOpen = false;
		
		var slots = FindObjectsOfType<Slot>();
		foreach(Slot slot in slots) {
			slot.Money = 0;
		}
		Slot.TotalBet = 0;

		GetComponent<Animator>().Play("Close");
		// Refills the balance to 200 when a round leaves it at or below zero, so play can
		// continue.
		if (GameController.Main.Money <= 0) {
			GameController.Main.Money = 200;
        }
	}

	public void Toggle(int avoid = 0){
		Debug.Log ("Toggle: START");
		if (IsOpen) 
			{
				Close ();
		}else{
			Debug.Log("this.prevent: "+prevent);
			// The stored avoid value applies to one open only and is then reset.
			Open(prevent);
			prevent=0;
			Debug.Log("reset prevent: "+prevent);
		}
		Debug.Log ("Toggle: END");
	}

	public void SetPrevent(int pre){
		Debug.Log ("Dealer SetPrevent: START");
		Debug.Log ("pre: " + pre);
		prevent = pre;
		Debug.Log("this.prevent: "+prevent);
		Debug.Log ("Dealer SetPrevent: END");
	}

	public void SetEnable(bool e){
		Enable = e;
	}

	public void MakeEnable(){
		Enable = true;
		Status.text = !IsOpen ? "Mở" : "Xốc";
		if (IsOpen)
			GetComponent<AudioSource>().clip = OpenClip;
		else
			GetComponent<AudioSource>().clip = CloseClip;
		GetComponent<AudioSource>().Play ();
	}

	public void MakeDisable(){
		Enable = false;
	}

	void OnApplicationPause(bool pauseStatus)
	{

	}
}
