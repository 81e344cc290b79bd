using UnityEngine;

/// <summary>
/// On an issue row, and on each page row of the open issue. currentIssueDetails is the issue that
/// is open; its page is the zero-based page that enquiries and likes are about.
/// </summary>
public class IssueListDetails : MonoBehaviour {

	public static IssueListDetails currentIssueDetails;

	public string id;
	public string year;
	public AllGamesBase.Item issue;
	public int page;

	/// <summary>
	/// Tap on an issue row: opens the issue at its first page.
	/// </summary>
	public void ShowIssue()
	{
		currentIssueDetails = this;
		page = 0;
		IssueDetailsScene.instance.StartCoroutine (IssueDetailsScene.instance.CreateIssuePages (id, 1));
	}

	/// <summary>
	/// Tap on a page row: opens that page full size.
	/// </summary>
	public void ShowPage()
	{
		IssueDetailsScene.instance.ShowPage (page);
	}
}
