/*
 * Drives the app through whole jobs (sign-up, login, password forms, issue lists, pages,
 * enquiries, likes, settings) by clicking and typing as a user, starting from the launch that the
 * AppTest constructor performs. Each test asserts on the screen name, on fields of the scripts
 * reached through ConfigStatics, and on what the in-process server recorded. Click targets are
 * object names, so picker entries and list rows are chosen by names such as 1 or 2015. Calling
 * Launch again simulates a restart that keeps the PlayerPrefs file, which is how tests check what
 * survives one.
 */
using System.Collections.Generic;
using System.Linq;
using AllGamesBase;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each job of the app, run as a user runs it.
/// </summary>
public class JobTests : AppTest
{
	/// <summary>
	/// Reads one text from each shown issue row and skips rows that are inactive or lack
	/// IssueListDetails; child picks the Text under the row's second child, 0 being the date.
	/// </summary>
	static IEnumerable<string> Texts(GameObject content, int child)
	{
		return content.transform.Cast<Transform>().Where(row => row.gameObject.activeSelf && row.GetComponent<IssueListDetails>() != null)
			.Select(row => row.GetChild(1).GetChild(child).GetComponent<Text>().text);
	}

	[Fact]
	public void StartShowsTheSplashThenLoginChoiceOrHome()
	{
		// Half a second is 15 frames at 1/30 s, still on the splash; 0.7 s more adds 21 frames,
		// reaching the 36 frames of the default 1.2 s launch.
		Launch(seconds: 0.5f);
		Assert.Equal("splash", Screen);
		Host.Wait(0.7f);
		Assert.Equal("signup_login", Screen);
		// The next start, with the same PlayerPrefs file, skips the choice screen once a login has
		// happened.
		LogIn();
		Launch();
		Assert.Equal("home", Screen);
	}

	[Fact]
	public void RegisterRefusesAShortPasswordThenSendsTheForm()
	{
		Click("Register");
		Type("RegisterFullName", "Ravi Shah");
		Type("RegisterEmail", "ravi@example.in");
		// State and city are picked by the names of the picker's entries, here the ids 1 and 102
		// that the saved user must then carry.
		Click("RegisterState");
		Click("1");
		Click("RegisterCity");
		Click("102");
		// Five characters, under the eight the form needs, so no account may appear on the server.
		Type("RegisterPassword", "short");
		Click("RegisterSubmit");
		Assert.Equal("Password should be 8 characters long.", Scripts.registrationScript.txtError.text);
		Assert.Empty(server.users);
		Type("RegisterPassword", "goodpassword");
		Click("RegisterSubmit");
		Assert.Equal("home", Screen);
		UserData user = server.users.Single();
		Assert.Equal(("ravi@example.in", "goodpassword", "Ravi Shah", "1", "102"), (user.emailid, user.password, user.fullname, user.state_id, user.city_id));
		Assert.Equal(1, PlayerPrefs.GetInt("login"));
	}

	[Fact]
	public void LoginShowsTheServersRefusalAndRemembersTheEmail()
	{
		server.users.Add(new UserData { user_id = "1", emailid = "asha@example.in", password = "longpassword" });
		Click("Login");
		Type("LoginEmail", "asha@example.in");
		Type("LoginPassword", "wrongpassword");
		Click("LoginSubmit");
		Assert.Equal(("login", "Wrong password."), (Screen, Scripts.registrationScript.txtLoginError.text));
		Type("LoginPassword", "longpassword");
		Click("LoginSubmit");
		Assert.Equal("home", Screen);
		// No logged request URL may contain "password": that covers both values tried and any
		// query field of that name.
		Assert.DoesNotContain(server.requests, url => url.Contains("password"));
		Click("Logout");
		Launch();
		Click("Login");
		Assert.Equal("asha@example.in", Scripts.registrationScript.txtLoginEmail.text);
	}

	/// <summary>
	/// The three checks of a password form (Forgot or Change), each with its message, then the change.
	/// </summary>
	void ChecksThenChangesPassword(string form, Text error, string noEmail, UserData user)
	{
		// The checks come in a fixed order: empty email, then a 7-character password, then 8
		// characters with no matching confirmation; only the fourth submit succeeds. user is the
		// server's own record, so its password shows the change reached the server.
		Click(form + "Submit");
		Assert.Equal(noEmail, error.text);
		Type(form + "Email", user.emailid);
		Type(form + "Password", "1234567");
		Click(form + "Submit");
		Assert.Equal("Password should be 8 characters long.", error.text);
		Type(form + "Password", "12345678");
		Click(form + "Submit");
		Assert.Equal("Confirm password and password should be same.", error.text);
		Type(form + "Confirm", "12345678");
		Click(form + "Submit");
		Assert.Equal(("Password changed successfully", "12345678"), (error.text, user.password));
		Assert.DoesNotContain(server.requests, url => url.Contains("12345678"));
	}

