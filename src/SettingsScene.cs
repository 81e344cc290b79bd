/*
 * Keeps the sound and music switches as static flags that SceneManager reads before playing audio,
 * restores them from player prefs on Awake, and opens or closes the settings popup. Each toggle
 * flips its flag, saves it as a string, passes it to the scene script's audio sources and swaps
 * the on and off icons, so all four stay in step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
#pragma warning disable 618

public class SettingsScene : MonoBehaviour
{
    public static bool isMusicOn = true;
    public static bool isSoundOn = true;
    public static bool isStrengthMeterOn = true;
    public GameObject soundOff, musicOff, soundOn, musicOn;

    public List<AllGamesBase.AudioSources> audioSources;

    public Button butLogout;

    /// <summary>
    /// The flag is first set to the opposite of the saved value because SetSoundOnOff and
    /// SetMusicOnOff flip it before acting: a stored "True" sets false, is toggled back to true,
    /// saved and applied. bool.ToString writes "True", hence the ToLower. With no saved key nothing
    /// runs and the static default stays.
    /// </summary>
    void Awake()
    {
        if (PlayerPrefs.HasKey("sound"))
            if (ManagePlayerPrefs.GetPlayerPrefsString("sound").ToLower() == "true")
            {
                isSoundOn = false;
                SetSoundOnOff();
			}
			else
			{
				isSoundOn = true;
				SetSoundOnOff();
			}

        if (PlayerPrefs.HasKey("music"))
            if (ManagePlayerPrefs.GetPlayerPrefsString("music").ToLower() == "true")
            {
                isMusicOn = false;
                SetMusicOnOff();
            }
            else
            {
                isMusicOn = true;
                SetMusicOnOff();
            }

    }

    public GameObject settingsPopup, homeSettingsButton, scrollContentSettingPopup, verticalSeperatorBar,
         playScreenSettingsButton;
    public List<GameObject> innerPanels;
    public void ShowSettingsScreen()
	{
		ConfigStatics.sceneScript.ShowAd(false);
		scrollContentSettingPopup.transform.parent.gameObject.SetActive(true);
        verticalSeperatorBar.SetActive(false);
        settingsPopup.SetActive(true);
        for (int i = 0; i < innerPanels.Count; i++)
            innerPanels[i].SetActive(false);
        // Needs SceneManager.currentScreen to be set; only the settings button of the screen the
        // popup was opened from is made transparent and disabled.
        if (SceneManager.currentScreen.screen_name.ToLower() == "home")
        {
            homeSettingsButton.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            homeSettingsButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            playScreenSettingsButton.GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            playScreenSettingsButton.GetComponent<Button>().interactable = false;
        }

        // Resets the popup content to the top on every opening, keeping its x.
        Vector3 pos = scrollContentSettingPopup.GetComponent<RectTransform>().anchoredPosition3D;
        scrollContentSettingPopup.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, 0f, 0f);

    }

    public void HideSettingsScreen()
	{
		ConfigStatics.sceneScript.ShowAd(true);
        // Both buttons are restored, since which one was disabled is not recorded.
        homeSettingsButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        homeSettingsButton.GetComponent<Button>().interactable = true;
        playScreenSettingsButton.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        playScreenSettingsButton.GetComponent<Button>().interactable = true;
        settingsPopup.SetActive(false);
    }

    public void SetSoundOnOff()
    {
        isSoundOn = !isSoundOn;
        ManagePlayerPrefs.SetPlayerPrefsString("sound", isSoundOn.ToString());
        ConfigStatics.sceneScript.EnableSound(isSoundOn);
        soundOff.SetActive(!isSoundOn);
        soundOn.SetActive(isSoundOn);
		
    }

    public void SetMusicOnOff()
    {
        isMusicOn = !isMusicOn;
        ManagePlayerPrefs.SetPlayerPrefsString("music", isMusicOn.ToString());
        ConfigStatics.sceneScript.EnableBackgroundMusic(isMusicOn);
        musicOff.SetActive(!isMusicOn);
        musicOn.SetActive(isMusicOn);
    }


    public void ResetSettingsMenu()
    {
    }

    public void HelpClick()
    {
        // No separator is added, so "faq" is appended directly to ServerIP.
        Application.OpenURL(ConfigStatics.ServerIP+"faq");
	}
	public void AllowLogoutButton(bool allow)
	{
		butLogout.interactable = allow;
	}
}
