using UnityEngine;
using System.Security.Cryptography;


[System.Serializable]
public class ReelObjData {
  public Transform[] itemPos;
}
