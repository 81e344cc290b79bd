/*
 * Defines inspector-filled records for screens, audio sources, clips, text boxes and scripts, a
 * MonoBehaviour whose static fields hold shared settings and scene references, and XML-mapped
 * classes for user, issue, page, item, enquiry and notification data. ConfigStatics.Awake must run
 * before any code reads sceneScript, scriptHolder or configStaticsScript, because those statics
 * stay null until it assigns them. Player prefs written through SetPlayerPref are recorded in a
 * static list so that RemoveAllPlayerPrefs can delete them later.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

namespace AllGamesBase {
[System.Serializable]
public class Screens{
	public string screen_name;
	public bool isAdAllowed;
	public GameObject screen_holder;
	public GameObject scroll_content;
	public bool scroll_horizontal;
	public string back_screen_name;
	public List<GameObject> popups;
	public GameObject _3d_ScreenHolder;
	public GameObject background;
	public bool usesScrollFromArrow;
    public UnityEngine.UI.Image gameLogo;
    public ParticleSystem bgParticle;
	public bool showAsPopup=false;

}

[System.Serializable]
public class AudioSources{
	public AudioSource audio_source;
	public string title;
	public bool isSound;
}

[System.Serializable]
public class AudioClips{
	public string title;
	public AudioClip file;
	public float pitch=1;
}

[System.Serializable]
public class TextBoxes{
	public string title;
	public UnityEngine.UI.Text text_mesh;
}

[System.Serializable]
public class Scripts{
	public string title;
	public object script;
}

}

public class ConfigStatics : MonoBehaviour {

	public enum Platform{
		NORMAL,FB,WECHAT
	}

	public static SceneManager sceneScript;
	public static ScriptsHolder scriptHolder;
	public static int GAME_ID=1;
	public static string user_id=string.Empty;
	public static Platform platform = Platform.NORMAL;

	public static bool isSingle = true;

	public static string ServerIP = "http://www.magazine-server.example/emazineapi.php?";

	public static string deviceID=string.Empty;
	public static string[] tournamentWordArray;
	public static bool isDebugOn = false;
	public static bool isTestMode = true;
	public static bool testPurchase = false;
	/// <summary>
	/// Lives only in memory and starts empty on each run, so RemoveAllPlayerPrefs deletes only keys
	/// set through SetPlayerPref since launch. Setting the same key twice adds it twice, and the
	/// list is never cleared.
	/// </summary>
	static List<string> playerPrefKeys = new List<string>();

	//tournament

	public static bool isPracticeMode = true;
	public static string AppId="com.example.tournamentgames";
	public static ConfigStatics configStaticsScript;
	public static bool isAutoJoin = true;

	//dynamic text cutoff
	public static string GetSubstring(string str, int startpos, int endpos)
	{
		// endpos is a character count, not an end index. For "Hello World" (length 11) with
		// startpos 0: endpos 5 gives endindex 5 and returns "Hello..."; endpos 20 gives 0+20>11,
		// so endindex is 11 and "Hello World" comes back without an ellipsis.
		int endindex = (startpos + endpos)>str.Length?str.Length-startpos:endpos;
		string newstr = str.Substring(startpos, endindex);
		// The ellipsis is appended whenever endindex equals endpos, so a remainder exactly endpos
		// long still gets it: "Hello" with 0 and 5 gives 5>5 false, so the result is "Hello...".
		if (endindex == endpos) {
			newstr += "...";
		}
		return newstr;

	}

	public static string FormatDate(string str){
		string[] strarr = str.Split ("-".ToCharArray ());
		string[] monthsArr = new string[12] {"January","February","March","April","May","June","July","August","September","October","November","December"};
		// Expects year-month-day separated by dashes. A month part of "3" indexes monthsArr[2],
		// giving "March day, year". A non-numeric month makes int.Parse throw, and fewer than
		// three parts makes the array access throw.
		return monthsArr[int.Parse (strarr [1]) - 1 ] + " "+strarr[2]+", "+strarr [0];
	}

	public static void PrintIt(object str){
		if (isDebugOn) {
			// print is MonoBehaviour's static logger, so this works from static code; nothing is
			// written unless isDebugOn is true.
			print (str);
		}
	}

	public static void RemoveAllPlayerPrefs(){
		for (int i=0; i<playerPrefKeys.Count; i++) {
			PlayerPrefs.DeleteKey (playerPrefKeys[i]);
		}
	}

	public static void SetPlayerPref(string key,string value){
		PlayerPrefs.SetString (key, value);
		playerPrefKeys.Add (key);
	}

	public static bool isNormalPlatform(){
		return platform == Platform.NORMAL;
	}

	/// <summary>
	/// GetComponent returns null if the same GameObject has no component of that type, leaving that
	/// static unset for every caller.
	/// </summary>
	void Awake(){
		sceneScript = GetComponent<SceneManager> ();
		scriptHolder = GetComponent<ScriptsHolder> ();
		configStaticsScript = this;
	}

}

namespace AllGamesBase {

[System.Serializable]
public class UserData{
	[XmlElement("customerid")]
	public string user_id;
	[XmlElement("fullname")]
	public string fullname;
	[XmlElement("password")]
	public string password;
	[XmlElement("emailid")]
	public string emailid;
	[XmlElement("firmname")]
	public string firmname;
	[XmlElement("contactno")]
	public string contactno;
	[XmlElement("address")]
	public string address;
	[XmlElement("dob")]
	public string date_of_birth;
	[XmlElement("city")]
	public string city_id;
	[XmlElement("state")]
	public string state_id;
	[XmlElement("pincode")]
	public string pincode;

}

// Issue Data

[System.Serializable]
public class IssueDetails{
	[XmlElement("pagecount")]
	public int pagecount;
	[XmlElement("pageimagethumburl")]
	public string pageimagethumburl;
	[XmlElement("pageimageurl")]
	public string pageimageurl;
}

// Page details

[System.Serializable]
public class PageDetails{
	[XmlElement("NAME")]
	public string party_name;
	[XmlElement("PARTYID")]
	public string party_id;
	[XmlElement("EMAIL")]
	public string email;
	[XmlElement("MOBILE")]
	public string mobile;
	[XmlElement("CITY")]
	public string city;
}

[System.Serializable]
public class Data{
	/// <summary>
	/// Expects a wrapper element named item that contains repeated item elements.
	/// </summary>
	[XmlArray("item"), XmlArrayItem("item")]
    public System.Collections.Generic.List<Item> items;
	[XmlElement("bytearraywithmergedata")]
	public string byteArray;
}

[System.Serializable]
public class Item{
	[XmlElement("stateid")]
	public string stateid;
	[XmlElement("statename")]
	public string statename;
	[XmlElement("cityid")]
	public string cityid;
	[XmlElement("cityname")]
	public string cityname;
	[XmlElement("imageurl")]
	public string imageurl;
	[XmlElement("link")]
	public string link;
	[XmlElement("MAGZINEEDITIONSID")]
	public string MAGZINEEDITIONSID;
	[XmlElement("DATEOFEDITIONS")]
	public string DATEOFEDITIONS;
	[XmlElement("thumburl")]
	public string thumburl;
	/// <summary>
	/// Left out of XML mapping; the texture is assigned at runtime.
	/// </summary>
	[XmlIgnore]
	public Texture2D texture;
	[XmlElement("subjectid")]
	public string subjectid;
	[XmlElement("subject")]
	public string subject;
	[XmlElement("notification")]
	public string notification;
	[XmlElement("year")]
	public string year;
}

[System.Serializable]
public class Enquiry{
	
	[XmlElement("partyname")]
	public string partyname;
	[XmlElement("city")]
	public string city;
	[XmlElement("edition")]
	public string edition;
	[XmlElement("pageno")]
	public string pageno;
	[XmlElement("requestdate")]
	public string requestdate;
	[XmlElement("subjecttext")]
	public string subjecttext;
	[XmlElement("message")]
	public string message;
}
	
// Notifications

[System.Serializable]
public class DataNotification{
	/// <summary>
	/// Unlike Data, the list is mapped with XmlElement, so item elements appear directly under the
	/// root with no wrapper element.
	/// </summary>
	[XmlElement("item")]
	public System.Collections.Generic.List<Item> items;
}

}
