using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
#pragma warning disable 618
/// <summary>
/// Central screen controller: keeps the screen list, switches screens and backgrounds, shows
/// message and loading popups, and plays sounds. currentScreen is static, so other scripts read it
/// directly.
/// </summary>
public class SceneManager : MonoBehaviour
{
	// Variables******
	public static AllGamesBase.Screens currentScreen;

	public Camera mainCamera;

	public GameObject backgroundOfCanvasScreens;

	public GameObject messageBoxParent;
	public GameObject msgBoxOKButton, msgBoxLoadingIcon;

	public GameObject loadingPanel;

	public List<AllGamesBase.Screens> allScreens;

	public List<AllGamesBase.TextBoxes> textBoxes;
	public List<AllGamesBase.AudioClips> soundClips = new List<AllGamesBase.AudioClips>();

	public AudioClip buttonSound;

	public AudioSource gameSound, loopSound, backgroundMusic;

	public Text txtLoadingScreenMsg;

	public Animation buttonAnimation;
	//******

	public static LinkedList<string> scenesNavigated = new LinkedList<string>();

	void Awake()
	{
		// Set in Awake so the device ID is already stored before any Start method runs.
		ConfigStatics.deviceID = SystemInfo.deviceUniqueIdentifier;
	}

	void Start()
	{
		SetGameEnvironmentOnLoad();
	}

	static void PrintLinkedListOfScenes()
	{
		string presentScenes = string.Empty;
		foreach (string view in scenesNavigated)
		{
			presentScenes += view + "->";
		}
	}

