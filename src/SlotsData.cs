/*
 * Game configuration: experience and bet tables, winning combinations, reel item properties and
 * shop packs.
 */
using UnityEngine;

public class SlotsData  {
  public int[] gameOpenExp;
  public int expPerMaxBet;
  public int userExpStart;
  public double userExpIncreaseCoef;
  public int[] maxBet;
  public int maxBetOpenPer;
  public string[][] winComb;
  public ReelItemData[] itemProps;
  public ShopData[] shopData;
}
