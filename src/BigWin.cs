/*
 * Big-win dialog that plays one sequence per init call. It fades the dialog in and slides the cash
 * panel to its show point, then counts the amount up from zero over two seconds. After a
 * one-second wait it fades out while sliding the panel back, then asks DialogManager to hide it.
 * Each step starts from the completion callback of the one before, and Awake records the latest
 * instance in a static.
 */
using UnityEngine;
using UnityEngine.UI;


public class BigWin : DialogBase {
  private static GameObject _prefab;
  private static BigWin __instance;
  int _money;

  public Transform cashSubstrateStartPos;
  public Transform cashSubstrateShowPos;
  public GameObject cashSubstrate;
  public GameObject backWin;
  public GameObject backLabel;
  public Transform backShine;
  public Text amount;

  public static GameObject prefab {
    get {
      if (_prefab == null) {
        _prefab = Resources.Load("Prefabs/Dialog/BigWin") as GameObject;
      }

      return _prefab;
    }
  }

  public static BigWin instance {
    get { return __instance; }
  }

  public override void show() {
    base.show();
  }

  public override void hide () {
    base.hide ();
  }

  void Awake() {
    __instance = this;
  }

  public void init(int money) {
    _money = money;
    CanvGroupAnim ac = CanvGroupAnim.getInstance(true);
    ac.target = gameObject;
    ac.duration = 0.2f;
    ac.setStartAlpha = true;
    ac.startAlpha = 0f;
    ac.endAlpha = 1f;
    ac.tweenType = LeanTweenType.easeInOutQuart;
    ac.execute();

    MoveAnim ma = MoveAnim.getInstance(true);
    ma.target = cashSubstrate;
    ma.duration = 0.2f;
    ma.setStartPos = true;
    ma.startPos = cashSubstrateStartPos;
    ma.endPos = cashSubstrateShowPos;
    ma.tweenType = LeanTweenType.easeInOutQuart;
    // The handler unsubscribes itself in showCountingMoney, so it runs once for this animation.
    ma.onAnimComplete += showCountingMoney;
    ma.execute();
  }

  void showCountingMoney(Anim anim) {
    anim.onAnimComplete -= showCountingMoney;

    LeanTween.value(gameObject,
      countStep, 0f, _money, 2f)
      .setOnComplete(countingMoneyFinish);
  }
    
  void countStep(float money) {
    // Rounds the tweened float and adds group separators; 12345.6 shows as 12,346 in a culture
    // that uses commas.
    amount.text = string.Format("{0:n0}", Mathf.RoundToInt(money));
  }

  void countingMoneyFinish() {
    LeanTween.delayedCall(1f, startCloseWindow);
  }
    
  void startCloseWindow() {
    MoveAnim ma = MoveAnim.getInstance(true);
    CanvGroupAnim ca = CanvGroupAnim.getInstance(true);

    ca.target = gameObject;
    ca.duration = 0.2f;
    // No start alpha is set here, so the fade starts from whatever alpha the dialog currently has.
    ca.endAlpha = 0f;
    ca.tweenType = LeanTweenType.easeInOutQuart;
    ca.execute();

    ma.target = cashSubstrate;
    ma.duration = 0.2f;
    ma.endPos = cashSubstrateStartPos;
    ma.tweenType = LeanTweenType.easeInOutQuart;
    ma.onAnimComplete += closeWindow;
    ma.execute();
  }

  void closeWindow(Anim anim) {
    anim.onAnimComplete -= closeWindow;
    DialogManager.instance.hide (this);
  }

  void Update() {
    // Unscaled time keeps the shine turning at 60 degrees per second even when Time.timeScale is
    // 0.
    backShine.Rotate(0f, 0f, 60f * Time.unscaledDeltaTime);
  }
}
