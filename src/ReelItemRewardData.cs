using UnityEngine;
using System.Security.Cryptography;

public class ReelItemRewardData  {
  public int amount;
  public int sum;
}
