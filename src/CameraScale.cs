/*
 * Fits the camera viewport to a 1.6 aspect ratio. Narrower screens get a centred band of full
 * width, and wider ones get a centred band of full height; 16:9 gives width 0.9 at x 0.05.
 */
using UnityEngine;

public class CameraScale : MonoBehaviour {

	void Start () {
    float orgAspect = 1.6f;
    float aw = Screen.width;
    float ah = Screen.height;
    float curAspect = aw / ah;
    float aspectRat = curAspect / orgAspect;
    Camera cam = GetComponent<Camera>();

    if (aspectRat < 1f) {
    	Rect rect = cam.rect;
      rect.width = 1f;
      rect.height = aspectRat;
      rect.x = 0;
      rect.y = (1f - aspectRat) / 2f;
      cam.rect = rect;
		} else {
      float aspectRatN = 1.0f / aspectRat;
    	Rect rect = cam.rect;
      rect.width = aspectRatN;
      rect.height = 1f;
      rect.x = (1f - aspectRatN) / 2f;
      rect.y = 0;
      cam.rect = rect;
    }

	}
	
	void Update () {
	
	}
}