	[Fact]
	public void ForgotPasswordChecksTheFormThenChangesThePassword()
	{
		UserData user = new UserData { user_id = "1", emailid = "asha@example.in", password = "longpassword" };
		server.users.Add(user);
		Click("Login");
		Click("ForgotPassword");
		ChecksThenChangesPassword("Forgot", Scripts.registrationScript.txtForgotError, "Please enter email id for forgot password.", user);
	}

	[Fact]
	public void ChangePasswordChecksTheFormThenChangesThePassword()
	{
		UserData user = LogIn();
		Click("ChangePassword");
		ChecksThenChangesPassword("Change", Scripts.registrationScript.txtChangeError, "Please enter email id for change password.", user);
	}

	[Fact]
	public void HomeShowsAdsTheLatestIssuesAndTheNotifications()
	{
		LogIn();
		HomeScene home = Scripts.homeSceneScript;
		Assert.Equal(3, home.ads.Count(ad => ad.transform.GetChild(0).GetComponent<Image>().sprite != null));
		Assert.Equal(new[] { "December 01, 2016", "October 30, 2016", "August 15, 2016", "June 05, 2016", "April 15, 2016", "January 14, 2016" },
			Texts(home.issuesScrollContent, 0));
		Assert.All(home.issues, row => Assert.Equal(160, row.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite.texture.height));
		// Assert.Same requires the row's shown sprite to use the very texture stored on the issue,
		// not an equal copy.
		Assert.All(home.issues, row => Assert.Same(row.GetComponent<IssueListDetails>().issue.texture, row.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite.texture));
		Assert.Equal("2016", Scripts.fullScreenScroll.txtTargets[2].text);
		Assert.Equal(" ##  New edition of December 2016 is out now. ##  Send your enquiries and likes to the parties on each page.", home.txtNotificationBar.text);
		// Choosing the issues tab again scrolls the ads by one at a time still.
		Click("IssuesTab");
		// Wait(5.5f) adds 165 frames, after which the ads strip is expected at x = -320.
		Host.Wait(5.5f);
		Assert.Equal(-320, home.adsScrollContent.GetComponent<RectTransform>().anchoredPosition3D.x);
	}

	[Fact]
	public void AnotherYearsIssuesAreFetchedOnceAndKept()
	{
		LogIn();
		Click("YearButton");
		Click("2015");
		Assert.Equal(5, Texts(Scripts.homeSceneScript.issuesScrollContent, 0).Count());
		Assert.Contains("March 07, 2015", Texts(Scripts.homeSceneScript.issuesScrollContent, 0));
		// With the server stopped, the choices below can only show lists fetched earlier: 2016's
		// six rows, newest first.
		server.Stop();
		Click("2015");
		Click("2016");
		Assert.Equal("December 01, 2016", Texts(Scripts.homeSceneScript.issuesScrollContent, 0).First());
		Assert.Equal(6, Texts(Scripts.homeSceneScript.issuesScrollContent, 0).Count());
	}

	[Fact]
	public void SpecialIssuesAreTheIssuesOnTheSpecialDates()
	{
		LogIn();
		Click("SpecialIssuesTab");
		// Three of the six 2016 issues fall on the special dates; 2014 has none, so the list
		// empties and the message box reports it.
		Assert.Equal(new[] { "October 30, 2016", "August 15, 2016", "April 15, 2016" }, Texts(Scripts.homeSceneScript.specialIssuesScrollContent, 0));
		Click("YearButton");
		Click("2014");
		Assert.Empty(Texts(Scripts.homeSceneScript.specialIssuesScrollContent, 0));
		Assert.Equal("No Special issues for current year!", Message);
	}

	[Fact]
	public void AnIssueOpensItsPagesBatchByBatchAndAPageFullSize()
	{
		LogIn();
		Click("IssueRow(Clone)");
		Transform pages = Scripts.issueDetailsSceneScript.pagesScrollContent.transform;
		Assert.Equal(("issue", 5), (Screen, pages.Cast<Transform>().Count()));
		// Two DownloadMore clicks take the child count from 5 to exactly nine, named 0 to 8, so
		// nothing but pages is left under the content.
		Click("DownloadMore(Clone)");
		Click("DownloadMore(Clone)");
		Assert.Equal(Enumerable.Range(0, 9).Select(i => i.ToString()), pages.Cast<Transform>().Select(page => page.name));
		// Clicking the object named 6 must open page number 6 of the issue with id 36 and load its
		// image.
		Click("6");
		Assert.Equal(("page", "36", 6), (Screen, IssueListDetails.currentIssueDetails.id, IssueListDetails.currentIssueDetails.page));
		Assert.NotNull(Scripts.issueDetailsSceneScript.imgPage.sprite);
	}

