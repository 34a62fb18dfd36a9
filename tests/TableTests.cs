/*
 * Drives the game through Table commands and checks its screen text, money, dice and saved prefs.
 * Each test starts with a fresh temporary prefs file, a zeroed static bet total and a new table,
 * so saved money and the first-play date do not carry over. Helpers run command lists, assert
 * substrings of the screen and read the dice sorted so checks ignore their order. The tests cover
 * the starting state, stake cycling, bet limits, covering and opening the bowl with payouts,
 * keeping a face off a roll, locking, sound, saved money and the menu.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's statics are shared: xunit runs this one class one test at a time.
public class TableTests {
	Table table;

	public TableTests() {
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.GetTempFileName());
		Slot.TotalBet = 0;
		table = new Table();
	}

	void Do(params string[] commands) {
		foreach (var command in commands)
			table.Do(command);
	}

	void Shows(string text) {
		Assert.Contains(text, table.Screen());
	}

	int[] Faces() {
		return table.Dice.Select(dice => dice.Value).OrderBy(face => face).ToArray();
	}

	// The dealer sets one die to the last faces' sum plus the day's part, wrapped into 1..6.
	static int DayValue(int sum) {
		// Example: a sum of 3 on day 15 of month 7 gives (3 + 2 + 2 - 1) % 6 + 1 = 1.
		int day = DateTime.Now.Day;
		return (sum + DateTime.Now.Month % 5 + (day < 11 ? 1 : day < 21 ? 2 : 3) - 1) % 6 + 1;
	}

	/// <summary>
	/// Saves a first-play date that lies daysAgo days in the past, in ToBinary form, and reports
	/// the cheat flag of a table built after that.
	/// </summary>
	static bool Cheat(double daysAgo) {
		PlayerPrefs.SetString("startDate", DateTime.Now.AddDays(-daysAgo).ToBinary().ToString());
		return new Table().Dealer.cheat;
	}

	[Fact]
	public void StartTheTable() {
		Shows("player123: 200 coins, stake 5\nbets  1:  2:  3:  4:  5:  6:\n");
		Assert.DoesNotContain(table.Slots, slot => slot.Icon.gameObject.activeSelf);
		Assert.Equal(new[] { 2, 2, DayValue(3) }.OrderBy(face => face), Faces());
		Shows("bowl open [Xốc]");
		Assert.Same(table.Dealer.OpenClip, table.Dealer.GetComponent<AudioSource>().clip);
		Assert.True(Screen.width == 600 && Screen.height == 1024 && Screen.fullScreen);
		Assert.False(table.Menu.ConfirmDialog.activeSelf);

		var firstPlay = PlayerPrefs.GetString("startDate", "");
		Assert.True(new Table().Dealer.cheat);
		Assert.NotEqual("", firstPlay);
		Assert.Equal(firstPlay, PlayerPrefs.GetString("startDate", ""));
		// At 29 days the flag is still on, at 31 it is off, so the cutoff lies between them.
		Assert.False(Cheat(31));
		Assert.True(Cheat(29));
	}

	[Fact]
	public void ChooseTheStake() {
		foreach (var stake in new[] { "10", "20", "5" }) {
			Do("stake");
			Shows("stake " + stake + "\n");
		}
	}

	[Fact]
	public void BetOnAFace() {
		// The first bet is ignored while the bowl is open; after covering, the stake steps 5, 10,
		// 20, and six 20-coin bets stop at the 100 cap, leaving 200 - 100 = 100 coins.
		Do("bet 1", "bowl", "stake", "stake", "bet 1", "bet 1", "bet 1", "bet 1", "bet 1", "bet 1");
		Shows("100 coins, stake 20\nbets  1:100  2:");
		Shows("] Tổng tiền đặt tối đa 100 coin.");
		Assert.True(table.Slots[0].Icon.gameObject.activeSelf);
		Do("bowl", "bowl", "stake");
		// With 3 coins, less than the stake of 5, the bet on slot 2 is refused.
		table.Controller.Money = 3;
		Do("bet 2");
		Shows("3 coins, stake 5\nbets  1:  2:  3:");
	}

	[Fact]
	public void CoverTheBowl() {
		// Cover, bet and open, so the next cover clears the round's bets back to zero.
		Do("bowl", "bet 1", "bowl");
		var money = table.Controller.Money;
		Do("bowl");
		Shows(": " + money + " coins, stake 5\nbets  1:  2:  3:  4:  5:  6:\n");
		Shows("bowl covered [Mở]");
		Assert.Equal(0, Slot.TotalBet);
		Assert.Same(table.Dealer.CloseClip, table.Dealer.GetComponent<AudioSource>().clip);

		Do("bowl");
		// Covering the bowl with no money left refills it to 200.
		table.Controller.Money = 0;
		Do("bowl");
		Assert.Equal(200, table.Controller.Money);
	}

	[Fact]
	public void OpenTheBowl() {
		// Six 5-coin bets leave 170. A face seen twice pays (2 + 1) * 5 = 15 on its slot; an
		// unseen face pays nothing.
		Do("bowl", "bet 1", "bet 2", "bet 3", "bet 4", "bet 5", "bet 6");
		var dayValue = DayValue(Faces().Sum());
		Do("bowl");
		Assert.Contains(dayValue, Faces());
		Assert.NotEqual(0, table.Dice[2].GetComponent<UnityEngine.UI.Image>().rectTransform.localRotation.z);
		Shows("bowl open [Xốc]");
		int money = 170;
		foreach (var slot in table.Slots) {
			int prize = (Faces().Count(face => face == slot.Value) + 1) * 5;
			Shows("  " + slot.Value + ":5" + (prize > 5 ? "+" + prize : "") + (slot.Value < 6 ? "  " : "\n"));
			money += prize > 5 ? prize : 0;
		}
		Shows(": " + money + " coins");
	}

	[Fact]
	public void KeepAFaceOffTheNextRoll() {
		for (int roll = 0; roll < 30; roll++) {
			// Each face is kept off five rolls; the last keep is 6, so the second loop checks that
			// 6 can come back afterwards.
			Do("bowl", "keep " + (roll % 6 + 1), "bowl");
			Assert.DoesNotContain(roll % 6 + 1, Faces());
		}
		for (int roll = 0; roll < 100 && !Faces().Contains(6); roll++)
			Do("bowl", "bowl");
		Assert.Contains(6, Faces());
	}

	[Fact]
	public void LockTheTable() {
		// While locked, neither the bet nor the bowl command takes effect.
		Do("bowl", "lock", "bet 1", "bowl");
		Shows("bets  1:  2:");
		Shows("bowl covered");
		Do("unlock", "bet 1", "bowl");
		Shows("bets  1:5");
		Shows("bowl open");
	}

	[Fact]
	public void SoundOnAndOff() {
		Do("sound");
		Shows("sound 0 [Âm thanh: Tắt]");
		Do("sound");
		Shows("sound 1 [Âm thanh: Bật]");
	}

	[Fact]
	public void MoneyKeptBetweenPlays() {
		// The 5-coin bet is saved, so a new table starts with 195.
		Do("bowl", "bet 1");
		table = new Table();
		Shows(": 195 coins");
	}

	[Fact]
	public void Menu() {
		Do("esc");
		Shows("confirm dialog up");
		Do("level Menu", "exit");
		Shows("level: Menu");
		Assert.True(Application.quitRequested);
	}
}
