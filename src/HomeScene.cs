using UnityEngine;
using System.Collections;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine.UI;

public class HomeScene : MonoBehaviour {	

    public static bool isTest = false;
	public GameObject adTemplate, issueTemplate;
	public GameObject adsScrollContent, issuesScrollContent;
	public GameObject planeObj;
	public Image testImg;
	public Text txtLoadingStatus;
	public Text txtNotificationBar;
	public GameObject notificationEndPos;
	public Vector3 notificationStartPos;
	public List<GameObject> ads = new List<GameObject> ();
	public List<GameObject> issues = new List<GameObject> ();
	public Dictionary<string,List<AllGamesBase.Item>> issuesAccordingToYear = new Dictionary<string, List<AllGamesBase.Item>> ();

	//Menu
	[System.Serializable]
	public class MenuItems
	{
		public string title;
		public GameObject topMenuItem;
		public GameObject menuItemContentHolder;
		public List<GameObject> showItems;
	}

	public List<MenuItems> topMenu;
	//Menu Ends Here

	public GameObject specialIssuesScrollContent;
	public List<Button> butYearList;
    string[] specialIssuesDates = { "04-15", "08-15", "10-30", "12-30" };
    List<string> yearsList = new List<string>();
    Dictionary<string, Texture2D> adTextures = new Dictionary<string, Texture2D>();
    List<GameObject> specialIssues = new List<GameObject>();
    Vector3 scrollcontentRectPos = Vector3.zero;


	void Start()
	{
		notificationStartPos = txtNotificationBar.GetComponent<RectTransform> ().anchoredPosition3D;
	}



	IEnumerator ShowIssues(List<AllGamesBase.Item> issuesList)
	{
		for(int i=0;i<issues.Count;i++)
		{
			Destroy (issues [i]);
		}

		issues.Clear ();
		GC.Collect ();

		for (int i=0;i<issuesList.Count;i++)
		{
			GameObject g = Instantiate (issueTemplate);

			txtLoadingStatus.text = "Loading issues : " + (i + 1) + "/" + issuesList.Count;

            if(isTest && i >= 1)
                continue;

            if (issuesList[i].texture == null)
            {
                StartCoroutine(GetTextures2(issuesList[i].thumburl, g.transform.GetChild(0).GetChild(0).gameObject, -1, issuesList[i], null));
            }
            else
            {
                Texture2D t = issuesList[i].texture;
                g.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.zero);
            }

            



			string[] dateTimeOfEdition = issuesList [i].DATEOFEDITIONS.Split (" ".ToCharArray ());
			string issueYear = dateTimeOfEdition [0].Split ("-".ToCharArray ()) [0];
			if (issuesAccordingToYear.ContainsKey (issueYear)) {
				if (!issuesAccordingToYear [issueYear].Contains (issuesList [i])) {
					issuesAccordingToYear [issueYear].Add (issuesList [i]);
				}	
			} else {
				issuesAccordingToYear.Add (issueYear, new List<AllGamesBase.Item> ());
				issuesAccordingToYear [issueYear].Add (issuesList [i]);
			}
			g.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = ConfigStatics.FormatDate (dateTimeOfEdition [0]);
			g.transform.GetChild (1).GetChild (1).GetComponent<Text> ().text = "Click To Read The Complete Edition of " + ConfigStatics.FormatDate (dateTimeOfEdition [0]) + ". Please Send Your Enquiries and Likes";
			g.GetComponent<IssueListDetails> ().id=issuesList[i].MAGZINEEDITIONSID;
			g.GetComponent<IssueListDetails> ().year = issueYear;
			g.GetComponent<IssueListDetails> ().issue = issuesList[i];

			issues.Add (g);
			g.transform.SetParent (issuesScrollContent.transform);
			g.transform.position = Vector3.zero;
			g.transform.localScale = Vector3.one;
			g.SetActive (true);
		}

		butYearList [0].interactable = true;
		butYearList [1].interactable = true;
		txtLoadingStatus.text = "Total Issues : " + issuesList.Count;
		issuesScrollContent.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
		yield return null;

