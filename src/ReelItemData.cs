using UnityEngine;
using System.Security.Cryptography;

public class ReelItemData {
  public int id;
  public ReelItemRewardData[] reward;
  public double chance;
  public Sprite icon;
  public ItemType itemType;
}
