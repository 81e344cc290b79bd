/*
 * Drives the enquiry and like screens for the current issue page. It fetches and caches the page's
 * parties and the subject lists, submits a new enquiry or like, lists past ones and shows one in a
 * details popup. Each public entry point starts a coroutine that makes a WWW request to
 * ConfigStatics.ServerIP and deserializes the XML reply with XmlSerializer. It then resets a form,
 * fills a list or shows an error through ConfigStatics.sceneScript. Parties are cached per issue
 * id and page in partyDetails, and subjects in EnquirySubjects and LikeSubjects, so later visits
 * skip those requests. FullScreenScroll reads these caches to build its pickers and writes the
 * chosen ids into the parent names of the party and subject labels, which the submit calls send.
 */
using UnityEngine;
using UnityEngine.UI;
using AllGamesBase;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

public class EnquiryLikeScene : MonoBehaviour {

	/// <summary>
	/// Labels on the enquiry and like forms. The parent objects of the party and subject labels
	/// carry the chosen ids in their names, set by FullScreenScroll.SetValue. The error labels show
	/// validation and server messages.
	/// </summary>
	public Text txtEnquiryParty, txtEnquirySubject, txtEnquiryError, txtLikeParty, txtLikeSubject, txtLikeError;

	/// <summary>
	/// Subject id to subject text, filled by GetEnquirySubject with type 1 for enquiry and type 2
	/// for like; a repeated id from the server is skipped. An empty dictionary is what triggers the
	/// fetch in GetEnquiryDetails.
	/// </summary>
	public Dictionary<string, string>	EnquirySubjects = new Dictionary<string, string>(), LikeSubjects = new Dictionary<string, string>();

	/// <summary>
	/// Cache of party lists, one entry per issue id and zero-based page, looked up by
	/// GetEnquiryDetails and GetCurrentIssuePartyList.
	/// </summary>
	public List<PartyDetails>			partyDetails = new List<PartyDetails>();

	public InputField txtEnquiryMessage, txtLikeMessage;

	/// <summary>
	/// Row and separator objects currently shown in each list; they are destroyed and cleared
	/// before each reload.
	/// </summary>
	private List<GameObject> likeList = new List<GameObject>(), enquiryList = new List<GameObject>();

	public GameObject likeScrollContent, enquiryScrollContent, likeEnquiryListTemplate;

	/// <summary>
	/// Profile from the user lookup in GetUserDetails; it is static, and ShowScreenFromUserDetails
	/// reads its state id when changing profile.
	/// </summary>
	public static UserData userDetails;
	/// <summary>
	/// Items of the last enquiry and like list replies; the row index stored on each row indexes
	/// into these in ShowEnquiryLikeDetails.
	/// </summary>
	private List<Enquiry> enquiries;
	private List<Enquiry> likes;

	public GameObject enquiryLikeDetailsPopup;

