/*
 * A betting square for one face Value: clicking it while the dealer is closed and enabled moves
 * the current stake from the balance into the slot, and the Money setter keeps its labels and icon
 * in sync.
 */
using UnityEngine;
using UnityEngine.UI;

public class Slot : MonoBehaviour {

	public static Slot[] All;
	public static int TotalBet;

	public Image Icon;

	public Text MoneyText;
	public Text PrizeText;
	public Text StatusText;

	public int Value;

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

	public int Prize {
		set {
			PrizeText.text = "+" + value;
			PrizeText.gameObject.SetActive(true);
		}
	}

	void _updateMoney() 
	{
		MoneyText.gameObject.SetActive(Money != 0);
		// Any Money assignment hides the prize label, so clearing bets on close also removes the
		// last round's prize.
		PrizeText.gameObject.SetActive(false);
		Icon.gameObject.SetActive(Money != 0);
		MoneyText.text = Money.ToString();
	}
	// Use this for initialization
	void Start () {
		Money = 0;
		GetComponent<Button>().onClick.AddListener(()=>{
			if (Dealer.Main.IsOpen)
				return;

			if (!Dealer.Main.Enable)
				return;

			if(GameController.Main.Money >= BetMoney.Main.Money) {
				// TotalBet spans all slots; for example, with 95 already placed, a further 10
				// would reach 105, so the click is refused.
				if((TotalBet + BetMoney.Main.Money)>100){
					StatusText.text = "Tổng tiền đặt tối đa 100 coin.";
					return;
				}

				Money += BetMoney.Main.Money;
				TotalBet += BetMoney.Main.Money;
				GameController.Main.Money -= BetMoney.Main.Money;
			}
		});
	}

}