	[Fact]
	public void AnEnquiryOnTheOpenPageIsCheckedAndPosted()
	{
		LogIn();
		// The page opened is named 5, yet the enquiry records page 6: page names count from 0 and
		// page numbers from 1. The like test shows the same, with 4 giving 5.
		OpenPage("5");
		Click("Enquiry");
		Click("EnquiryParty");
		Click("7");
		Click("EnquirySubject");
		Click("1");
		Click("EnquirySubmit");
		// The empty message is refused first; Single below shows that only the second submit
		// reached the server.
		Assert.Equal("Message cannot be empty", Scripts.enquiryLikeSceneScript.txtEnquiryError.text);
		Type("EnquiryMessage", "Please send your rates & terms.");
		Click("EnquirySubmit");
		Assert.Equal("Enquiry posted successfully.", Message);
		// Enquiries are stored under the user id, which is 1 for the user that LogIn adds.
		Enquiry sent = server.enquiries["1"].Single();
		Assert.Equal(("Meera Spices", "2016-12-01", "6", "Price list", "Please send your rates & terms."), (sent.partyname, sent.edition, sent.pageno, sent.subjecttext, sent.message));
	}

	[Fact]
	public void ALikeOnTheOpenPageIsPosted()
	{
		LogIn();
		OpenPage("4");
		Click("Like");
		Click("LikeParty");
		Click("8");
		Click("LikeSubject");
		Click("12");
		Type("LikeMessage", "Bright advert");
		Click("LikeSubmit");
		Assert.Equal("Like posted successfully.", Message);
		Enquiry sent = server.likes["1"].Single();
		Assert.Equal(("Tejas Electricals", "5", "Nice advertisement", "Bright advert"), (sent.partyname, sent.pageno, sent.subjecttext, sent.message));
	}

	static Enquiry Sent(string party, string message)
	{
		// Only party and message differ between records, so the date and page shown in the details
		// come from here.
		return new Enquiry { partyname = party, city = "Pune", edition = "2016-10-30", pageno = "2", requestdate = "2016-11-02 09:30:00", subjecttext = "Price list", message = message };
	}

	void ShowsListAndDetails(string button, string screen)
	{
		Click(button);
		Assert.Equal(screen, Screen);
		// The row named 1 is the second record, the one whose details are then checked.
		Click("1");
		Transform details = Scripts.enquiryLikeSceneScript.enquiryLikeDetailsPopup.transform.FindChild("Panel/Panel");
		Assert.Equal(("Kavya Textiles", "Which colours?", "2016-11-02 09:30:00", "2"), (details.FindChild("party name/Panel/partyName").GetComponent<Text>().text,
			details.FindChild("message/Panel/message").GetComponent<Text>().text, details.FindChild("enquiry date/Panel/requestDate").GetComponent<Text>().text,
			details.FindChild("page number/Panel/pageNumber").GetComponent<Text>().text));
	}

	[Fact]
	public void MyEnquiriesListsTheUsersOwnAndOpensOne()
	{
		server.enquiries["1"] = new List<Enquiry> { Sent("Sagar Pumps and Motors", "Rates?"), Sent("Kavya Textiles", "Which colours?") };
		LogIn();
		ShowsListAndDetails("MyEnquiries", "enquiry_list");
		Assert.Equal("2016-11-02", Scripts.enquiryLikeSceneScript.enquiryScrollContent.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text);
	}

	[Fact]
	public void MyLikesListsTheUsersOwnAndOpensOne()
	{
		server.likes["1"] = new List<Enquiry> { Sent("Meera Spices", "Nice"), Sent("Kavya Textiles", "Which colours?") };
		// Another user's like is stored too; the like list content is then expected to hold three
		// children.
		server.likes["2"] = new List<Enquiry> { Sent("Someone Else", "Not mine") };
		LogIn();
		ShowsListAndDetails("MyLikes", "like_list");
		Assert.Equal(3, Scripts.enquiryLikeSceneScript.likeScrollContent.transform.Cast<Transform>().Count());
	}

