/*
 * Text and object references for one shop pack's display.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour {
  public Text oldAmount;
  public Text newAmount;
  public Text discount;
  public GameObject textInline;
  public Text costValue;
}
