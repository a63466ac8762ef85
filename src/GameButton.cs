/*
 * Game selection button; unlock makes it clickable and hides its lock icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameButton : MonoBehaviour {
  public Button btn;
  public GameObject lockIcon;
  public Text gameName;

	public void init () {
	}

	public void unlock () {
    btn.interactable = true;
    lockIcon.SetActive(false);
	} 
}
