/*
 * Spawns dialogs from the object pool, stretches them to the container's size and parents them to
 * the container. It keeps a list of open dialogs so that hide can release them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;



public class DialogManager : MonoBehaviour {
  private static DialogManager __instance;

  public Transform container;

  RectTransform _containerRect;

  List<DialogBase> _dialogs = new List<DialogBase>();


  public static DialogManager instance {
    get { return __instance; }
  }

  void Awake() {
    __instance = this;
    _containerRect = container.GetComponent<RectTransform>();
  }

  public void show (GameObject obj) {
    GameObject newDialog = ObjectPoolManager.Spawn(obj);
    
    RectTransform rt = newDialog.GetComponent<RectTransform>();
    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _containerRect.rect.width);
    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _containerRect.rect.height);
    
    newDialog.transform.SetParent(container);
    newDialog.transform.localScale = new Vector3(1f, 1f, 1f);
    newDialog.transform.localPosition = new Vector3(0f, 0f, -1000f);

    DialogBase db = newDialog.GetComponent<DialogBase>();
    db.show();

    _dialogs.Add(db);
  }

  public void hide (DialogBase dialog) {
    // Only the first matching entry is hidden and removed. A dialog that is not in the list is
    // left untouched, so its hide is never called.
    for (int i = 0; i < _dialogs.Count; i++) {
      if (_dialogs[i] == dialog) {
        dialog.hide();
        _dialogs.RemoveAt(i);

        break;
      }
    }
  }
}
