using UnityEngine;

public class EnquiryLikeListDetails : MonoBehaviour {

	public int id;
	public bool isEnquiry;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ShowDetails(){
		// Needs scriptHolder, which ConfigStatics.Awake sets. This object's id and isEnquiry are
		// passed on.
		ConfigStatics.scriptHolder.enquiryLikeSceneScript.ShowEnquiryLikeDetails (id, isEnquiry);
	}

}
