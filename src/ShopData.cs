/*
 * One shop pack's base coin amount and its price as display text.
 */
using UnityEngine;

public class ShopData  {
  public int amount;
  public string price;
}
