/*
 * Publishes the latest awakened instance statically, with its text field; each later Awake
 * overwrites it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHandlerWhenBuy : MonoBehaviour {

	public static UIHandlerWhenBuy _inst;

	public Text txt_rewadEarnd;

	void Awake () {
		_inst = this;
	}
	
}
