/*
 * Coin shop dialog. show computes each pack's coin amount from the player's level and fills the
 * item texts. It then fades and slides the packs in with a 0.1-second stagger, and closeClick
 * plays the reverse before asking DialogManager to hide the dialog. The amounts are kept in
 * amountGet, which Purchaser reads by pack index when a purchase completes. _isAnimating blocks
 * closing until the last pack's show animation ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


public class Shop : DialogBase {
  private static GameObject _prefab;
  private static Shop __instance;

  public Purchaser purchaser;

  public GameObject background;
  public Transform[] startPos;
  public Transform[] centerPos;
  public Transform[] hidePos;
  public GameObject[] shopObj;
  public GameObject closeObj;
  public ShopItem[] shopItem;

  bool _isAnimating = false;
  List<int> _amountGet = new List<int>();

  public static GameObject prefab {
    get {
      if (_prefab == null) {
        _prefab = Resources.Load("Prefabs/Dialog/Shop") as GameObject;
      }

      return _prefab;
    }
  }


  public static Shop instance {
    get { return __instance; }
  }

  /// <summary>
  /// Filled by show in shopItem order. Purchaser credits entries 0 to 3, so the list needs at least
  /// four values when a purchase completes.
  /// </summary>
  public List<int> amountGet {
    get { return _amountGet; }
  }

  void Awake() {
    __instance = this;
  }

  public override void show() {
    base.show();

    // Cleared on each show, so purchases credit the amounts from the latest show.
    _amountGet.Clear();

    _isAnimating = true;

    for (int j = 0; j < shopItem.Length; j++) {
      // Scales the base amount by the max bet for the player's level band over the first max bet,
      // then floors it. The band is the level divided by five, rounded down. Example: amount 1000
      // at level 12, with maxBet[2] 300 and maxBet[0] 100, gives 3000 as the old amount and 6000
      // as the new one.
      int oldAmount = Mathf.FloorToInt(TopPanel.instance.data.shopData[j].amount * ((float)TopPanel.instance.data.maxBet[Mathf.FloorToInt(User.instance.expLevel / 5)] / TopPanel.instance.data.maxBet[0]));

      int newAmount = oldAmount * 2;
      _amountGet.Add(newAmount);

      shopItem[j].oldAmount.text = string.Format("{0:n0}", oldAmount);
      shopItem[j].newAmount.text = string.Format("{0:n0}", newAmount);
      shopItem[j].costValue.text = TopPanel.instance.data.shopData[j].price;
    }

    FadeAnim fa = FadeAnim.getInstance(true);
    fa.target = background;
    fa.setStartAlpha = true;
    fa.startAlpha = 0f;
    fa.endAlpha = 1f;
    // The background fade lasts as long as the stagger over all packs, 0.1 seconds per pack.
    fa.duration = 0.1f*shopObj.Length;
    fa.execute();
      
    for (int i = 0; i < shopObj.Length; i++) {
      CanvGroupAnim ca = CanvGroupAnim.getInstance(true);
      ca.target = shopObj[i];
      ca.setStartAlpha = true;
      ca.startAlpha = 0f;
      ca.endAlpha = 1f;
      ca.duration = 0.3f;
      ca.delay = 0.1f*i;
      ca.tweenType = LeanTweenType.easeOutQuart;
      // Only the last pack, which starts latest, reports completion and ends the animating state.
      if (i == shopObj.Length - 1) ca.onAnimComplete += showAnimComplete;
      ca.execute();

      MoveAnim ma = MoveAnim.getInstance(true);
      ma.target = shopObj[i];
      ma.setStartPos = true;
      ma.startPos = startPos[i];
      ma.endPos = centerPos[i];
      ma.duration = 0.3f;
      ma.delay = 0.1f*i;
      ma.tweenType = LeanTweenType.easeOutQuart;
      ma.execute();
    }

    FadeAnim cfa = FadeAnim.getInstance(true);
    cfa.target = closeObj;
    cfa.setStartAlpha = true;
    cfa.startAlpha = 0f;
    cfa.endAlpha = 1f;
    cfa.duration = 0.3f;
    cfa.execute();
  }

  public override void hide () {
    base.hide ();
  }
  
  public void buyClick(int itemNum) {
    // Buttons pass 1 to 4; any other number does nothing.
    switch (itemNum) {
      case 1:
        purchaser.buyCoinsSmall();
        break;
      case 2:
        purchaser.buyCoinsMedium();
        break;
      case 3:
        purchaser.buyCoinsBig();
        break;
      case 4:
        purchaser.buyCoinsHuge();
        break;
    }  
  }

  public void closeClick() {
    if (_isAnimating) return;
    _isAnimating = true;

    FadeAnim fa = FadeAnim.getInstance(true);
    fa.target = background;
    // No start values are set when closing, so each fade and move starts from the current state.
    fa.endAlpha = 0f;
    fa.duration = 0.1f*shopObj.Length;
    fa.execute();

    for (int i = 0; i < shopObj.Length; i++) {
      CanvGroupAnim ca = CanvGroupAnim.getInstance(true);
      MoveAnim ma = MoveAnim.getInstance(true);

      ca.target = shopObj[i];
      ca.endAlpha = 0f;
      ca.duration = 0.3f;
      ca.delay = 0.1f*(i);
      if (i == shopObj.Length - 1) ca.onAnimComplete += hideAnimComplete;
      ca.execute();

      ma.target = shopObj[i];
      ma.endPos = hidePos[i];
      ma.duration = 0.3f;
      ma.delay = 0.1f*(i);
      ma.execute();
    }

    FadeAnim cfa = FadeAnim.getInstance(true);
    cfa.target = closeObj;
    cfa.endAlpha = 0f;
    cfa.duration = 0.3f;
    cfa.execute();
  }

  void showAnimComplete(Anim anim) {
    anim.onAnimComplete -= showAnimComplete;
    _isAnimating = false;
  }

  void hideAnimComplete(Anim anim) {
    anim.onAnimComplete -= hideAnimComplete;

    _isAnimating = false;
    DialogManager.instance.hide(this);
  }
}
