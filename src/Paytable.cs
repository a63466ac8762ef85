/*
 * Paytable dialog that is filled once from reel item data. init adds one cloned row per item, with
 * a description chosen by item type, and later calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Paytable : DialogBase {
  private static GameObject _prefab;
  private static Paytable __instance;

  public Transform paytableItemOrigin;
  public Transform paytableItemContainer;

  bool _isInitialized = false;

  public static GameObject prefab {
    get {
      if (_prefab == null) {
        _prefab = Resources.Load("Prefabs/Dialog/Paytable") as GameObject;
      }

      return _prefab;
    }
  }


  public static Paytable instance {
    get { return __instance; }
  }

  void Awake() {
    __instance = this;
  }

  public void init(ReelItemData[] itemsData) {
    // The flag makes init run once per instance, so a second call with different data keeps the
    // first rows.
    if (_isInitialized) return;

    for (int i = 0; i < itemsData.Length; i++) {
      addPaytableItem(itemsData[i]);
    }

    _isInitialized = true;
  }

  public void closeBtnClick() {
    DialogManager.instance.hide(this);
  }

  private void addPaytableItem(ReelItemData itemData) {
    Transform newItem = Instantiate(paytableItemOrigin);
    newItem.SetParent(paytableItemContainer);
    // SetParent keeps the world scale by default, so the scale is reset to 1 under the container.
    newItem.localScale = new Vector3(1f, 1f, 1f);
    PaytableElement comp = newItem.GetComponent<PaytableElement>();

    string description = string.Empty;

    if (itemData.itemType == ItemType.Scores) {
      for (int i = 0; i < itemData.reward.Length; i++) {
        // Writes one line per reward entry; amount 3 with sum 50 gives "3- 50".
        description += itemData.reward[i].amount + "- " + itemData.reward[i].sum + "\n";
      }
    } else if (itemData.itemType == ItemType.Scatter) {
      description = "All last 3 Scatter symbols anywhere on the reels will "+
      "activate free spins";
    } else if (itemData.itemType == ItemType.Wild) {
      description = "Wild subssilutes any othersymbol except Scatter";
    }

    // Item types other than the three above pass an empty description.
    comp.init(itemData.icon, description);
  }
}
