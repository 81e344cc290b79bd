using UnityEngine;

public class DownloadMorePages : MonoBehaviour {

	public int nextPage;
	public string currentIssueId;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void DownloadPages(){
		// The coroutine is hosted by the scene instance, so destroying this button does not stop
		// it.
		IssueDetailsScene.instance.StartCoroutine (IssueDetailsScene.instance.CreateIssuePages (currentIssueId, nextPage));
	}
}
