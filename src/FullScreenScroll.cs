/*
 * Builds a full-screen pick list from a dictionary of id to text and writes the chosen item back
 * into a target label. CreateList picks the source by list name: registration states and cities,
 * issue years, or the parties and subjects held by EnquiryLikeScene. It then rebuilds the buttons
 * and opens the list. SetValue receives the chosen text and id, closes the list and fills the
 * label for the same list name, which is kept in lstName between the two calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class FullScreenScroll : MonoBehaviour {
    public GameObject                   fullscreenScroll;

    public GameObject                   scrollContent;

    public List<GameObject>             scrollButtons;

    public GameObject                   instanceTemplate;

    /// <summary>
    /// Name of the list last built by CreateList; SetValue uses it to pick the target label.
    /// </summary>
    public string 						lstName;

    public GameObject yearScrollList, yearScrollContent, yearInstanceTemplate, seperatorTemplate;

	/// <summary>
	/// Issue year last picked; it starts at "2016" and changes when a year is chosen in SetValue.
	/// </summary>
	public static string currentIssueYear = "2016";

	/// <summary>
	/// Overwritten with the id of every value picked through SetValue, whatever the list. It is
	/// also seeded from the profile before changing profile.
	/// </summary>
	public static string currentStateId = string.Empty;

	/// <summary>
	/// Target labels by index: 0 state, 1 city, 2 issue year, 3 like party, 4 enquiry party, 5 like
	/// subject, 6 enquiry subject, 7 state and 8 city when changing profile.
	/// </summary>
	public List<Text> txtTargets;

	void Start () {

	}

	void Update () {

	}

	public void CreateList (string listName) {
		Dictionary<string, string> dictWays = new Dictionary<string, string>();

		lstName = listName;

		GameObject inst = instanceTemplate;

		switch (listName.ToLower()) {
		case "state":
			dictWays = ConfigStatics.scriptHolder.registrationScript.States;

			break;
		case "city":
			dictWays = ConfigStatics.scriptHolder.registrationScript.Cities;
			// With no cities loaded yet, this asks the registration script to load them and
			// returns without building the list.
			if (dictWays.Count == 0) {
				ConfigStatics.scriptHolder.registrationScript.GetCityList();
				return;
			}
			break;
		case "issue_years":
			// Each year key is shown as its own text, and the list uses the year button template
			// and scroll area.
			dictWays = new Dictionary<string, string>();
			List<string> keys = ConfigStatics.scriptHolder.homeSceneScript.issuesAccordingToYear.Keys.ToList();
			for (int i = 0; i < keys.Count; i++) {
				dictWays.Add(keys[i], keys[i]);
			}
			inst = yearInstanceTemplate;
			break;
		case "like_party_list":
			dictWays = ConfigStatics.scriptHolder.enquiryLikeSceneScript.GetCurrentIssuePartyList();
			break;
		case "enquiry_party_list":
			dictWays = ConfigStatics.scriptHolder.enquiryLikeSceneScript.GetCurrentIssuePartyList();
			break;
		case "like_subjects":
			dictWays = ConfigStatics.scriptHolder.enquiryLikeSceneScript.LikeSubjects;
			break;
		case "enquiry_subjects":
			dictWays = ConfigStatics.scriptHolder.enquiryLikeSceneScript.EnquirySubjects;
			break;
		case "state_change_profile":
			dictWays = ConfigStatics.scriptHolder.registrationScript.States;
			break;
		case "city_change_profile":
			dictWays = ConfigStatics.scriptHolder.registrationScript.Cities;
			if (dictWays.Count == 0) {
				ConfigStatics.scriptHolder.registrationScript.GetCityList();
				return;
			}
			break;
		default:
			break;
		}

		for (int i = 0; i < scrollButtons.Count; i++) {
			Destroy(scrollButtons[i]);
		}

		scrollButtons.Clear();

		int j = 0;
		// Each button carries the key as its id and object name and the value as its text; a
		// separator follows every button but the last.
		foreach (KeyValuePair<string, string> kvp in dictWays) {
			GameObject gobj = Instantiate(inst);
			
			gobj.transform.GetChild(0).GetComponent<Text>().text = kvp.Value;
			gobj.GetComponent<ScrollListText>().myText = kvp.Value;
			gobj.GetComponent<ScrollListText>().id = kvp.Key;
			gobj.name = kvp.Key;
			
			scrollButtons.Add(gobj);
			
			Transform tr = scrollContent.transform;

			if (lstName.ToLower() == "issue_years") {
				tr = yearScrollContent.transform;
			}
			
			gobj.transform.SetParent(tr);
			gobj.transform.localScale = Vector3.one;
			
			gobj.SetActive(true);

			if (j < dictWays.Count -1) {
				GameObject gSeperator = Instantiate(seperatorTemplate);
				gSeperator.transform.SetParent(tr);
				gSeperator.transform.localScale = Vector3.one;
				
				scrollButtons.Add(gSeperator);
				gSeperator.SetActive(true);
			}
			j++;
		}

		ConfigStatics.sceneScript.HideMessagePopup();

		if (lstName.ToLower() == "issue_years")
			ShowYearFullScreenScroll(true);
		else
			ShowFullScreenScroll(true);
	}

	public void ShowFullScreenScroll (bool show) {
		fullscreenScroll.SetActive(show);
		fullscreenScroll.transform.parent.gameObject.SetActive(show);
	}

	public void ShowYearFullScreenScroll (bool show) {
		yearScrollList.SetActive(show);
	}

	public void SetValue (string txtValue, string txtId, bool setTextOnly = false) {
		ShowFullScreenScroll(false);
		Text txt = null;
		switch (lstName.ToLower()) {
		case "state":
			txt = txtTargets[0];
			break;
		case "city":
			txt = txtTargets[1];
			break;
		case "issue_years":
			txt = txtTargets[2];
			currentIssueYear = txtValue;
			ConfigStatics.scriptHolder.homeSceneScript.GetHomePageIssues(txtValue);
			ShowYearFullScreenScroll(false);
			break;
		case "like_party_list":
			txt = txtTargets[3];
			break;
		case "enquiry_party_list":
			txt = txtTargets[4];
			break;
		case "like_subjects":
			txt = txtTargets[5];
			break;
		case "enquiry_subjects":
			txt = txtTargets[6];
			break;
		case "state_change_profile":
			txt = txtTargets[7];
			break;
		case "city_change_profile":
			txt = txtTargets[8];
			break;
		default:
			break;
		}

		txt.text = txtValue;

		currentStateId = txtId;

		// The id goes into the label's parent name, which EnquiryLikeScene reads for party and
		// subject when submitting.
		txt.transform.parent.name = txtId;
		txt.gameObject.name = txtValue;
	}
}
