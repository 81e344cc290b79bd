using UnityEngine;

/// <summary>
/// Holds the scene script references that others reach through ConfigStatics.scriptHolder.
/// </summary>
public class ScriptsHolder : MonoBehaviour {

	public RegistrationScene registrationScript;
	public HomeScene homeSceneScript;
	public SettingsScene settingsScript;
	public FullScreenScroll fullScreenScroll;
    public IssueDetailsScene issueDetailsSceneScript;
	public EnquiryLikeScene enquiryLikeSceneScript;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
