/*
 * One payout entry; Paytable shows it as the amount followed by the sum.
 */
using UnityEngine;

public class ReelItemRewardData  {
  public int amount;
  public int sum;
}