	[Fact]
	public void ChangeProfileShowsTheProfileAndSavesIt()
	{
		UserData user = LogIn();
		Click("ChangeProfile");
		RegistrationScene form = Scripts.registrationScript;
		// The profile shows state and city by name, derived from the saved ids 2 and 202.
		Assert.Equal(("change_profile", "Asha Mehta", "Maharashtra", "Pune"), (Screen, form.txtChangeProfileFullName.text, form.txtChangeProfileState.text, form.txtChangeProfileCity.text));
		Type("ProfileFirm", "Mehta Traders");
		Click("ProfileSubmit");
		Assert.Equal("Profile updated successfully", form.txtChangeProfileError.text);
		Assert.Equal(("Mehta Traders", "Asha Mehta", "2", "202"), (user.firmname, user.fullname, user.state_id, user.city_id));
	}

	[Fact]
	public void SettingsTurnSoundOffAcrossStartsAndOpenHelp()
	{
		LogIn();
		SettingsScene settings = Scripts.settingsScript;
		Click("SettingsButton");
		Assert.True(settings.settingsPopup.activeSelf);
		// While the popup is open, the settings button cannot be clicked.
		Assert.False(settings.homeSettingsButton.GetComponent<Button>().interactable);
		Click("SoundOn");
		Click("MusicOn");
		Click("Help");
		Assert.Contains("Application.OpenURL: " + ConfigStatics.ServerIP + "faq", printed.ToString());
		Click("Close");
		Assert.False(settings.settingsPopup.activeSelf);
		Launch();
		// After a new start both switches stay off, and the sound setting is saved as the text
		// False.
		Assert.Equal((false, false, "False"), (SettingsScene.isSoundOn, SettingsScene.isMusicOn, PlayerPrefs.GetString("sound")));
		Assert.Equal((true, false), (Scripts.settingsScript.soundOff.activeSelf, Scripts.settingsScript.soundOn.activeSelf));
		Click("Settings");
		Assert.Equal("settings", Screen);
		Click("SoundOff");
		Assert.True(SettingsScene.isSoundOn);
	}

	[Fact]
	public void LogoutEndsTheLoginForTheNextStart()
	{
		LogIn();
		Click("Logout");
		// Logout shows the login screen and sets the login pref to 0, so the next start asks again
		// to sign up or log in.
		Assert.Equal(("login", 0), (Screen, PlayerPrefs.GetInt("login")));
		Launch();
		Assert.Equal("signup_login", Screen);
	}

	[Fact]
	public void BackKeyClosesAnOpenPickerFirstThenGoesBack()
	{
		Click("Register");
		Click("RegisterState");
		Assert.True(Scripts.fullScreenScroll.fullscreenScroll.activeSelf);
		// The first Escape only closes the open picker and stays on registration; the second goes
		// back a screen.
		Host.PressEscape();
		Assert.Equal((false, "registration"), (Scripts.fullScreenScroll.fullscreenScroll.activeSelf, Screen));
		Host.PressEscape();
		Assert.Equal("signup_login", Screen);
	}

	[Fact]
	public void LinksOpenAndTheMessageBoxCloses()
	{
		LogIn();
		Click("RateUs");
		Click("Vacancies");
		Assert.Contains("Application.OpenURL: market://details?id=com.example.tournamentgames", printed.ToString());
		Assert.Contains("Application.OpenURL: http://www.weltebex.in/vacancies_list.php", printed.ToString());
		Click("SpecialIssuesTab");
		Click("YearButton");
		Click("2014");
		Assert.NotNull(Message);
		Click("OK");
		Assert.Null(Message);
	}

	[Fact]
	public void LibraryCallsOfConfigStatics()
	{
		// Takes the first five characters and appends three dots.
		Assert.Equal("Hello...", ConfigStatics.GetSubstring("Hello World", 0, 5));
		Assert.Equal("March 07, 2015", ConfigStatics.FormatDate("2015-03-07"));
		ConfigStatics.SetPlayerPref("a", "1");
		ConfigStatics.SetPlayerPref("b", "2");
		ConfigStatics.RemoveAllPlayerPrefs();
		Assert.False(PlayerPrefs.HasKey("a") || PlayerPrefs.HasKey("b"));
		// PrintIt logs only while isDebugOn is set; logged, the redirected error stream, must end
		// up holding only loud.
		ConfigStatics.PrintIt("quiet");
		ConfigStatics.isDebugOn = true;
		ConfigStatics.PrintIt("loud");
		Assert.Equal("loud", logged.ToString().Trim());
	}
}
