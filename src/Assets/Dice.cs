/*
 * Holds a die's face value from 1 to 6 and swaps its Image sprite to Faces[value - 1] whenever the
 * value is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Dice : MonoBehaviour {

	public Sprite[] Faces;
	public int _value = 1;

	public int Value {
		get { 
			return _value;
		}
		set {
			_value = value;
			_updateFace();
		}
	}

	void _updateFace() 
	{
		GetComponent<Image>().sprite = Faces[_value - 1];
	}
}
