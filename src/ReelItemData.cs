/*
 * Data for one reel symbol: id, rewards, chance, icon and type.
 */
using UnityEngine;

public class ReelItemData {
  public int id;
  public ReelItemRewardData[] reward;
  public float chance;
  public Sprite icon;
  public ItemType itemType;
}