		if (specialIssuesScrollContent.transform.parent.parent.parent.gameObject.activeSelf) 
		{
			ShowSpecialIssues ();
		}
		else
			ConfigStatics.sceneScript.HideMessagePopup();
	}

	public void GetHomePageIssues(string year)
	{
		if (issuesAccordingToYear.ContainsKey (year) && issuesAccordingToYear [year].Count>0) {
			StartCoroutine (ShowIssues (issuesAccordingToYear [year]));
		} else
			StartCoroutine (GetIssuesByYear (year));
	}

	public void ShowSpecialIssues()
	{
        ConfigStatics.sceneScript.ShowMessagePopup(string.Empty, false);
        txtLoadingStatus.gameObject.SetActive(false);
		List<AllGamesBase.Item> iss = issuesAccordingToYear[FullScreenScroll.currentIssueYear];
		for (int i = 0; i < specialIssues.Count; i++) {
			Destroy (specialIssues [i]);
		}

		specialIssues.Clear ();
		GC.Collect ();

		for (int i = 0; i < iss.Count; i++) {
			string[] dateTimeOfEdition = iss [i].DATEOFEDITIONS.Split (" ".ToCharArray ());
			string issueYear = dateTimeOfEdition [0].Split ("-".ToCharArray ()) [0];
            string[] dateOfEdition = dateTimeOfEdition[0].Split("-".ToCharArray());
            string dateWithoutYear = dateOfEdition[1]+"-"+dateOfEdition[2];
            bool isSpecialIssue = false;

            for (int k = 0; k < specialIssuesDates.Length; k++)
			{
                if (specialIssuesDates[k] == dateWithoutYear)
				{
                    isSpecialIssue = true;
					break;
				}

			}

            if (!isSpecialIssue)
                continue;

			GameObject g = Instantiate (issueTemplate);
			Texture2D t = iss[i].texture;

            if(t!=null)
				g.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.zero);
			
			g.transform.GetChild (1).GetChild (0).GetComponent<Text> ().text = ConfigStatics.FormatDate (dateTimeOfEdition [0]);
			g.transform.GetChild (1).GetChild (1).GetComponent<Text> ().text = "Click To Read The Complete Edition of " + ConfigStatics.FormatDate (dateTimeOfEdition [0]) + ". Please Send Your Enquiries and Likes";
			g.GetComponent<IssueListDetails> ().id=iss[i].MAGZINEEDITIONSID;
			g.GetComponent<IssueListDetails> ().year = issueYear;
			g.GetComponent<IssueListDetails> ().issue = iss[i];

			specialIssues.Add (g);
			g.transform.SetParent (specialIssuesScrollContent.transform);
			g.transform.localScale=Vector3.one;
			g.transform.position = Vector3.zero;
			g.SetActive (true);
		}
        specialIssuesScrollContent.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
        ConfigStatics.sceneScript.HideMessagePopup();
        if(specialIssues.Count==0)
            ConfigStatics.sceneScript.ShowMessagePopup("No Special issues for current year!", true);
	}

	public IEnumerator GetIssuesByYear(string year)
	{
		ConfigStatics.sceneScript.ShowMessagePopup ("Loading ...",false);
		WWW www = new WWW (ConfigStatics.ServerIP + "remgt=111&ilistyear=" + year);

		yield return www;
		Debug.Log (www.text);
		ConfigStatics.sceneScript.HideMessagePopup ();
		if (www.error == null) {
			ConfigStatics.PrintIt (www.text);

			XmlSerializer xmlSerializer = new XmlSerializer (typeof(AllGamesBase.Response));
			AllGamesBase.Response response = (AllGamesBase.Response)xmlSerializer.Deserialize (new System.IO.StringReader (www.text));

			if (response.error == string.Empty) {
				StartCoroutine (ShowIssues (response.issues));
			} else {
				ConfigStatics.sceneScript.ShowMessagePopup (response.error, true);
			}

		} else {
			ConfigStatics.sceneScript.ShowMessagePopup (www.error, true);
		}
	}


    void AddDefaultIssueYear(List<AllGamesBase.Item> issues)
    {
        int maxYear = System.DateTime.Now.Year;
        if (issues.Count > 0)
        {
            string[] dateTimeOfEdition = issues[0].DATEOFEDITIONS.Split(" ".ToCharArray());
            maxYear = int.Parse(dateTimeOfEdition[0].Split("-".ToCharArray())[0]);
        }
        for (int i = maxYear; i > 2012; i--)
        {
            yearsList.Add(i.ToString());
        }
    }

	public IEnumerator GetHomePageDetails()
	{
		ConfigStatics.sceneScript.ShowMessagePopup (string.Empty,false);
		WWW www = new WWW (ConfigStatics.ServerIP + "remgt=111");

		yield return www;

		if (www.error == null) {
			ConfigStatics.PrintIt (www.text);

			XmlSerializer xmlSerializer = new XmlSerializer (typeof(AllGamesBase.Response));
			AllGamesBase.Response response = (AllGamesBase.Response)xmlSerializer.Deserialize (new System.IO.StringReader (www.text));

			if (response.error == string.Empty) {
				for (int i = 0; i < response.ads.Count;i++) {
	
                    if (isTest && i >= 1)
                        continue;
					
					GameObject g = Instantiate (adTemplate);

					StartCoroutine (GetTextures2(response.ads [i].imageurl, g.transform.GetChild (0).gameObject, i,null));
					ads.Add (g);
					g.transform.SetParent (adsScrollContent.transform);
					g.transform.localScale=Vector3.one;
					g.SetActive (true);
				}


				WWW www_yearList = new WWW(ConfigStatics.ServerIP + "remgt=101");
				yield return www_yearList;
				

				if (www_yearList.error==null)
				{
					AllGamesBase.Response yearListResponse = (AllGamesBase.Response)xmlSerializer.Deserialize (new System.IO.StringReader (www_yearList.text));

					if (yearListResponse.error == string.Empty && yearListResponse.issues.Count > 0)
					{
						for(int i=0;i<yearListResponse.issues.Count;i++)
						{
							yearsList.Add(yearListResponse.issues[i].year);
						}
                        yearsList.Reverse();
					}
					else
					{
                        AddDefaultIssueYear(yearListResponse.issues);
					}
                    FullScreenScroll.currentIssueYear = yearsList[0];
				}
				else
				{
                    AddDefaultIssueYear(new List<AllGamesBase.Item>());
				}

                for(int i=0;i<yearsList.Count;i++)
				{
					if (!issuesAccordingToYear.ContainsKey (yearsList [i])) {
						issuesAccordingToYear.Add (yearsList [i], new List<AllGamesBase.Item> ());
					}
					
				}

				ConfigStatics.scriptHolder.fullScreenScroll.txtTargets[2].text=yearsList[0];

				ConfigStatics.sceneScript.ShowScreen ("home",false);
				adsScrollContent.GetComponent<RectTransform>().anchoredPosition3D=Vector3.zero;
				StartCoroutine (ScrollNotificationBar ());
				StartCoroutine ("ScrollAds");
				StartCoroutine (ShowIssues (response.issues));

			} else {
				ConfigStatics.sceneScript.ShowMessagePopup (response.error, true);
			}

			
		} else {
			ConfigStatics.sceneScript.ShowMessagePopup (www.error, true);
		}
		
	}

	IEnumerator GetTextures(string url, GameObject g, int ti,float width,float height,AllGamesBase.Item tobeSaved )
	{
		WWW www = new WWW(url);
		yield return www;

		XmlSerializer xmlSerializer = new XmlSerializer (typeof(AllGamesBase.Response));
		AllGamesBase.Response response = (AllGamesBase.Response)xmlSerializer.Deserialize (new System.IO.StringReader (www.text));
	
		if(www.error!=null)
		{
			yield break;
		}
		
		string[] str = response.data.byteArray.Split (" ".ToCharArray (), System.StringSplitOptions.RemoveEmptyEntries);
		byte[] tob = new byte[str.Length];
		for (int j = 0; j < str.Length; j++) {
			tob [j] = Byte.Parse (str [j]);
		}

		Texture2D t=new Texture2D(Mathf.RoundToInt (width), Mathf.RoundToInt (height));
		t.LoadImage (tob);
		if (tobeSaved != null) {
			tobeSaved.texture = t;
		}
		Sprite img = Sprite.Create (t, new Rect (0, 0, t.width, t.height), Vector2.zero, 100);
		if (ti == 0) {
			planeObj.renderer.material.mainTexture = t;	
			testImg.sprite = img;
		}

		g.GetComponent<Image> ().sprite = img;
	}

	public IEnumerator GetTextures2(string url, GameObject g, int ti, AllGamesBase.Item tobeSaved,List<Texture2D> tosave=null)
	{
		var www = new WWW (url);
		yield return www;
		if(www.error!=null)
		{
			yield break;
		}

		Texture2D t=new Texture2D(2, 2,TextureFormat.ARGB32,false);
		t.LoadImage (www.bytes);

		Sprite img = Sprite.Create (t, new Rect (0, 0, t.width, t.height), Vector2.zero, 100);
		if (ti == 0) {

		}

		if (tobeSaved != null) {
			tobeSaved.texture = t;
		}
		if (tosave != null) {
			tosave [ti] = t;
		}
        if (g != null)
        {
            g.GetComponent<Image>().sprite = img;
        }

        yield return new WaitForSeconds(0.2f);
	}

	IEnumerator ScrollAds()
	{
		#if UNITY_EDITOR
		while(true)
		#else
		while (SceneManager.currentScreen.screen_name=="home") 
		#endif
		{
			yield return new WaitForSeconds (4f);
			if (ads.Count > 0) {
				float max_xpos = -1f * (ads [0].GetComponent<RectTransform> ().rect.width) * (ads.Count - 1);
				if (scrollcontentRectPos.x > max_xpos) {
					scrollcontentRectPos.x -= ads [0].GetComponent<RectTransform> ().rect.width;
					scrollcontentRectPos.z = 0;
					while (Vector3.Distance(adsScrollContent.GetComponent<RectTransform>().anchoredPosition3D,scrollcontentRectPos) > 0.2f) {
						adsScrollContent.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.Lerp (adsScrollContent.GetComponent<RectTransform> ().anchoredPosition3D, scrollcontentRectPos, Time.deltaTime * 6f);
						yield return null;
					}
					adsScrollContent.GetComponent<RectTransform> ().anchoredPosition3D = scrollcontentRectPos;
				} else {
					scrollcontentRectPos = Vector3.zero;
					while (Vector3.Distance(adsScrollContent.GetComponent<RectTransform>().anchoredPosition3D,scrollcontentRectPos) > 0.2f) {
						adsScrollContent.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.Lerp (adsScrollContent.GetComponent<RectTransform> ().anchoredPosition3D, scrollcontentRectPos, Time.deltaTime * 6f);
						yield return null;
					}
					adsScrollContent.GetComponent<RectTransform> ().anchoredPosition3D = Vector3.zero;
				}
			}
		}

	}

	IEnumerator ScrollNotificationBar()
	{
		if (txtNotificationBar.text.Trim ().Length == 0) {
			WWW www = new WWW (ConfigStatics.ServerIP + "remgt=1022");

			yield return www;
			ConfigStatics.sceneScript.HideMessagePopup ();
			if (www.error == null) {
				ConfigStatics.PrintIt (www.text);

				XmlSerializer xmlSerializer = new XmlSerializer (typeof(AllGamesBase.ResponseNotification));
				AllGamesBase.ResponseNotification response = (AllGamesBase.ResponseNotification)xmlSerializer.Deserialize (new System.IO.StringReader (www.text));

				if (response.error == string.Empty) {

					string notification = string.Empty;
					for (int i = 0; i < response.data.items.Count; i++) {
						notification += " ##  " + response.data.items [i].notification;
					}
					if (notification == string.Empty)
						notification = "Welcome to Dravezo Solvilio E-Magazine App";
					txtNotificationBar.text = notification;
					txtNotificationBar.GetComponent<ContentSizeFitter> ().horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
				} else {
					txtNotificationBar.text = "Welcome to Dravezo Solvilio E-Magazine App";

				}
			}	
			else {
				txtNotificationBar.text = "Welcome to Dravezo Solvilio E-Magazine App";
			}

		}
		while (true) {
			while (notificationEndPos.transform.position.x > txtNotificationBar.transform.parent.position.x) {
				Vector3 currentNotificationPosition = txtNotificationBar.GetComponent<RectTransform>().anchoredPosition3D;
				Vector3 defaultNotificationPosition = txtNotificationBar.GetComponent<RectTransform>().anchoredPosition3D;
				currentNotificationPosition.x-=10;
				txtNotificationBar.GetComponent<RectTransform> ().anchoredPosition3D=Vector3.Lerp(defaultNotificationPosition,currentNotificationPosition,0.2f);
				yield return null;
			}
			txtNotificationBar.GetComponent<RectTransform> ().anchoredPosition3D = notificationStartPos;
			yield return null;

		}

	}
		

	public void ShowHomeScreen()
	{
		if (ads.Count == 0) {
			ConfigStatics.sceneScript.ShowScreen ("home", false);
			StartCoroutine (GetHomePageDetails ());
		} else {
			ConfigStatics.sceneScript.ShowScreen ("home", false);
		}

	}

	public void ShowVacancyPage()
	{
		Application.OpenURL ("http://www.weltebex.in/vacancies_list.php");
	}



	public MenuItems currentMenuItem;
	public void ShowMenu(string menuItem)
	{
		for (int i = 0; i < topMenu.Count; i++) {
			if (topMenu [i].title == menuItem) {
				currentMenuItem = topMenu [i];
			}
			topMenu [i].topMenuItem.transform.GetChild (0).GetComponent<Text> ().color = Color.black;
				topMenu [i].menuItemContentHolder.SetActive (false);
			for (int j = 0; j < topMenu [i].showItems.Count; j++) {
				topMenu [i].showItems [j].SetActive (false);
			}
		}

		currentMenuItem.topMenuItem.transform.GetChild (0).GetComponent<Text> ().color = new Color (2f / 255f, 135f / 255f, 161f / 255f);
		currentMenuItem.menuItemContentHolder.SetActive (true);
		for (int i = 0; i < currentMenuItem.showItems.Count; i++) {
			currentMenuItem.showItems [i].SetActive (true);
		}

		switch (currentMenuItem.title) {
		case "special_issues":
			ShowSpecialIssues ();
            txtLoadingStatus.gameObject.SetActive(false);
			break;
		case "issues":
			StopCoroutine ("ScrollAds");
			StartCoroutine ("ScrollAds");
                 txtLoadingStatus.gameObject.SetActive(true);
			break;
		}

	}

	public void Logout()
	{
		ManagePlayerPrefs.SetPlayerPrefsString ("login", "0");
		ConfigStatics.sceneScript.ShowScreen ("login", false);
	}

	public void ShowSettingsScreen()
	{
		ConfigStatics.sceneScript.ShowScreen ("settings", false);
	}


	public IEnumerator ShowSprite2()
	{
		
		var www = new WWW("http://www.weltebex.in/emazineapi.php?remgt=1021&filename=http://www.weltebex.in/uploads/banners/Banner%20Image%2006.jpg");
		yield return www;
		if (www.error == null) {
			ConfigStatics.PrintIt(www.text);
			
			XmlSerializer xmlSerializer=new XmlSerializer(typeof(AllGamesBase.Response));
			AllGamesBase.Response response = (AllGamesBase.Response)xmlSerializer.Deserialize(new System.IO.StringReader( www.text) );
			
			string[] str=response.data.byteArray.Split(" ".ToCharArray(),StringSplitOptions.RemoveEmptyEntries);
			byte[] tob=new byte[str.Length];
			for (int i = 0; i < str.Length; i++) {
				tob[i]=Byte.Parse(str[i]);
			} 
			
			Texture2D t=new Texture2D(600, 600);
			t.LoadImage(tob);
		}
		
	}
}