	void Update()
	{
		//On Press of Back or Escape Key Go to Previous Canvas Screen
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ShowBackScreen();
		}
	}

	/// <summary>
	/// Go to the Previous Canvas Screen based on the back_screen_name of the current screen
	/// </summary>
	public void ShowBackScreen()
	{
		// currentScreen stays null until the first ShowScreen call, so a back press before then
		// does nothing.
		if (currentScreen != null)
		{
			// An open full screen scroll list uses up the back press. It closes, and the screen
			// stays where it is.
			if (ConfigStatics.scriptHolder.fullScreenScroll.fullscreenScroll.activeSelf)
			{
				ConfigStatics.scriptHolder.fullScreenScroll.ShowFullScreenScroll(false);
				return;
			}
			if (ConfigStatics.scriptHolder.fullScreenScroll.yearScrollList.activeSelf)
			{
				ConfigStatics.scriptHolder.fullScreenScroll.ShowYearFullScreenScroll(false);
				return;
			}
			// A back_screen_name of "no" blocks back navigation. An empty name quits the app
			// instead.
			if (currentScreen.back_screen_name.Trim() == "no")
			{
				//do no go to any screen on back
			}
			else if (currentScreen.back_screen_name.Trim() == string.Empty)
			{
				Application.Quit();
			}
			else
			{
				ShowScreen(currentScreen.back_screen_name.Trim(), false);
			}
		}
	}
    
	void SetAllInputFields()
	{		
	}

	/// <summary>
	/// Display the Current Screen along with the input fields and textboxes attached to it.
	/// </summary>
	void ShowCurrentScreen()
	{
		currentScreen.screen_holder.SetActive(true);
		if (currentScreen._3d_ScreenHolder != null)
		{
			currentScreen._3d_ScreenHolder.SetActive(true);
		}

		//Hide all the popups of the current showing Screen
		if (currentScreen.popups != null)
		{
			for (int i = 0; i < currentScreen.popups.Count; i++)
				currentScreen.popups[i].SetActive(false);
		}
		SetAllInputFields();
	}

	/// <summary>
	/// Main function which controls all the screen and navigations
	/// </summary>
	/// <param name="screenName">Screen name</param>
	/// <param name="fromBackButton">if user press Back Button on Device</param>
	public void ShowScreen(string screenName, bool fromBackButton = false)
	{
		// screenName must match a screen_name in allScreens, ignoring case.
		AllGamesBase.Screens newScreen = GetScreen(screenName);

		for (int i = 0; i < allScreens.Count; i++)
		{
			//Check on Which Screen is going to be Shown
			if (string.Equals(allScreens[i].screen_name, screenName, StringComparison.OrdinalIgnoreCase))
			{
				currentScreen = allScreens[i];
			}
			else
			{
				// A screen marked showAsPopup leaves the other screens as they are, so it appears
				// on top of the current one.
				if (newScreen.showAsPopup)
				{

				}
				else
				{
					// Scroll content is reset to the top (vertical) or to the left (horizontal),
					// so a hidden screen reopens at its start.
					if (allScreens[i].scroll_content != null)
					{
						Vector3 contentPos = allScreens[i].scroll_content.GetComponent<RectTransform>().localPosition;

						if (!allScreens[i].scroll_horizontal)
							contentPos.y = 0;
						else
							contentPos.x = 0;
						allScreens[i].scroll_content.GetComponent<RectTransform>().localPosition = contentPos;

					}
					allScreens[i].screen_holder.SetActive(false);					
					if (allScreens[i]._3d_ScreenHolder != null)
					{
						allScreens[i]._3d_ScreenHolder.SetActive(false);
					}
					allScreens[i].background.SetActive(false);
					if (allScreens[i].background.GetComponent<ManageBackgrounds>() != null)
					{
						List<GameObject> relatedObj = allScreens[i].background.GetComponent<ManageBackgrounds>().relatedGameObjects;
						for (int iBg = 0; iBg < relatedObj.Count; iBg++)
						{
							relatedObj[iBg].SetActive(false);
						}
					}
					if (allScreens[i].bgParticle != null)
					{
						allScreens[i].bgParticle.Stop();
                    }
				}
			}

		}
		// Every other screen's background is turned off before this one is turned on. A background
		// object shared by two screens therefore ends up active.
		ShowCurrentScreen();
		if (currentScreen.bgParticle != null)
		{
			currentScreen.bgParticle.Play();
		}
		currentScreen.background.SetActive(true);
		if (currentScreen.background.GetComponent<ManageBackgrounds>() != null)
		{
			List<GameObject> relatedObj = currentScreen.background.GetComponent<ManageBackgrounds>().relatedGameObjects;
			for (int iBg = 0; iBg < relatedObj.Count; iBg++)
			{
				relatedObj[iBg].SetActive(true);
			}
		}
		
	}		

	/// <summary>
	/// Get the GameObject of a Screen
	/// </summary>
	/// <param name="screenName">Name of the Screen</param>
	/// <returns>Screen Gameobject</returns>
	public GameObject GetScreenGameobject(string screenName)
	{
		for (int i = 0; i < allScreens.Count; i++)
		{
			if (string.Equals(allScreens[i].screen_name, screenName, StringComparison.OrdinalIgnoreCase))
				return allScreens[i].screen_holder;
		}
		// Returns null when no screen has that name.
		return null;
	}

	/// <summary>
	/// Get the Screen REference of a Screen
	/// </summary>
	/// <param name="screenName">Name of the Screen</param>
	/// <returns>Screen reference</returns>
	public AllGamesBase.Screens GetScreen(string screenName)
	{
		for (int i = 0; i < allScreens.Count; i++)
		{
			if (string.Equals(allScreens[i].screen_name, screenName, StringComparison.OrdinalIgnoreCase))
				return allScreens[i];			
		}
		return null;
	}
	/// <summary>
	/// Destroy the Child Elements of a particular GameObject to free the memory
	/// </summary>
	/// <param name="parent">Parent of child gameobjcts</param>
	public void DestroyChildElements(Transform parent)
	{
		foreach (Transform child in parent)
		{
			// Destroy is deferred to the end of the frame, so the children are still present until
			// then.
			Destroy(child.gameObject);
		}
	}
	/// <summary>
	/// To Show a Message on the Screen like Busy on Server, TimeOut or ERror
	/// </summary>
	/// <param name="message">Message to show</param>
	/// <param name="showOK">To Show the OK Button while in Display 
	/// If used without Ok Button , Make sure you call 
	/// HideMessagePopup() after some time
	/// Default : True</param>
	public void ShowMessagePopup(string message, bool showOK = true)
	{
		// Host lookup failures and messages naming the game server are replaced with a generic
		// connection message.
		if (message.ToLower().Contains("could not resolve host") || message.ToLower().Contains("gameserver.example"))
		{
			message = "Please check your internet connection !";
		}

		// textBoxes must contain an entry titled "msgBoxMessage".
		Text displayMessageLabel = textBoxes.Find(s => s.title == ("msgBoxMessage")).text_mesh;
		displayMessageLabel.text = message;
		// With showOK false, only the loading icon shows. The text, the OK button and the Images
		// on the icon's parent and grandparent are all hidden.
		displayMessageLabel.gameObject.SetActive(showOK);
		messageBoxParent.SetActive(true);
		msgBoxLoadingIcon.SetActive(!showOK);
		msgBoxOKButton.SetActive(showOK);
		msgBoxLoadingIcon.transform.parent.GetComponent<Image>().enabled = showOK;
		msgBoxLoadingIcon.transform.parent.parent.GetComponent<Image>().enabled = showOK;
	}

	/// <summary>
	/// Hide the Message Popup
	/// </summary>
	public void HideMessagePopup()
	{
		messageBoxParent.SetActive(false);
	}
	/// <summary>
	/// Show the Loading Indicator Popup
	/// </summary>
	public void ShowLoadingPopup()
	{
		// Loading is an ordinary screen, so it becomes currentScreen, and the back key follows its
		// back_screen_name.
		ShowScreen("loading");
	}
	/// <summary>
	/// Rate Us Button - Open the Package URL to the Google Play Store To Rate the Game
	/// in App Store
	/// </summary>
	public void RateUs()
	{
		Application.OpenURL("market://details?id=" + ConfigStatics.AppId);
	}

	public void ShowAd(bool show)
	{
	}

	public void HidePopup(GameObject popupObj)
	{
		ShowAd(true);
		popupObj.SetActive(false);
	}
	public void ShowPopup(GameObject popupObj)
	{
		ShowAd(false);
		popupObj.SetActive(true);
		if (popupObj.GetComponent<Animation>() != null)
		{
			popupObj.GetComponent<Animation>().Play();
		}
	}

	public void SetCoinsText(string coins)
	{
	}
	#region SOUND FUNCTIONS
	public void EnableBackgroundMusic(bool isMusicOn)
	{
		if (isMusicOn)
		{
			backgroundMusic.Play();
		}
		else
		{
			backgroundMusic.Stop();
		}
	}
	public void EnableSound(bool isSoundOn)
	{
		if (isSoundOn)
		{
			gameSound.Play();
			loopSound.Play();
		}
		else
		{
			loopSound.Stop();
			gameSound.Stop();
		}
	}

	public void PlaySoundFromInspector(string str)
	{
		PlaySound(str);
	}

	public void PlaySound(string str, bool loop = false)
	{
		// Does nothing while sound is switched off. Looping sounds use loopSound and one-shots use
		// gameSound. Stopping the source first lets the new clip replace the previous one.
		if (SettingsScene.isSoundOn)
		{
			AudioSource audio = gameSound;
			if (loop)
			{
				audio = loopSound;
			}
			audio.Stop();
			// Clip titles match exactly, case included, unlike screen names.
			AllGamesBase.AudioClips clip = FindAudioClip(str);
			audio.clip = clip.file;
			audio.pitch = clip.pitch;
			audio.loop = loop;
			audio.Play();
		}
	}

	public void StopSound(bool loop = false)
	{

		AudioSource audio = gameSound;
		if (loop)
		{
			audio = loopSound;
		}
		audio.Stop();
	}

	public AllGamesBase.AudioClips FindAudioClip(string clipTitle)
	{
		for (int i = 0; i < soundClips.Count; i++)
		{
			if (soundClips[i].title == clipTitle)
				return soundClips[i];
		}
		// Returns null when no clip has that title.
		return null;
	}

	void AddSoundToButtonClick()
	{
		// Only finds buttons that are active at call time. Each call adds one more listener to
		// each button.
		foreach (Button button in FindObjectsOfType<Button>())
		{
			button.onClick.AddListener(delegate ()
			{
				PlaySound("button");
			});
		}
	}
	#endregion

	/// <summary>
	/// While Loading the scene First Time , Decide if Users go to Home or Login Page and Show The Respective Screen
	/// </summary>
	void SetGameEnvironmentOnLoad()
	{
		StartCoroutine(ShowSplashScreen());
	}

	IEnumerator ShowSplashScreen()
	{
		ShowScreen("splash");
		// The splash screen stays up for one second before the login check runs.
		yield return new WaitForSeconds(1);
		ConfigStatics.scriptHolder.registrationScript.CheckLoginOnLoad();
	}
	
	/// <summary>
	/// Clear Debug 
	/// </summary>
	public void ClearDebug()
	{
		// textBoxes must contain an entry titled "debug".
		Text debugLabel = textBoxes.Find(s => s.title == ("debug")).text_mesh;
		debugLabel.text = string.Empty;
	}

	public void PlayButtonClickAnimation(Button mybutton)
	{
		// One shared animation object is moved under the clicked button and centred on it.
		buttonAnimation.gameObject.transform.SetParent(mybutton.transform);
		buttonAnimation.gameObject.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
		Vector2 offsetMax = Vector2.zero, offsetMin = Vector2.zero;
		if (currentScreen.screen_name == "home")
		{
			offsetMax = new Vector2(-6f, 7);
			offsetMin = new Vector2(6, -7f);
		}
		buttonAnimation.gameObject.GetComponent<RectTransform>().offsetMax = offsetMax;
		// On home, offsetMin is negated to (-6, 7), which equals offsetMax. On other screens both
		// offsets are zero.
		buttonAnimation.gameObject.GetComponent<RectTransform>().offsetMin = -offsetMin;
		buttonAnimation.gameObject.SetActive(true);
        buttonAnimation.Play();
		// Started by name, so the method must stay named WaitForAnimationEnd.
		StartCoroutine("WaitForAnimationEnd", mybutton.name);
	}
	public IEnumerator WaitForAnimationEnd(string buttonName)
	{
		// The animation must contain a clip named "buttonclick". Only "SettingsButton" triggers a
		// follow-up action after the clip.
		yield return new WaitForSeconds(buttonAnimation["buttonclick"].length);
		buttonAnimation.gameObject.SetActive(false);
		switch (buttonName)
		{
			case "PromoCode":
				break;
			case "SettingsButton":
				ConfigStatics.scriptHolder.settingsScript.ShowSettingsScreen();
				break;
		}
	}
	public IEnumerator WaitForAnimationEndToShowScreen(string screenName)
	{
		yield return new WaitForSeconds(buttonAnimation["buttonclick"].length);
		// An empty or whitespace-only name waits for the clip but shows no screen.
		if (screenName.Trim().Length > 0)
		{
			ConfigStatics.sceneScript.ShowScreen(screenName);
		}
	}

	public void ChangeImageColorOnDown(Image obj)
	{
		// Pressed tint is RGB 200 of 255. The release handler restores full white.
		obj.color = new Color32(200, 200, 200, 255);
	}

	public void ChangeImageColorOnUp(Image obj)
	{
		obj.color = new Color32(255, 255, 255, 255);
	}
}
