/*
 * Boot object for the app. Awake prepares the object pool. Start enables background running and
 * keeps this object across scene loads. It then starts the AppsFlyer and Facebook SDKs, sizes the
 * loading image to cover the canvas, forces landscape and loads the Slots scene. Facebook setup
 * finishes later in onInitComplete, which requests deep-link data, and DeepLinkCallback stores the
 * query part of any link in PlayerPrefs under "deepLink".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class App : MonoBehaviour {
	private const string SCENE_SLOTS = "Slots";

	public Text loadingTxt;
	public RectTransform imgRect;
	public Canvas canv;

	private void Awake() {
    ObjectPoolManager.Init();
  }
    
	void Start () {
 		Application.runInBackground = true;
    // Keeps this object alive past the LoadScene call below, so the Facebook callbacks started
    // just before still reach a live object.
    DontDestroyOnLoad(this);
    AppsFlyer.setIsDebug(true);
    AppsFlyer.init("APPSFLYER_DEV_KEY");
    AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
    FB.Init(onInitComplete);

    Rect newSize = scaleToFit(canv, imgRect);
    imgRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newSize.x);
    imgRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newSize.y);

    setSlotsOrientation();
    SceneManager.LoadScene(SCENE_SLOTS);
	}

	/// <summary>
	/// Aspect-fill sizing. The Rect only carries values: x and y hold the new width and height, and
	/// width and height hold the scale factors. The image keeps its ratio and covers the canvas,
	/// overflowing on one axis. Example: a 1000x500 image on an 800x600 canvas gives ratios 1.25
	/// and 0.83, so the width branch runs, giving height 600, width 1200 and scale 1.2.
	/// </summary>
	public static Rect scaleToFit(Canvas canvas, RectTransform img) {
    float referenceWidth = img.sizeDelta.x;
    float referenceHeight = img.sizeDelta.y;
   
    float canvasWidth =  canvas.pixelRect.width / canvas.scaleFactor;
    float canvasHeight = canvas.pixelRect.height / canvas.scaleFactor;
    
    float referenceImageRatio = referenceWidth / referenceHeight;
    float referenceWidthRatio = referenceWidth / canvasWidth;
    float referenceHeightRatio = referenceHeight / canvasHeight;
    float max = Mathf.Max(referenceWidthRatio, referenceHeightRatio);
    
    float newWidth, newHeight;
        
    if (max == referenceWidthRatio) {
    	newHeight = canvasHeight;
    	newWidth = canvasHeight * referenceImageRatio;
    } else {
    	newWidth = canvasWidth;
    	newHeight = canvasWidth / referenceImageRatio;
    }
    
    return new Rect(newWidth, newHeight, newWidth/referenceWidth, newHeight/referenceHeight);
	}

  private void onInitComplete() {
    FB.ActivateApp();
    FB.Mobile.FetchDeferredAppLinkData(DeepLinkCallback);
    FB.GetAppLink(DeepLinkCallback);
  }

  private void DeepLinkCallback(IAppLinkResult result) {
    string url = string.Empty;
    if (!string.IsNullOrEmpty(result.TargetUrl)) { 
      url = result.TargetUrl;    
    } else if (!string.IsNullOrEmpty(result.Url)) {      
      url = result.Url;
    }

    // Keeps only the text after the first '?', so "x?a=1&b=2" becomes "a=1&b=2". A link without
    // '?' gives an empty string and nothing is stored, so any earlier value stays.
    url = url.IndexOf("?") < 0 ? string.Empty : url.Substring(url.IndexOf("?") + 1);
    if (url != string.Empty) {
      PlayerPrefs.SetString("deepLink", url);
    }
  }

  void setSlotsOrientation() {
    Screen.orientation = ScreenOrientation.LandscapeLeft;
  }
}
