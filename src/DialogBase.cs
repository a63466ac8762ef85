/*
 * Base dialog: show does nothing, and hide returns the object to the pool.
 */
using UnityEngine;

public class DialogBase : MonoBehaviour {
  public virtual void show () {

  }

  public virtual void hide () {
    unspawn();
  }

  public virtual void unspawn() {
    ObjectPoolManager.Unspawn(gameObject);
  }
}
