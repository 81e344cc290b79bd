using UnityEngine;
using UnityEngine.UI;
using AllGamesBase;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Shows the pages of the open issue, one batch per request, and one page full size.
/// </summary>
public class IssueDetailsScene : MonoBehaviour {

	public static IssueDetailsScene instance;

	public GameObject pagesScrollContent, pageTemplate, downloadMoreTemplate;
	public Image imgPage;

	private List<IssueDetails> pageDetails = new List<IssueDetails>();
	private GameObject downloadMoreButton;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Adds a row for each page from page (one-based) on that the server sends, and a
	/// DownloadMorePages button while the issue has pages left. Page 1 starts the list afresh.
	/// </summary>
	public IEnumerator CreateIssuePages (string issueId, int page) {
		if (downloadMoreButton != null)
			Destroy(downloadMoreButton);
		if (page == 1) {
			ConfigStatics.sceneScript.DestroyChildElements(pagesScrollContent.transform);
			pageDetails.Clear();
		}

		ConfigStatics.sceneScript.ShowMessagePopup("Loading...", false);
		WWW www = new WWW(ConfigStatics.ServerIP + "remgt=401&eno=" + issueId + "&pno=" + page);
		yield return www;

		ConfigStatics.sceneScript.HideMessagePopup();
		if (www.error == null) {
			XmlSerializer serializer = new XmlSerializer(typeof(Response));
			Response response = (Response)serializer.Deserialize(new StringReader(www.text));
			if (response.error == string.Empty) {
				for (int i = 0; i < response.pages.Count; i++) {
					GameObject g = Instantiate(pageTemplate);
					g.transform.SetParent(pagesScrollContent.transform);
					g.transform.localScale = Vector3.one;
					g.transform.GetChild(1).GetComponent<Text>().text = "Page " + (page + i);
					g.name = (page + i - 1).ToString();
					g.GetComponent<IssueListDetails>().id = issueId;
					g.GetComponent<IssueListDetails>().page = page + i - 1;
					StartCoroutine(ConfigStatics.scriptHolder.homeSceneScript.GetTextures2(response.pages[i].pageimagethumburl, g.transform.GetChild(0).gameObject, -1, null));
					g.SetActive(true);
					pageDetails.Add(response.pages[i]);
				}

				if (pageDetails.Count > 0 && pageDetails.Count < pageDetails[0].pagecount) {
					downloadMoreButton = Instantiate(downloadMoreTemplate);
					downloadMoreButton.transform.SetParent(pagesScrollContent.transform);
					downloadMoreButton.transform.localScale = Vector3.one;
					downloadMoreButton.GetComponent<DownloadMorePages>().nextPage = pageDetails.Count + 1;
					downloadMoreButton.GetComponent<DownloadMorePages>().currentIssueId = issueId;
					downloadMoreButton.SetActive(true);
				}
				ConfigStatics.sceneScript.ShowScreen("issue", false);
			} else {
				ConfigStatics.sceneScript.ShowMessagePopup(response.error, true);
			}
		} else {
			ConfigStatics.sceneScript.ShowMessagePopup(www.error, true);
		}
	}

	/// <summary>
	/// Opens a page (zero-based) full size; enquiries and likes are then about that page.
	/// </summary>
	public void ShowPage (int page) {
		IssueListDetails.currentIssueDetails.page = page;
		imgPage.sprite = null;
		StartCoroutine(ConfigStatics.scriptHolder.homeSceneScript.GetTextures2(pageDetails[page].pageimageurl, imgPage.gameObject, -1, null));
		ConfigStatics.sceneScript.ShowScreen("page", false);
	}
}
