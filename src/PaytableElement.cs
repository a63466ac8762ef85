/*
 * Shows one paytable row: it sets the icon, sizes the image to the sprite's texture rect in pixels
 * and sets the description text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaytableElement : MonoBehaviour {
  public Image img;
  public Text description;

  public void init(Sprite sprite, string descr) {
      img.sprite = sprite;
      RectTransform rt = img.GetComponent<RectTransform>();
      rt.sizeDelta = new Vector2(sprite.textureRect.width, sprite.textureRect.height);
      description.text = descr;
  }
}