	void Awake () {

	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	#region ENQUIRY SCREEN
	public void ShowEnquiryScreen () {
		StartCoroutine(GetEnquiryDetails("enquiry"));
	}

	/// <summary>
	/// Fetches the subject list of the given type, adds subjects not yet held to the dictionary for
	/// screen, resets that form and opens it. A transport error, or a non-empty error in the reply,
	/// shows a message popup instead and the screen is not opened.
	/// </summary>
	IEnumerator GetEnquirySubject (int type, string screen) {
		WWW www = new WWW(ConfigStatics.ServerIP + "remgt=525&type=" + type);
		yield return www;

		if (www.error == null) {
			XmlSerializer serializer = new XmlSerializer(typeof(ResponseEnquiry));
			ResponseEnquiry response = (ResponseEnquiry) serializer.Deserialize(new StringReader(www.text));
			if (response.error == string.Empty) {
				switch (screen) {
				case "enquiry":
					for (int i = 0; i < response.items.Count; i++) {
						if (!EnquirySubjects.ContainsKey(response.items[i].subjectid))
							EnquirySubjects.Add(response.items[i].subjectid, response.items[i].subject);
					}
					ResetEnquiryScreen();
					break;
				case "like":
					for (int i = 0; i < response.items.Count; i++) {
						if (!LikeSubjects.ContainsKey(response.items[i].subjectid))
							LikeSubjects.Add(response.items[i].subjectid, response.items[i].subject);
					}
					ResetLikeScreen();
					break;
				default:
					break;
				}

				// Reached for any screen value, including one that matched neither case.
				ConfigStatics.sceneScript.ShowScreen(screen, false);
				ConfigStatics.sceneScript.HideMessagePopup();
			} else {
				ConfigStatics.sceneScript.ShowMessagePopup(response.error, true);
			}
		} else {
			ConfigStatics.sceneScript.ShowMessagePopup(www.error, true);
		}
	}

	/// <summary>
	/// Puts the enquiry form back to its prompts; only label texts change, and the ids held in the
	/// labels' parent names are not touched here.
	/// </summary>
	void ResetEnquiryScreen () {
		txtEnquiryParty.text = "Select Party...";
		txtEnquiryError.text = "All fields required";
		txtEnquiryMessage.text = string.Empty;
		txtEnquirySubject.text = "Select Subject...";
	}

	void ResetLikeScreen () {
		txtLikeParty.text = "Select Party...";
		txtLikeError.text = "All fields required";
		txtLikeMessage.text = string.Empty;
		txtLikeSubject.text = "Select Subject...";
	}

	/// <summary>
	/// Makes sure the party list for the current issue page and the subjects for screen are loaded,
	/// then resets and opens the form. Parties are requested first unless cached, then subjects
	/// unless already held. When subjects must be fetched, this method ends and GetEnquirySubject
	/// opens the screen.
	/// </summary>
	IEnumerator GetEnquiryDetails (string screen) {
		string id = IssueListDetails.currentIssueDetails.id;
		int page = IssueListDetails.currentIssueDetails.page;

		// Cache hit: no party request is made, so no loading popup is shown on this path.
		if (partyDetails.Find(x => (x.issue_id == id && x.page == page)) != null) {
			switch (screen) {
			case "enquiry":
				if (EnquirySubjects.Count == 0) {
					StartCoroutine(GetEnquirySubject(1, screen));
					yield break;
				}
				ResetEnquiryScreen();
				break;
			case "like":
				if (LikeSubjects.Count == 0) {
					StartCoroutine(GetEnquirySubject(2, screen));
					yield break;
				}
				ResetLikeScreen();
				break;
			default:
				break;
			}

			ConfigStatics.sceneScript.ShowScreen(screen, false);
			yield break;
		}

		ConfigStatics.sceneScript.ShowMessagePopup("Loading...", false);

		// The cached page is zero-based and the request page is one-based, so page 0 is sent as
		// pno=1.
		WWW www = new WWW(ConfigStatics.ServerIP + "remgt=411&eno=" + id + "&pno=" + (page + 1));
		yield return www;

		if (www.error == null) {
			XmlSerializer serializer = new XmlSerializer(typeof(Response));
			Response response = (Response)serializer.Deserialize(new StringReader(www.text));
			if (response.error == string.Empty) {
				// Checked again because another call may have cached this page while the request
				// was pending; this keeps one partyDetails entry per issue page.
				if (partyDetails.Find(x => (x.issue_id == id && x.page == page)) == null) {
					partyDetails.Add(new PartyDetails(id, response.pageDetails, page));
					switch (screen) {
					case "enquiry":
						if (EnquirySubjects.Count == 0) {
							StartCoroutine(GetEnquirySubject(1, screen));
							yield break;
						}
						ResetEnquiryScreen();
						break;
					case "like":
						if (LikeSubjects.Count == 0) {
							StartCoroutine(GetEnquirySubject(2, screen));
							yield break;
						}
						ResetLikeScreen();
						break;
					default:
						break;
					}

					ConfigStatics.sceneScript.HideMessagePopup();
					ConfigStatics.sceneScript.ShowScreen(screen, false);
				}
			} else {
				ConfigStatics.sceneScript.ShowMessagePopup(response.error, true);
			}
		} else {
			ConfigStatics.sceneScript.ShowMessagePopup(www.error, true);
		}
	}

	/// <summary>
	/// One cached party list: the issue id, the zero-based page and the page details returned for
	/// it. The parameterless constructor lets a serializer create instances.
	/// </summary>
	[System.Serializable]
	public class PartyDetails {
		public string							issue_id;

		public List<PageDetails>				details;

		public int								page;

		public PartyDetails () {
		
		}

		public PartyDetails (string _id, List<PageDetails> _details, int _page) {
			issue_id = _id;
			details = _details;
			page = _page;
		}
	}

	/// <summary>
	/// Turns the cached party list of the current issue page into party id to party name, keeping
	/// the first name for a repeated id. It expects GetEnquiryDetails to have cached that page
	/// first.
	/// </summary>
	public Dictionary<string, string> GetCurrentIssuePartyList () {
		PartyDetails det = partyDetails.Find(x => (x.issue_id == IssueListDetails.currentIssueDetails.id 
		                                              && x.page == IssueListDetails.currentIssueDetails.page));


		Dictionary<string,string> dict = new Dictionary<string, string>();
		for (int i = 0; i < det.details.Count; i++) {
			if (!dict.ContainsKey(det.details[i].party_id))
				dict.Add(det.details[i].party_id, det.details[i].party_name);
		}
		return dict;
	}
	#endregion

	#region LIKE SCREEN
	public void ShowLikeScreen () {
		StartCoroutine(GetEnquiryDetails("like"));
	}

	public void SubmitLike () {
		StartCoroutine(CallLikeAPI());
	}
	#endregion

	#region ENQUIRY SCREEN
	public void SubmitEnquiry () {
		StartCoroutine(CallEnquiryAPI());
	}
	#endregion

	/// <summary>
	/// Validates the like message, posts it with the chosen party and subject ids and the stored
	/// email, then resets the form and shows a success popup. An empty or whitespace-only message
	/// only sets the error label and sends no request.
	/// </summary>
	IEnumerator CallLikeAPI () {
		string id = IssueListDetails.currentIssueDetails.id;
		int page = IssueListDetails.currentIssueDetails.page;

		if (txtLikeMessage.text.Trim().Length == 0) {
			txtLikeError.text = "Message cannot be empty";
			yield break;
		}

		ConfigStatics.sceneScript.ShowMessagePopup("Loading...", false);

		// The ids are sent as they are; the email and the free-text message are escaped.
		WWW www = new WWW(ConfigStatics.ServerIP + "remgt=611&eno=" + id + "&pno=" + (page + 1) 
		                  + "&prtid=" + txtLikeParty.transform.parent.name 
		                  + "&e=" + WWW.EscapeURL(ManagePlayerPrefs.GetPlayerPrefsString("email_id")) 
		                  + "&subject=" + txtLikeSubject.transform.parent.name
		                  + "&message=" + System.Uri.EscapeDataString(txtLikeMessage.text));
		yield return www;

		// The loading popup is hidden before the reply is checked, so failures go to the form's
		// error label rather than to a popup.
		ConfigStatics.sceneScript.HideMessagePopup();
		if (www.error == null) {
			XmlSerializer serializer = new XmlSerializer(typeof(Response));
			Response response = (Response)serializer.Deserialize(new StringReader(www.text));
			if (response.error == string.Empty) {
				ResetLikeScreen();
				ConfigStatics.sceneScript.ShowMessagePopup("Like posted successfully.", true);
			} else {
				txtLikeError.text = response.error;
			}
		} else {
			txtLikeError.text = www.error;
		}
	}

	/// <summary>
	/// Same flow as CallLikeAPI, applied to the enquiry form with its own request code and labels.
	/// </summary>
	IEnumerator CallEnquiryAPI () {
		string id = IssueListDetails.currentIssueDetails.id;
		int page = IssueListDetails.currentIssueDetails.page;

		if (txtEnquiryMessage.text.Trim().Length == 0) {
			txtEnquiryError.text = "Message cannot be empty";
			yield break;
		}

		ConfigStatics.sceneScript.ShowMessagePopup("Loading...", false);

		WWW www = new WWW(ConfigStatics.ServerIP + "remgt=511&eno=" + id + "&pno=" + (page + 1) 
		                  + "&prtid=" + txtEnquiryParty.transform.parent.name 
		                  + "&e=" + WWW.EscapeURL(ManagePlayerPrefs.GetPlayerPrefsString("email_id")) 
		                  + "&subject=" + txtEnquirySubject.transform.parent.name
		                  + "&message=" + System.Uri.EscapeDataString(txtEnquiryMessage.text));
		yield return www;

		ConfigStatics.sceneScript.HideMessagePopup();
		if (www.error == null) {
			XmlSerializer serializer = new XmlSerializer(typeof(Response));
			Response response = (Response)serializer.Deserialize(new StringReader(www.text));
			if (response.error == string.Empty) {
				ResetEnquiryScreen();
				ConfigStatics.sceneScript.ShowMessagePopup("Enquiry posted successfully.", true);
			} else {
				txtEnquiryError.text = response.error;
			}
		} else {
			txtEnquiryError.text = www.error;
		}
	}

	#region ENQUIRY LIKE LIST
	/// <summary>
	/// Started by name, unlike the other coroutines here, so StopCoroutine with the same string can
	/// end it.
	/// </summary>
	public void ShowLikeListScreen () {
		StartCoroutine("CallLikeListAPI");
	}

	public void ShowEnquiryListScreen () {
		StartCoroutine("CallEnquiryListAPI");
	}

	/// <summary>
	/// Rebuilds the like list for ConfigStatics.user_id. Old rows are removed first, then one row
	/// is added per like, showing its date and party name. The like_list screen opens whether or
	/// not the request succeeds, with a popup on failure.
	/// </summary>
	IEnumerator CallLikeListAPI () {
		for (int i = 0; i < likeList.Count; i++) {
			Destroy(likeList[i]);
		}

		likeList.Clear();

		WWW www = new WWW (ConfigStatics.ServerIP + "remgt=621&uid=" + ConfigStatics.user_id);
		yield return www;

		if (www.error == null) {
			XmlSerializer serializer = new XmlSerializer(typeof(Response));
			Response response = (Response) serializer.Deserialize(new StringReader(www.text));
			if (response.error == string.Empty) {
				likes = response.likes;
				for (int i = 0; i < response.likes.Count; i++) {
					GameObject gobj = Instantiate(likeEnquiryListTemplate);
					gobj.transform.SetParent(likeScrollContent.transform);
					gobj.transform.localScale = Vector3.one;

					// Keeps only the text before the first space, so a value such as "d t" shows
					// as "d".
					gobj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = response.likes[i].requestdate.Split(" ".ToCharArray())[0];
					gobj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = response.likes[i].partyname;

					gobj.SetActive(true);
					// The row's index into likes, also given to EnquiryLikeListDetails so a tap
					// can find the same item.
					gobj.name = i.ToString();

					gobj.GetComponent<EnquiryLikeListDetails>().id = i;
					gobj.GetComponent<EnquiryLikeListDetails>().isEnquiry = false;

					likeList.Add(gobj);

					// A separator follows every row but the last, so n likes give 2n - 1 objects
					// in likeList; for 3 likes that is 5.
					if (i < response.likes.Count -1) {
						GameObject gSeperator = Instantiate(ConfigStatics.scriptHolder.fullScreenScroll.seperatorTemplate);
						gSeperator.transform.SetParent(likeScrollContent.transform);
						gSeperator.transform.localScale = Vector3.one;
						gSeperator.SetActive(true);

						likeList.Add(gSeperator);
					}
				}

				ConfigStatics.sceneScript.HideMessagePopup();
				ConfigStatics.sceneScript.ShowScreen("like_list", false);
			} else {
				ConfigStatics.sceneScript.ShowScreen("like_list", false);
				ConfigStatics.sceneScript.ShowMessagePopup(response.error, true);
			}
		} else {
			ConfigStatics.sceneScript.ShowScreen("like_list", false);
			ConfigStatics.sceneScript.ShowMessagePopup(www.error, true);
		}
	}

	/// <summary>
	/// Mirrors CallLikeListAPI for enquiries, filling enquiries and enquiryList and opening
	/// enquiry_list. Rows are marked isEnquiry true so ShowEnquiryLikeDetails reads the right list.
	/// </summary>
	IEnumerator CallEnquiryListAPI () {
		for (int i = 0; i < enquiryList.Count; i++) {
			Destroy(enquiryList[i]);
		}

		enquiryList.Clear();

		WWW www = new WWW (ConfigStatics.ServerIP + "remgt=601&uid=" + ConfigStatics.user_id);
		yield return www;

		if (www.error == null) {
			XmlSerializer serializer = new XmlSerializer(typeof(Response));
			Response response = (Response) serializer.Deserialize(new StringReader(www.text));
			if (response.error == string.Empty) {
				enquiries = response.enquiries;
				for (int i = 0; i < response.enquiries.Count; i++) {
					GameObject gobj = Instantiate(likeEnquiryListTemplate);
					gobj.transform.SetParent(enquiryScrollContent.transform);
					gobj.transform.localScale = Vector3.one;

					gobj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = response.enquiries[i].requestdate.Split(" ".ToCharArray())[0];
					gobj.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = response.enquiries[i].partyname;

					gobj.SetActive(true);
					gobj.name = i.ToString();

					enquiryList.Add(gobj);
					gobj.GetComponent<EnquiryLikeListDetails>().id = i;
					gobj.GetComponent<EnquiryLikeListDetails>().isEnquiry = true;

					if (i < response.enquiries.Count -1) {
						GameObject gSeperator = Instantiate(ConfigStatics.scriptHolder.fullScreenScroll.seperatorTemplate);
						gSeperator.transform.SetParent(enquiryScrollContent.transform);
						gSeperator.transform.localScale = Vector3.one;
						gSeperator.SetActive(true);

						enquiryList.Add(gSeperator);
					}
				}

				ConfigStatics.sceneScript.HideMessagePopup();
				ConfigStatics.sceneScript.ShowScreen("enquiry_list", false);
			} else {
				ConfigStatics.sceneScript.ShowScreen("enquiry_list", false);
				ConfigStatics.sceneScript.ShowMessagePopup(response.error, true);
			}
		} else {
			ConfigStatics.sceneScript.ShowScreen("enquiry_list", false);
			ConfigStatics.sceneScript.ShowMessagePopup(www.error, true);
		}
	}
	#endregion

	#region CHANGE PROFILE
	public void EnquiryLikeChangeProfile (string currentScreen) {
		StartCoroutine(GetUserDetails(currentScreen));
	}

	/// <summary>
	/// Gets the user details.
	/// </summary>
	/// <returns>The user details.</returns>
	public IEnumerator GetUserDetails (string currentScreen) {
		ConfigStatics.sceneScript.ShowMessagePopup("Loading...", false);
		if (ConfigStatics.user_id == string.Empty) {
			WWW www = new WWW(ConfigStatics.ServerIP + "remgt=721&emailid=" + WWW.EscapeURL(ManagePlayerPrefs.GetPlayerPrefsString("email_id")));
			yield return www;
			if (www.error == null) {
				XmlSerializer serializer = new XmlSerializer(typeof(Response));
				Response response = (Response)serializer.Deserialize(new StringReader(www.text));
				if (response.error == string.Empty) {
					ConfigStatics.user_id = response.user_profile_details.user_id;
					userDetails = response.user_profile_details;
					ShowScreenFromUserDetails(currentScreen);
				} else {
					ConfigStatics.sceneScript.HideMessagePopup();
					ConfigStatics.sceneScript.ShowMessagePopup(response.error, true);
				}
			} else {
				ConfigStatics.sceneScript.HideMessagePopup();
				ConfigStatics.sceneScript.ShowMessagePopup(www.error, true);
			}
		} else {
			ShowScreenFromUserDetails(currentScreen);
		}
	}

	/// <summary>
	/// Routes to a list reload or to the profile editor. For change_profile it takes the
	/// registration script out of registration mode and seeds the selected state from userDetails
	/// before loading states.
	/// </summary>
	public void ShowScreenFromUserDetails (string currentScreen) {

		switch (currentScreen) {
		case "enquiry_list":
			StartCoroutine("CallEnquiryListAPI");
			break;
		case "like_list":
			StartCoroutine("CallLikeListAPI");
			break;
		case "change_profile":
			RegistrationScene.isRegistration = false;
			FullScreenScroll.currentStateId = userDetails.state_id;
			StartCoroutine(ConfigStatics.scriptHolder.registrationScript.GetState());
			break;
		default:
			break;
		}
	}
	#endregion

	public void HideEnquiryLikeDetails () {
		enquiryLikeDetailsPopup.SetActive(false);
	}

	/// <summary>
	/// Fills the details popup from the stored enquiry or like at index id, the row index set when
	/// the list was built, and then shows it. The child paths must match the popup's hierarchy.
	/// </summary>
	public void ShowEnquiryLikeDetails (int id, bool isEnquiry) {
		Enquiry enq = null;
		if (isEnquiry) {
			enq = enquiries[id];
		} else {
			enq = likes[id];
		}
		Transform parent = enquiryLikeDetailsPopup.transform.FindChild("Panel/Panel");
		parent.FindChild("enquiry date/Panel/requestDate").GetComponent<Text>().text = enq.requestdate;
		parent.FindChild("party name/Panel/partyName").GetComponent<Text>().text = enq.partyname;
		parent.FindChild("subject/Panel/subject").GetComponent<Text>().text = enq.subjecttext;
		parent.FindChild("message/Panel/message").GetComponent<Text>().text = enq.message;
		parent.FindChild("edition date/Panel/edition").GetComponent<Text>().text = enq.edition;
		parent.FindChild("page number/Panel/pageNumber").GetComponent<Text>().text = enq.pageno;
	    
		enquiryLikeDetailsPopup.SetActive(true);
	}
}
