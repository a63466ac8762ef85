/*
 * Serializable holder for an array of item position transforms.
 */
using UnityEngine;


[System.Serializable]
public class ReelObjData {
  public Transform[] itemPos;
}
