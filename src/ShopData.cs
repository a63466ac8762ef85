using UnityEngine;
using System.Security.Cryptography;

public class ShopData  {
  public int amount;
  public string price;
}
