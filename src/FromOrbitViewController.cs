/*
 * Shows the current game's planet from orbit, turned so that one chosen site faces the viewer,
 * with an overlay of a site label, a planet label, a close button and a share button. Start reads
 * the game and the site handed over through AppDelegate's segue values, builds the overlay on
 * mainCanvas, then sizes and turns the planet and sets the camera height. Update spins the
 * sub-orbiter, skybox and atmosphere every frame and watches for the back key. A tap anywhere
 * shows the overlay again and schedules its fade-out. Sharing hides the buttons, adds a caption,
 * captures the screen, opens the Android share sheet and logs the share, then puts the overlay
 * back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System 	;
using System.Collections.Generic ;
using System.IO;
using Fabric.Answers ;

public class FromOrbitViewController : MonoBehaviour {
	public Canvas mainCanvas ; 
	public GNGame GNCurrentGame ;
	public GNSite site ;
	public GameObject subOrbiter ;
	public GameObject skybox ;
	public WorldSphere planetSphere ; 
	public GameObject returnButton ; 
	public GameObject shareButton ; 
	public Text siteLabel ;
	public Text planetLabel ; 
	
	private bool capture = false ;
	
	public void Start () {
		GNCurrentGame = AppDelegate.Instance.currentGame ;
		// The segue value must be stored under this key before the scene loads, and the cast
		// throws if the stored object is not a GNSite.
		site = (GNSite) AppDelegate.Instance.segueObjectValues[ "FromOrbitViewController.site" ];

		// This full-screen button is added before the other controls, so they sit above it in the
		// canvas and get their own taps. A tap anywhere else lands here.
		GameObject tapDetector = UIKit.addButton (0, 0, GNConstants.ScreenWidth (), GNConstants.ScreenHeight (), mainCanvas.transform) ; 
		tapDetector.GetComponent<Button> ().onClick.AddListener (
			()=>{
				metadataTapped();
			}
			);

		// The close button is a 44x44 square in the top-right corner: its x is the screen width
		// minus 44.
		returnButton = UIKit.addButton (GNConstants.ScreenWidth () - 44, 0, 44, 44, mainCanvas.transform) ; 
		returnButton.GetComponent<Text> ().text = "X";
		returnButton.GetComponent<Text> ().resizeTextMaxSize = 20 ; 
		returnButton.GetComponent<Button> ().onClick.AddListener (
			() => {
				goBack() ; 
			}
			);
			

		shareButton = UIKit.addIconButton (0, 0, 44, 44, mainCanvas.transform) ; 
		shareButton.GetComponent <UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>( "Button_Share" ); 
		shareButton.GetComponent<AWButton> ().onClick.AddListener (
			() => {
				sharePlanet() ; 
			}
		) ; 
		// The share button starts hidden and only shows once metadataTapped runs at the end of
		// Start.
		UIKit.setOpacity (shareButton, 0.0f ) ; 

		siteLabel = UIKit.addLabel (0, GNConstants.ScreenHeight () - 65, GNConstants.ScreenWidth (), 30, mainCanvas.transform ) ;
		siteLabel.text = site.name.ToUpper() ; siteLabel.GetComponent<LetterSpacing> ().spacing = 5 ; 
		UIKit.setLabelFont (siteLabel, "Roboto-Thin" ) ; 

		// Uses the site label's bottom edge so the planet name sits directly under it.
		planetLabel = UIKit.addLabel (0, siteLabel.gameObject.bottom (), GNConstants.ScreenWidth (), 24, mainCanvas.transform ) ; 
		planetLabel.text = GNCurrentGame.localizedPlanetName().ToUpper() ;  planetLabel.GetComponent<LetterSpacing> ().spacing = 2 ; 

		planetSphere = GNCurrentGame.planetNodeInScene ();
		planetSphere.Move (new Vector3 (0, 0, 0));
		planetSphere.Resize (2f);
		planetSphere.RotationSpeed = 0f ; 

		// site.x is a fraction of a full turn. For example, x = 0.25 gives 0.25*360-90 = 0
		// degrees, and x = 0.5 gives 90 degrees.
		float rotation = (float)site.x * 360.0f - 90.0f; 
		planetSphere.Rotate (new Vector3 (0, rotation, 0));
		print ( site.y ) ; 
		// The camera height follows site.y: y = 0.5 puts it at 0, y = 0 at 1.5 and y = 1 at -1.5.
		Camera.main.transform.position = new Vector3 (0, ( 0.5f - (float) site.y) * 3 , -2); 
		metadataTapped();
	}
		




	void Update () {
		AndroidBackButton () ; 
		// The sub-orbiter turns at 8 degrees per second, and the skybox and atmosphere turn at
		// half that rate.
		float planetRotationInDegreesPerSecond = 8.0f ; 
		// These two planets spin the other way. In both branches the atmosphere turns against the
		// sub-orbiter.
		if ( GNCurrentGame.planetName == "Venus" || GNCurrentGame.planetName == "Huanca" ) {
			subOrbiter.transform.Rotate( Vector3.up, -1.0f * planetRotationInDegreesPerSecond * Time.deltaTime ); 
			skybox.transform.Rotate( Vector3.up, -1.0f * planetRotationInDegreesPerSecond / 2.0f * Time.deltaTime);
			planetSphere.atmoSphere.transform.Rotate( Vector3.up, planetRotationInDegreesPerSecond / 2.0f * Time.deltaTime);
		} else {
			subOrbiter.transform.Rotate( Vector3.up, planetRotationInDegreesPerSecond * Time.deltaTime ); 
			skybox.transform.Rotate( Vector3.up, planetRotationInDegreesPerSecond / 2.0f * Time.deltaTime);
			planetSphere.atmoSphere.transform.Rotate( Vector3.up, -1.0f * planetRotationInDegreesPerSecond / 2.0f * Time.deltaTime);
		}
	}


	public void metadataTapped() {
		StartCoroutine (UIKit.FadeIn (returnButton , 0.0f, 0.0f ));  
		StartCoroutine (UIKit.FadeIn (shareButton.gameObject , 0.0f, 0.0f ));  
		StartCoroutine (UIKit.FadeIn (siteLabel.gameObject, 0.0f, 0.0f ));  
		StartCoroutine (UIKit.FadeIn (planetLabel.gameObject, 0.0f, 0.0f ));  

		// Each tap starts a fresh timed fade-out coroutine alongside any that are still running.
		StartCoroutine (UIKit.animateWithDurationAndDelayAnimationsCompletion (1.0f, 2.0f, 
			() => { 
				StartCoroutine (UIKit.FadeOut (returnButton , 1.0f, 0.0f ));  
				StartCoroutine (UIKit.FadeOut (shareButton.gameObject , 1.0f, 0.0f ));  
				StartCoroutine (UIKit.FadeOut (siteLabel.gameObject, 1.0f, 0.0f ));  
				StartCoroutine (UIKit.FadeOut (planetLabel.gameObject, 1.0f, 0.0f ));  
			},
			() => { 
			}) 
		) ; 

	}	
	

	
	public void sharePlanet() {
		// The caption sits in the bottom-right corner only while the screenshot is taken. The
		// coroutine destroys it afterward.
		Text tag = UIKit.addLabel( GNConstants.ScreenWidth() - 105, GNConstants.ScreenHeight() - 10, 100, 10, mainCanvas.transform ) ; 
		tag.text = GNLocalization.stringForKey( "Made with TerraGenesis" ) ;
		UIKit.setLabelSize( tag, 10 );  
		tag.alignment = TextAnchor.LowerRight ; 
		tag.name = "tag" ; 
		
		// Hides the close and share controls so they don't appear in the captured image.
		UIKit.setOpacity ( returnButton.gameObject, 0.0f ) ; 
		UIKit.setOpacity ( mainCanvas.gameObject.GetChildWithTag( "IconButton" ), 0.0f ) ; 

		StartCoroutine(screenShotTextSetUp() );
	}
	
	
	private IEnumerator screenShotTextSetUp() {
		ScreenCapture.CaptureScreenshot("ShareScreenshot.png");
		// The capture is written asynchronously, so the short wait gives the file time to appear
		// before it is shared.
		yield return new WaitForSeconds(0.1f);
		
		
		string destination = System.IO.Path.Combine(Application.persistentDataPath, "ShareScreenshot.png");
		// The localized planet name fills the subject, the title and the message text.
		ShareImage( destination, GNCurrentGame.localizedPlanetName(), GNCurrentGame.localizedPlanetName(), GNCurrentGame.localizedPlanetName());
		UIKit.setOpacity ( returnButton.gameObject, 1.0f ) ; 
		UIKit.setOpacity ( mainCanvas.gameObject.GetChildWithTag( "IconButton" ), 1.0f ) ; 
		Destroy (mainCanvas.gameObject.GetChildWithTag("tag" )); 
	}
	
	
	public void ShareImage (string imageFileName , string subject, string title, string message) {
		// In the editor there is no Android activity, so nothing is shared or logged.
		if (Application.isEditor) {
			return ; 
		}
		
		
		AndroidJavaClass intentClass = new AndroidJavaClass ("android.content.Intent");
		
		AndroidJavaObject intent = new AndroidJavaObject ("android.content.Intent");
		intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		
		AndroidJavaClass uriClass = new AndroidJavaClass ("android.net.Uri");
		AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject> ("parse", "file://"+imageFileName);


		intent.Call<AndroidJavaObject> ("putExtra", intentClass.GetStatic<string> ("EXTRA_STREAM"), uri);
		intent.Call<AndroidJavaObject>("setType", "image/png");
		
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
		intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
		
		AndroidJavaClass unity = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
		
		// Wraps the send intent in a chooser so the user picks the target app.
		AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser",intent, "TerraShare");
		currentActivity.Call ("startActivity", chooser);

		string Platform = "Android";
		string ItemName = GNCurrentGame.planetName;
		string ContentType = "FromOrbitViewController";
		Dictionary<string, object> customData = new Dictionary<string, object>();
		customData.Add("Device Type", SystemInfo.deviceType.ToString());
		// Fractional days since the first install, as a double.
		customData.Add("Days Since Install", (System.DateTime.Now - Archiver.firstInstalled()).TotalDays);
		customData.Add("App Version", Application.version.ToString());
		customData.Add("Language", Application.systemLanguage.ToString());
		customData.Add("Android OS Version", SystemInfo.operatingSystem.ToString());
		Answers.LogShare(Platform, ItemName, ContentType, null, customData);
	}

	private void AndroidBackButton () {
		// Android's back key arrives as Escape. GetKeyUp fires once, on release.
		if (Input.GetKeyUp(KeyCode.Escape)) {
			goBack( ) ; 
		}
	}
	
	public void goBack( ) {
		// Loads the city scene by name, so that scene must be included in the build.
		SceneManager.LoadScene( "ExamineCityViewController" ); 
	}
	
}
