/*
 * Switches full-screen views. show spawns the requested screen behind the current one, fades the
 * current one out over 0.3 seconds and then hides it. A request for the screen already shown is
 * ignored, and so is any request made while a fade runs.
 */
using UnityEngine;



public class ScreenManager : MonoBehaviour {
  private static ScreenManager __instance;

  public Transform container;
    
  ScreenBase _curScreen;
  ScreenBase _prevScreen;
  bool _isAnimating = false;
  RectTransform _containerRect;

  public static ScreenManager instance {
    get { return __instance; }
  }

  public bool isAnimating {
    get { return _isAnimating; }
  }

  void Awake() {
    __instance = this;

    if (_containerRect == null) {
      _containerRect = container.GetComponent<RectTransform>();
    }

  }

  public void show(GameObject obj) {
    if (_curScreen != null  && obj.name == _curScreen.name) {
      return;
    }

    if (_isAnimating) {
      return;
    }

    GameObject newScreen = ObjectPoolManager.Spawn(obj);

    // re-scaling
    RectTransform rt = newScreen.GetComponent<RectTransform>();
    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _containerRect.rect.width);
    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _containerRect.rect.height);

    newScreen.SetActive(true);
    // Naming the clone after its template lets the check at the top of show recognise the same
    // screen later.
    newScreen.name = obj.name;
    newScreen.transform.SetParent(container);
    // As the first sibling it draws behind the current screen, so the new screen is revealed as
    // the old one fades.
    newScreen.transform.SetAsFirstSibling();
    newScreen.transform.localScale = new Vector3(1f, 1f, 1f);
    newScreen.transform.localPosition = new Vector3(0f, 0f, 0f);
    newScreen.GetComponent<CanvasGroup>().alpha = 1f;

    ScreenBase comp = newScreen.GetComponent<ScreenBase>();
    comp.show();

    // For the very first screen there is nothing to fade, so no animation runs and _prevScreen
    // stays null.
    if (_curScreen != null) {
      _isAnimating = true;

      CanvGroupAnim ca = CanvGroupAnim.getInstance(true);
      ca.target = _curScreen.gameObject;
      ca.setStartAlpha = true;
      ca.startAlpha = 1f;
      ca.endAlpha = 0f;
      ca.duration = 0.3f;
      ca.onAnimComplete += showAnimFinished;
      ca.execute();
    }

    _prevScreen = _curScreen;
    _curScreen = comp;
  }
    
  void showAnimFinished(Anim anim) {
    anim.onAnimComplete -= showAnimFinished;
    _isAnimating = false;

    _prevScreen.hide();
  }
}
