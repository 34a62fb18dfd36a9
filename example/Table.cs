// Plays the game scene's part: builds and starts the table, then runs the player's commands, one a line.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the scene's handles for one game: the game controller and menu, the dealer and its three
/// dice, the six bet slots, the stake button and the sound button.
/// </summary>
public class Table {
	public GameController Controller;
	public GameUI Menu;
	public Dealer Dealer;
	public Dice[] Dice = new Dice[3];
	public Slot[] Slots = new Slot[6];
	public BetMoney Stake;
	public SoundButton Sound;

	/// <summary>
	/// Order matters: NewScene empties the host's object list first, every object is built and
	/// wired before Host.Start sends Awake and then Start to each component, and EndAnimation then
	/// settles any animation those calls began.
	/// </summary>
	public Table() {
		Host.NewScene();
		var game = new GameObject();
		Controller = game.AddComponent<GameController>();
		Controller.MoneyText = Label(game);
		Controller.NicknameText = Label(game);
		Menu = game.AddComponent<GameUI>();
		Menu.ConfirmDialog = new GameObject(game);

		var bowl = new GameObject();
		bowl.AddComponent<Animator>();
		bowl.AddComponent<AudioSource>();
		Dealer = bowl.AddComponent<Dealer>();
		Dealer.OpenClip = new AudioClip();
		Dealer.CloseClip = new AudioClip();
		Dealer.Status = Label(bowl);
		// One shared array of six sprites serves all three dice.
		var faces = new Sprite[6];
		for (int i = 0; i < 6; i++)
			faces[i] = new Sprite();
		for (int i = 0; i < 3; i++) {
			var die = new GameObject(bowl);
			die.AddComponent<Image>();
			Dice[i] = die.AddComponent<Dice>();
			Dice[i].Faces = faces;
		}

		// One status label is shared by all six slots, which is why Screen reads it through
		// Slots[0] alone.
		var status = Label(null);
		for (int i = 0; i < 6; i++) {
			Slots[i] = Button<Slot>();
			// Values run 1 to 6, so "bet N" picks Slots[N - 1].
			Slots[i].Value = i + 1;
			Slots[i].Icon = new GameObject(Slots[i].gameObject).AddComponent<Image>();
			Slots[i].PrizeText = Label(Slots[i].gameObject);
			// This finds the label that Button made first, not PrizeText: the search visits the
			// button's children in creation order and that label was added before the icon and
			// prize label.
			Slots[i].MoneyText = Slots[i].GetComponentInChildren<Text>();
			Slots[i].StatusText = status;
		}
		Stake = Button<BetMoney>();
		Sound = Button<SoundButton>();
		Host.Start();
		EndAnimation();
	}

	static Text Label(GameObject parent) {
		return new GameObject(parent).AddComponent<Text>();
	}

	/// <summary>
	/// Makes an object with a Button and a child label before adding T, so T can find both through
	/// GetComponent and GetComponentInChildren.
	/// </summary>
	static T Button<T>() where T : Component, new() {
		var button = new GameObject();
		button.AddComponent<Button>();
		Label(button);
		return button.AddComponent<T>();
	}

	static void Click(Component button) {
		button.GetComponent<Button>().onClick.Invoke();
	}

	// Each of the dealer's animations ends by calling MakeEnable.
	void EndAnimation() {
		// Only an animator still marked as playing leads to MakeEnable, so a second call does
		// nothing.
		var animator = Dealer.GetComponent<Animator>();
		if (animator.playing) {
			animator.playing = false;
			Dealer.MakeEnable();
		}
	}

	/// <summary>
	/// Commands split on single spaces; an unknown first word changes nothing but still runs a
	/// frame. A missing number after "bet" or "keep" throws IndexOutOfRangeException, a non-number
	/// throws FormatException, and "bet 7" indexes past the slots.
	/// </summary>
	public void Do(string command) {
		var words = command.Split(' ');
		switch (words[0]) {
			case "stake": Click(Stake); break;
			case "bet": Click(Slots[int.Parse(words[1]) - 1]); break;
			case "bowl": Dealer.Toggle(); break;
			case "keep": Dealer.SetPrevent(int.Parse(words[1])); break;
			case "lock": Dealer.MakeDisable(); break;
			case "unlock": Dealer.SetEnable(true); break;
			case "sound": Click(Sound); break;
			case "esc": Host.Press(KeyCode.Escape); break;
			case "level": Menu.GotoLevel(words[1]); break;
			case "exit": Menu.Exit(); break;
		}
		// The frame delivers Update to every component, so a key pressed by "esc" is seen there
		// before the keys are cleared; EndAnimation then finishes what the command started.
		Host.Frame();
		EndAnimation();
	}

	/// <summary>
	/// A hidden label reads as empty, so a slot with no bet shows nothing after its colon.
	/// </summary>
	static string Shown(Text text) {
		return text.gameObject.activeSelf ? text.text : "";
	}

	public string Screen() {
		var screen = Controller.NicknameText.text + ": " + Controller.MoneyText.text + " coins, stake " + Stake.GetComponentInChildren<Text>().text + "\nbets";
		foreach (var slot in Slots)
			screen += "  " + slot.Value + ":" + Shown(slot.MoneyText) + Shown(slot.PrizeText);
		return screen + "\ndice " + string.Join(" ", Dice.Select(dice => dice.Value)) + (Dealer.IsOpen ? ", bowl open [" : ", bowl covered [")
			+ Dealer.Status.text + "] " + Slots[0].StatusText.text + "\nsound " + AudioListener.volume + " [" + Sound.GetComponentInChildren<Text>().text
			+ "], level: " + Application.loadedLevelName + (Menu.ConfirmDialog.activeSelf ? ", confirm dialog up\n" : "\n");
	}

	static void Main() {
		Console.WriteLine("Commands: stake, bet N, bowl, keep N, lock, unlock, sound, esc, level NAME, exit");
		var table = new Table();
		Console.WriteLine(table.Screen());
		string line;
		// Stops at end of input or once "exit" has made Application.Quit set quitRequested.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			table.Do(line);
			Console.WriteLine(table.Screen());
		}
	}
}
