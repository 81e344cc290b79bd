/*
 * Runs the login, sign-up, forgot-password, change-password and profile-edit screens. Each
 * screen's fields are reset, some input is checked locally, and the data is sent to the server
 * through WWW coroutines that show a "Processing" popup while they wait. Each XML reply is
 * deserialized into Response or ResponseCities: an empty error string means success, otherwise the
 * server or transport error text is written into that screen's error label. States and Cities
 * cache id-to-name pairs from the server; GetState can chain into GetCity(true), which fills the
 * change-profile screen. A successful login or registration stores the "login" flag and the email,
 * which CheckLoginOnLoad reads on later launches.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Net.NetworkInformation;
using System.Xml.Serialization;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using AllGamesBase;

public class RegistrationScene : MonoBehaviour
{
    #region Object Initialization
    /// <summary>
    /// Login inputs; CallLoginApi puts the email in the query string and posts the password as a
    /// form field.
    /// </summary>
    public InputField txtLoginPassword, txtLoginEmail;
    public Text txtLoginError;

    public InputField txtForgotPassword, txtForgotEmail, txtForgotConfirmPassword;
    public Text txtForgotError;

    public InputField txtChangePassword, txtChangeEmail, txtChangeConfirmPassword;
    public Text txtChangeError;

    public Text txtError;
    public Text txtDebug;

    #region Registraction Screen

    public InputField txtRegisterPassword, txtRegisterMailId;
    public InputField txtRegisterFullName, txtRegisterContactNumber, txtRegisterDOB;
    public InputField txtRegisterFirmname, txtRegisterAddress;
    public Text txtRegisterState, txtRegisterCity;
    public InputField txtRegisterPincode;

    /// <summary>
    /// Id-to-name cache of states. GetState only requests it while Count is zero, so after one
    /// successful load the server is not asked again.
    /// </summary>
    public Dictionary<string, string> States = new Dictionary<string, string>();
    /// <summary>
    /// Cities only grows: GetCity adds new ids and never clears them, so cities of states queried
    /// earlier stay in the dictionary.
    /// </summary>
    public Dictionary<string, string> Cities = new Dictionary<string, string>();

    public Text txtRegisterButton, txtLoginButton;
    public GameObject imgCurrentSelection;

    /// <summary>
    /// Static flag read by GetState to pick its next step: true opens the registration screen,
    /// false goes on to GetCity(true) for the profile screen. ShowRegistrationScreen sets it to
    /// true.
    /// </summary>
    public static bool isRegistration = true;
    #endregion
    #region ChangeProfileScreen
    public Text txtChangeProfileError;
    public InputField txtChangeProfileMailId, txtChangeProfileFullName, txtChangeProfileContactNumber, txtChangeProfileDOB;
    public InputField txtChangeProfileFirmname, txtChangeProfileAddress;
    public Text txtChangeProfileState, txtChangeProfileCity;
    public InputField txtChangeProfilePincode;

    public Text txtHeadingText;

    #endregion

    #endregion Object Initialization

    #region Initialization funcations
    // Use this for initialization
    void Awake()
    {

    }

    /// <summary>
    /// Any stored value other than 1 sends the user to the signup_login screen instead of home.
    /// </summary>
    public void CheckLoginOnLoad()
    {
        int login = ManagePlayerPrefs.GetPlayerPrefsInt("login");

        if (login == 1)
        {
            ConfigStatics.scriptHolder.homeSceneScript.ShowHomeScreen();
        }
        else
        {
            ConfigStatics.sceneScript.ShowScreen("signup_login", false);
        }
    }

    /// <summary>
    /// Resets the registration screen.
    /// </summary>
    void ResetRegistrationScreen()
    {
        // Highlights the register tab in cyan (0, 194/255, 221/255) and greys the login tab. The
        // -1 x scale mirrors the selection image, where ResetLoginScreen uses Vector3.one.
        txtRegisterButton.color = new Color(0, 194f / 255f, 221f / 255f);
        txtLoginButton.color = new Color(50f / 255f, 50f / 255f, 50f / 255f);
        imgCurrentSelection.transform.localScale = new Vector3(-1, 1, 1);
        txtRegisterAddress.text = string.Empty;
        // State and city are plain Text labels, not InputFields, so they get placeholder prompts
        // instead of being cleared.
        txtRegisterCity.text = "Select City...";
        txtRegisterState.text = "Select State...";
        txtRegisterContactNumber.text = string.Empty;
        txtRegisterDOB.text = string.Empty;
        txtRegisterFirmname.text = string.Empty;
        txtRegisterFullName.text = string.Empty;
        txtRegisterPincode.text = string.Empty;
        txtRegisterMailId.text = string.Empty;
        txtRegisterPassword.text = string.Empty;
        txtError.text = string.Empty;
        txtError.gameObject.SetActive(false);
        txtHeadingText.gameObject.SetActive(false);
    }

    void ResetLoginScreen()
    {
        txtLoginButton.color = new Color(0, 194f / 255f, 221f / 255f);
        txtRegisterButton.color = new Color(50f / 255f, 50f / 255f, 50f / 255f);
        imgCurrentSelection.transform.localScale = Vector3.one;
        txtLoginPassword.text = string.Empty;
        txtLoginEmail.text = string.Empty;
        txtLoginError.text = string.Empty;
        // Prefills the email saved by the last successful login or registration, when that key
        // exists.
        if (PlayerPrefs.HasKey("email_id"))
        {
            txtLoginEmail.text = ManagePlayerPrefs.GetPlayerPrefsString("email_id");
        }
        txtLoginError.gameObject.SetActive(false);
        // The heading is shown on the login screen and hidden by ResetRegistrationScreen.
        txtHeadingText.gameObject.SetActive(true);
    }




    public void ShowRegistrationScreen()
    {
        isRegistration = true;
        ResetRegistrationScreen();
        // Started by name, so it can also be stopped by name with StopCoroutine("GetState").
        StartCoroutine("GetState");

    }

    public void GetCityList()
    {
        // With false, a successful fetch goes to the full-screen scroll list ("city") instead of
        // the change-profile screen.
        StartCoroutine(GetCity(false));
    }

    public IEnumerator GetState()
    {
        // On a request or server error, the popup is swapped for the error message and yield break
        // skips the final HideMessagePopup, so the message stays visible.
        ConfigStatics.sceneScript.ShowMessagePopup("Processing", false);
        if (States.Count == 0)
        {
            // The query is appended straight onto ConfigStatics.ServerIP, so that value must
            // already end where parameters can follow.
            WWW www = new WWW(ConfigStatics.ServerIP + "remgt=510");
            yield return www;
            if (www.error == null)
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Response));
                Response response = (Response)xmlSerializer.Deserialize(new StringReader(www.text));
                // The request counts as successful only when the reply's error element is exactly
                // empty.
                if (response.error == string.Empty)
                {
                    for (int i = 0; i < response.data.items.Count; i++)
                    {
                        // Duplicate state ids in the reply are skipped, so the first name received
                        // for an id is kept.
                        if (!States.ContainsKey(response.data.items[i].stateid))
                        {
                            States.Add(response.data.items[i].stateid, response.data.items[i].statename);
                        }
                    }
                    if (isRegistration)
                    {
                        ConfigStatics.sceneScript.ShowScreen("registration", false);
                    }
                    else
                    {
                        StartCoroutine(GetCity(true));
                    }
                }
                else
                {
                    ConfigStatics.sceneScript.ShowMessagePopup(response.error, true);
                    yield break;
                }
            }
            else
            {
                ConfigStatics.sceneScript.ShowMessagePopup(www.error, true);
                yield break;
            }
        }
        else
        {
            if (isRegistration)
            {
                ConfigStatics.sceneScript.ShowScreen("registration", false);
            }
            else
            {
                StartCoroutine(GetCity(true));
            }
        }
        ConfigStatics.sceneScript.HideMessagePopup();
    }

    IEnumerator GetCity(bool fromChangeProfile)
    {
        ConfigStatics.sceneScript.ShowMessagePopup("Processing", false);
        // The state is taken from the static FullScreenScroll.currentStateId, which must be set
        // before this runs.
        WWW www = new WWW(ConfigStatics.ServerIP + "remgt=515&st=" + FullScreenScroll.currentStateId);
        yield return www;
        if (www.error == null)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(ResponseCities));
            ResponseCities response = (ResponseCities)xmlSerializer.Deserialize(new StringReader(www.text));
            if (response.error == string.Empty)
            {
                for (int i = 0; i < response.cities.Count; i++)
                {
                    if (!Cities.ContainsKey(response.cities[i].cityid))
                    {
                        Cities.Add(response.cities[i].cityid, response.cities[i].cityname);
                    }
                }
                // Profile path: the screen is built from the cached names, then the popup is
                // hidden. List path: the popup is left for the list code.
                if (fromChangeProfile)
                {
                    SetChangeProfileScreen();
                    ConfigStatics.sceneScript.HideMessagePopup();
                }
                else
                {
                    ConfigStatics.scriptHolder.fullScreenScroll.CreateList("city");
                }
            }
            else if (fromChangeProfile)
            {
                ConfigStatics.sceneScript.ShowMessagePopup(response.error, true);
            }
            else
            {
                ConfigStatics.sceneScript.HideMessagePopup();
                txtError.text = response.error;
                txtError.gameObject.SetActive(true);
            }
        }
        else
        {
            // A transport error on either path replaces the "Processing" popup and stays on
            // screen.
            ConfigStatics.sceneScript.ShowMessagePopup(www.error, true);

        }
    }

    public void ShowLoginScreen()
    {
        ResetLoginScreen();
        ConfigStatics.sceneScript.ShowScreen("login", false);
    }

    public void Login()
    {
        StartCoroutine(CallLoginApi());
    }
    #region Web Interface
    IEnumerator CallLoginApi()
    {
        // The label is cleared and enabled first, so a message from an earlier attempt vanishes
        // while the request runs.
        txtLoginError.text = string.Empty;
        txtLoginError.gameObject.SetActive(true);
        ConfigStatics.sceneScript.ShowMessagePopup("Processing", false);
        WWWForm postForm = new WWWForm();
        postForm.AddField("password", txtLoginPassword.text);
        // EscapeURL keeps characters such as '@' or '+' in the email from breaking the query
        // string.
        WWW www = new WWW(ConfigStatics.ServerIP + "remgt=505&emailid=" + WWW.EscapeURL(txtLoginEmail.text), postForm);
      
        yield return www;
        // The raw reply is shown in txtDebug before parsing, whether or not the request failed.
        txtDebug.text = www.text;
        ConfigStatics.sceneScript.HideMessagePopup();
        if (www.error == null)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Response));
            Response response = (Response)xmlSerializer.Deserialize(new StringReader(www.text));
            if (response.error == string.Empty)
            {
                txtLoginError.text = string.Empty;
                // Both values are written only on success. CheckLoginOnLoad uses the flag, and
                // ResetLoginScreen uses the email.
                ManagePlayerPrefs.SetPlayerPrefsInt("login", 1, false);
                ManagePlayerPrefs.SetPlayerPrefsString("email_id", txtLoginEmail.text);
                ConfigStatics.scriptHolder.homeSceneScript.ShowHomeScreen();
            }
            else
            {
                txtLoginError.text = response.error;
            }
        }
        else
        {
            txtLoginError.text = www.error;
        }
    }

    IEnumerator CallRegisterApi()
    {
        WWWForm postForm = new WWWForm();
        postForm.AddField("emailid", txtRegisterMailId.text);
        postForm.AddField("password", txtRegisterPassword.text);
        postForm.AddField("deviceid", ConfigStatics.deviceID);
        postForm.AddField("fullname", txtRegisterFullName.text);
        postForm.AddField("contactno", txtRegisterContactNumber.text);
        postForm.AddField("firmname", txtRegisterFirmname.text);
        postForm.AddField("dob", txtRegisterDOB.text);
        postForm.AddField("address", txtRegisterAddress.text);
        // The selected state and city ids are read from the names of the GameObjects that parent
        // the label Texts, so the selection code must rename those parents.
        postForm.AddField("state", txtRegisterState.transform.parent.gameObject.name );
        postForm.AddField("city", txtRegisterCity.transform.parent.gameObject.name);
        postForm.AddField("pincode", txtRegisterPincode.text);
        txtError.gameObject.SetActive(true);
        txtError.text = string.Empty;
        ConfigStatics.sceneScript.ShowMessagePopup("Processing", false);
        WWW www = new WWW(ConfigStatics.ServerIP + "remgt=1011", postForm);
        yield return www;
        ConfigStatics.sceneScript.HideMessagePopup();
        txtDebug.text = www.text;
        if (www.error == null)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Response));
            Response response = (Response)xmlSerializer.Deserialize(new StringReader(www.text));
            if (response.error == string.Empty)
            {
                txtError.text = string.Empty;
                ManagePlayerPrefs.SetPlayerPrefsString("email_id", txtRegisterMailId.text);
                ManagePlayerPrefs.SetPlayerPrefsInt("login", 1, false);
                ConfigStatics.scriptHolder.homeSceneScript.ShowHomeScreen();
            }
            else
            {
                txtError.text = response.error;
            }
        }
        else
        {
            txtError.text = www.error;
        }
    }

    public void Register()
    {
        // The length is counted after Trim, but the untrimmed text is sent. For example, "1234567
        // " trims to 7 characters and is rejected. No other registration field is checked here.
        if (txtRegisterPassword.text.Trim().Length < 8)
        {
            txtError.gameObject.SetActive(true);
            txtError.text = "Password should be 8 characters long.";
            return;
        }
        StartCoroutine(CallRegisterApi());
    }
    public void ShowForgotPasswordScreen()
    {
        txtForgotEmail.text = string.Empty;
        // Preloads a hint in the error label without changing whether the label is shown.
        txtForgotError.text = "All fields are required";
        txtForgotPassword.text = string.Empty;
        txtForgotConfirmPassword.text = string.Empty;
        ConfigStatics.sceneScript.ShowScreen("forgot_password", false);
    }

    public void ForgotPassword()
    {
        // The checks run in order (empty email, short password, mismatch), and the first one that
        // fails stops the request. The mismatch test compares the untrimmed texts.
        if (txtForgotEmail.text.Trim() == string.Empty)
        {
            txtForgotError.gameObject.SetActive(true);
            txtForgotError.text = "Please enter email id for forgot password.";
            return;
        }
        if (txtForgotPassword.text.Trim().Length < 8)
        {
            txtForgotError.gameObject.SetActive(true);
            txtForgotError.text = "Password should be 8 characters long.";
            return;
        }
        if (txtForgotPassword.text != txtForgotConfirmPassword.text)
        {
            txtForgotError.gameObject.SetActive(true);
            txtForgotError.text = "Confirm password and password should be same.";
            return;
        }
        StartCoroutine(CallForgotPasswordApi());
    }

    IEnumerator CallForgotPasswordApi()
    {
        txtForgotError.text = string.Empty;
        ConfigStatics.sceneScript.ShowMessagePopup("Processing", false);
        WWWForm postForm = new WWWForm();
        postForm.AddField("newpass", txtForgotPassword.text);
        // Only the new password is posted; the email travels in the escaped query string. The
        // reply text on success is fixed here, not taken from the server.
        WWW www = new WWW(ConfigStatics.ServerIP + "remgt=121&emailid=" + WWW.EscapeURL(txtForgotEmail.text), postForm);
        yield return www;
        ConfigStatics.sceneScript.HideMessagePopup();
        txtForgotError.gameObject.SetActive(true);
        if (www.error == null)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Response));
            Response response = (Response)xmlSerializer.Deserialize(new StringReader(www.text));
            if (response.error == string.Empty)
            {
                txtForgotError.text = "Password changed successfully";
            }
            else
            {
                txtForgotError.text = response.error;
            }
        }
        else
        {
            txtForgotError.text = www.error;
        }
    }

    public void ShowChangePasswordScreen()
    {
        txtChangeEmail.text = string.Empty;
        txtChangeError.text = "All fields are required";
        txtChangePassword.text = string.Empty;
        txtChangeConfirmPassword.text = string.Empty;
        // Unlike ShowForgotPasswordScreen, this hides the error label until a check or the request
        // shows it.
        txtChangeError.gameObject.SetActive(false);
        ConfigStatics.sceneScript.ShowScreen("change_password", false);
    }

    public void ChangePassword()
    {
        if (txtChangeEmail.text.Trim() == string.Empty)
        {
            txtChangeError.gameObject.SetActive(true);
            txtChangeError.text = "Please enter email id for change password.";
            return;
        }
        if (txtChangePassword.text.Trim().Length < 8)
        {
            txtChangeError.gameObject.SetActive(true);
            txtChangeError.text = "Password should be 8 characters long.";
            return;
        }
        if (txtChangePassword.text != txtChangeConfirmPassword.text)
        {
            txtChangeError.gameObject.SetActive(true);
            txtChangeError.text = "Confirm password and password should be same.";
            return;
        }
        StartCoroutine(CallChangePasswordApi());
    }

    IEnumerator CallChangePasswordApi()
    {

        txtChangeError.text = string.Empty;
        ConfigStatics.sceneScript.ShowMessagePopup("Processing", false);
        WWWForm postForm = new WWWForm();
        postForm.AddField("newpass", txtChangePassword.text);
        // Same request shape as CallForgotPasswordApi: the remgt=121 query with the email in the
        // URL and "newpass" posted.
        WWW www = new WWW(ConfigStatics.ServerIP + "remgt=121&emailid=" + WWW.EscapeURL(txtChangeEmail.text), postForm);
        yield return www;
        ConfigStatics.sceneScript.HideMessagePopup();
        txtChangeError.gameObject.SetActive(true);
        if (www.error == null)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Response));
            Response response = (Response)xmlSerializer.Deserialize(new StringReader(www.text));
            if (response.error == string.Empty)
            {
                txtChangeError.text = "Password changed successfully";
            }
            else
            {
                txtChangeError.text = response.error;
            }
        }
        else
        {
            txtChangeError.text = www.error;
        }
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an id that is not cached, so States
    /// must hold the user's state id first; GetState fills it.
    /// </summary>
    string GetStateName(string state_id)
    {
        return States[state_id];
    }

    /// <summary>
    /// Also throws KeyNotFoundException when the id is missing. GetCity(true) loads the cities of
    /// the current state before calling SetChangeProfileScreen.
    /// </summary>
    string GetCityName(string city_id)
    {
        return Cities[city_id];
    }

    /// <summary>
    /// Fills the form from EnquiryLikeScene.userDetails, which must already be loaded.
    /// </summary>
    public void SetChangeProfileScreen()
    {
        txtChangeProfileMailId.text = EnquiryLikeScene.userDetails.emailid;
        // The visible text component of the email field is also set directly, in addition to the
        // field's own text.
        txtChangeProfileMailId.textComponent.text = EnquiryLikeScene.userDetails.emailid;
        txtChangeProfileError.text = "All fields are required";
        txtChangeProfileFullName.text = EnquiryLikeScene.userDetails.fullname;
        txtChangeProfileContactNumber.text = EnquiryLikeScene.userDetails.contactno;
        txtChangeProfileDOB.text = EnquiryLikeScene.userDetails.date_of_birth;
        txtChangeProfileFirmname.text = EnquiryLikeScene.userDetails.firmname;
        txtChangeProfileAddress.text = EnquiryLikeScene.userDetails.address;
        txtChangeProfileState.text = GetStateName(EnquiryLikeScene.userDetails.state_id);
        // The ids are stored in the parent GameObject names, where CallChangeProfileAPI reads them
        // back when posting.
        txtChangeProfileState.transform.parent.name = EnquiryLikeScene.userDetails.state_id;
        txtChangeProfileCity.text = GetCityName(EnquiryLikeScene.userDetails.city_id);
        txtChangeProfileCity.transform.parent.name = EnquiryLikeScene.userDetails.city_id;
        txtChangeProfilePincode.text = EnquiryLikeScene.userDetails.pincode;
        ConfigStatics.sceneScript.ShowScreen("change_profile", false);
    }

    public void ChangeProfile()
    {
        // Started by name, like GetState, so it can be stopped with
        // StopCoroutine("CallChangeProfileAPI").
        StartCoroutine("CallChangeProfileAPI");
    }

    IEnumerator CallChangeProfileAPI()
    {
        ConfigStatics.sceneScript.ShowMessagePopup("Processing", false);
        WWWForm wwwform = new WWWForm();
        // remgt is sent both as a form field and in the query string. The user id and device id
        // come from ConfigStatics.
        wwwform.AddField("remgt", 631);
        wwwform.AddField("uid", ConfigStatics.user_id);
        wwwform.AddField("deviceid", ConfigStatics.deviceID);
        wwwform.AddField("emailid", txtChangeProfileMailId.text);
        wwwform.AddField("fullname", txtChangeProfileFullName.text);
        wwwform.AddField("firmname", txtChangeProfileFirmname.text);
        wwwform.AddField("contactno", txtChangeProfileContactNumber.text);
        wwwform.AddField("dob", txtChangeProfileDOB.text);
        wwwform.AddField("address", txtChangeProfileAddress.text);
        // Posts whatever ids the parent names hold at that moment, so a new state or city choice
        // must rename these parents to take effect.
        wwwform.AddField("state", txtChangeProfileState.transform.parent.name);
        wwwform.AddField("city", txtChangeProfileCity.transform.parent.name);
        wwwform.AddField("pincode", txtChangeProfilePincode.text);
        WWW www = new WWW(ConfigStatics.ServerIP + "remgt=631&emailid=" + WWW.EscapeURL(txtChangeProfileMailId.text), wwwform);
        yield return www;
        ConfigStatics.sceneScript.HideMessagePopup();
        // The result reuses the label that held "All fields are required", showing either the
        // success text or the error.
        txtChangeProfileError.gameObject.SetActive(true);
        if (www.error == null)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Response));
            Response response = (Response)xmlSerializer.Deserialize(new StringReader(www.text));
            if (response.error == string.Empty)
            {
                txtChangeProfileError.text = "Profile updated successfully";
            }
            else
            {
                txtChangeProfileError.text = response.error;
            }
        }
        else
        {
            txtChangeProfileError.text = www.error;
        }
    }
    #endregion
    #endregion Initialization
}
