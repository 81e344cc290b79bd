using UnityEngine;

public class ScrollListText : MonoBehaviour {

	public string myText;
	public string id;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sends this item's text and id to the full screen scroll list.
	/// </summary>
	public void SetTextBoxesOnClick()
	{
		ConfigStatics.scriptHolder.fullScreenScroll.SetValue(myText, id, false);
	}
}
