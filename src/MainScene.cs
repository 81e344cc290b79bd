/*
 * Builds in code the whole UI that a saved scene would hold. One Main object carries every script;
 * each screen is an inactive child of Canvas, registered with SceneManager under its name and a
 * back_screen_name; and the scripts' fields and Button listeners are set here. Templates sit under
 * the inactive Templates root, so only copies that a script places under a visible parent show.
 * The helpers chain: Row and the others start from Obj, Btn builds on Row, and Picker and ListRow
 * build on Btn.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using AllGamesBase;

/// <summary>
/// The start: makes what the scene would hold (the main object with the scripts, the screens, the
/// overlays and the templates), sets the fields that the scripts read and wires each Button to the
/// method that it calls. The engine loads it with Host.Load(MainScene.Build).
/// </summary>
public static class MainScene {

	/// <summary>
	/// Set in Build before any Row call. Row's sound listener and the settings-button lambdas read
	/// it when clicked, not when wired.
	/// </summary>
	static SceneManager sceneManager;

	/// <summary>
	/// Steps depend on order: a field must be set before a later line hands it on. For example,
	/// txtTargets near the end lists picker labels made above, and GetScreen("settings") works only
	/// after screen("settings", ...) has added that entry.
	/// </summary>
	public static void Build()
	{
		GameObject main = Obj("Main", null);
		main.AddComponent<ConfigStatics>();
		sceneManager = main.AddComponent<SceneManager>();
		ScriptsHolder holder = main.AddComponent<ScriptsHolder>();
		// Each chained assignment both stores the component in ScriptsHolder and keeps a local
		// used for the wiring below.
		RegistrationScene registration = holder.registrationScript = main.AddComponent<RegistrationScene>();
		HomeScene home = holder.homeSceneScript = main.AddComponent<HomeScene>();
		SettingsScene settings = holder.settingsScript = main.AddComponent<SettingsScene>();
		FullScreenScroll scroll = holder.fullScreenScroll = main.AddComponent<FullScreenScroll>();
		IssueDetailsScene issueDetails = holder.issueDetailsSceneScript = main.AddComponent<IssueDetailsScene>();
		EnquiryLikeScene enquiryLike = holder.enquiryLikeSceneScript = main.AddComponent<EnquiryLikeScene>();

		sceneManager.mainCamera = Obj("Main Camera", null).AddComponent<Camera>();
		GameObject audio = Obj("Audio", null);
		sceneManager.gameSound = audio.AddComponent<AudioSource>();
		sceneManager.loopSound = audio.AddComponent<AudioSource>();
		sceneManager.backgroundMusic = audio.AddComponent<AudioSource>();
		// The clip is registered under the title "button", the name that Row's listener passes to
		// PlaySoundFromInspector.
		sceneManager.buttonSound = new AudioClip();
		sceneManager.soundClips.Add(new AudioClips { title = "button", file = sceneManager.buttonSound });

		GameObject canvas = Obj("Canvas", null);
		// One Background image, shared by every Screens entry that screen() registers.
		GameObject background = sceneManager.backgroundOfCanvasScreens = Img("Background", canvas).gameObject;
		sceneManager.allScreens = new List<Screens>();
		// Makes the named screen inactive under Canvas and records it with its back_screen_name,
		// e.g. screen("login", "signup_login") pairs login with signup_login.
		Func<string, string, GameObject> screen = (name, back) => {
			GameObject g = Obj(name, canvas, false);
			sceneManager.allScreens.Add(new Screens { screen_name = name, back_screen_name = back, screen_holder = g, background = background });
			return g;
		};
		GameObject templates = Obj("Templates", null, false);

		GameObject s = screen("splash", "no");
		Label("Title", s, "E-Magazine");

		s = screen("signup_login", "");
		// Btn gets a null label here, so the Label is made on this line and its Text kept in
		// txtRegisterButton; the same holds for Login.
		registration.txtRegisterButton = Label("Label", Btn("Register", s, null, registration.ShowRegistrationScreen).gameObject, "Register");
		registration.txtLoginButton = Label("Label", Btn("Login", s, null, registration.ShowLoginScreen).gameObject, "Login");
		registration.imgCurrentSelection = Img("Selection", s).gameObject;

		s = screen("login", "signup_login");
		registration.txtHeadingText = Label("Heading", s, "Log in to read the magazine");
		registration.txtLoginEmail = Field("LoginEmail", s);
		registration.txtLoginPassword = Field("LoginPassword", s);
		registration.txtLoginError = Label("Error", s);
		Btn("LoginSubmit", s, "Log in", registration.Login);
		Btn("ForgotPassword", s, "Forgot password?", registration.ShowForgotPasswordScreen);

		s = screen("registration", "signup_login");
		registration.txtRegisterFullName = Field("RegisterFullName", s);
		registration.txtRegisterMailId = Field("RegisterEmail", s);
		registration.txtRegisterPassword = Field("RegisterPassword", s);
		registration.txtRegisterContactNumber = Field("RegisterContact", s);
		registration.txtRegisterDOB = Field("RegisterDOB", s);
		registration.txtRegisterFirmname = Field("RegisterFirm", s);
		registration.txtRegisterAddress = Field("RegisterAddress", s);
		// Each Picker opens the named list through scroll.CreateList and returns its label Text,
		// which is also put in txtTargets further down.
		registration.txtRegisterState = Picker("RegisterState", s, scroll, "state");
		registration.txtRegisterCity = Picker("RegisterCity", s, scroll, "city");
		registration.txtRegisterPincode = Field("RegisterPincode", s);
		registration.txtError = Label("Error", s);
		Btn("RegisterSubmit", s, "Register", registration.Register);

		s = screen("forgot_password", "login");
		registration.txtForgotEmail = Field("ForgotEmail", s);
		registration.txtForgotPassword = Field("ForgotPassword", s);
		registration.txtForgotConfirmPassword = Field("ForgotConfirm", s);
		registration.txtForgotError = Label("Error", s);
		Btn("ForgotSubmit", s, "Change password", registration.ForgotPassword);

		s = screen("change_password", "home");
		registration.txtChangeEmail = Field("ChangeEmail", s);
		registration.txtChangePassword = Field("ChangePassword", s);
		registration.txtChangeConfirmPassword = Field("ChangeConfirm", s);
		registration.txtChangeError = Label("Error", s);
		Btn("ChangeSubmit", s, "Change password", registration.ChangePassword);

		s = screen("home", "");
		GameObject bar = Img("NotificationBar", s).gameObject;
		home.txtNotificationBar = Label("Notification", bar);
		home.txtNotificationBar.gameObject.AddComponent<ContentSizeFitter>();
		// NotificationEnd is a child of the notification text, so it keeps its 400-unit local
		// offset as that text moves.
		home.notificationEndPos = Obj("NotificationEnd", home.txtNotificationBar.gameObject);
		home.notificationEndPos.transform.localPosition = new Vector3(400, 0, 0);
		home.adsScrollContent = Obj("Ads", s);
		// Same 320 by 120 rect as the ad template below.
		home.adsScrollContent.GetComponent<RectTransform>().rect = new Rect(0, 0, 320, 120);
		// No onClick goes through Btn: the lambda needs the Button that Btn returns, so the click
		// animation listener is added on the next line.
		Button settingsButton = Btn("SettingsButton", s, "Settings", null);
		settingsButton.onClick.AddListener(() => sceneManager.PlayButtonClickAnimation(settingsButton));
		settings.homeSettingsButton = settingsButton.gameObject;
		GameObject menu = Obj("Menu", s);
		// The names passed are those of screens registered further down: enquiry_list, like_list
		// and change_profile.
		Btn("MyEnquiries", menu, "My Enquiries", () => enquiryLike.EnquiryLikeChangeProfile("enquiry_list"));
		Btn("MyLikes", menu, "My Likes", () => enquiryLike.EnquiryLikeChangeProfile("like_list"));
		Btn("ChangeProfile", menu, "Change Profile", () => enquiryLike.EnquiryLikeChangeProfile("change_profile"));
		Btn("ChangePassword", menu, "Change Password", registration.ShowChangePasswordScreen);
		Btn("Settings", menu, "Settings", home.ShowSettingsScreen);
		Btn("Vacancies", menu, "Vacancies", home.ShowVacancyPage);
		Btn("RateUs", menu, "Rate Us", sceneManager.RateUs);
		Btn("Logout", menu, "Logout", home.Logout);
		GameObject tabs = Obj("Tabs", s);
		GameObject issuesHolder = Obj("Issues", s);
		GameObject specialHolder = Obj("SpecialIssues", s, false);
		// Titles are the strings each tab passes to ShowMenu. The issues holder starts active and
		// the special issues holder inactive.
		home.topMenu = new List<HomeScene.MenuItems> {
			new HomeScene.MenuItems { title = "issues", topMenuItem = Btn("IssuesTab", tabs, "Issues", () => home.ShowMenu("issues")).gameObject, menuItemContentHolder = issuesHolder, showItems = new List<GameObject>() },
			new HomeScene.MenuItems { title = "special_issues", topMenuItem = Btn("SpecialIssuesTab", tabs, "Special Issues", () => home.ShowMenu("special_issues")).gameObject, menuItemContentHolder = specialHolder, showItems = new List<GameObject>() }
		};
		// Btn's label is its first child, so yearButton.transform.GetChild(0) is the Text that
		// txtTargets gets for the chosen year. The arrow opens the same list.
		Button yearButton = Btn("YearButton", s, "", () => scroll.CreateList("issue_years"));
		home.butYearList = new List<Button> { yearButton, Btn("YearArrow", s, "v", () => scroll.CreateList("issue_years")) };
		home.txtLoadingStatus = Label("LoadingStatus", s);
		home.issuesScrollContent = Obj("IssueList", issuesHolder);
		home.specialIssuesScrollContent = Obj("Content", Obj("Viewport", Obj("Scroll", specialHolder)));

		GameObject settingsPopup = settings.settingsPopup = screen("settings", "home");
		// Only the settings entry is flagged as a popup.
		sceneManager.GetScreen("settings").showAsPopup = true;
		GameObject settingsContent = settings.scrollContentSettingPopup = Obj("Content", Obj("Panel", settingsPopup));
		// Each on/off pair calls one toggle. The off buttons start inactive, so on is what shows
		// first.
		settings.soundOn = Btn("SoundOn", settingsContent, "Sound: on", settings.SetSoundOnOff).gameObject;
		settings.soundOff = Btn("SoundOff", settingsContent, "Sound: off", settings.SetSoundOnOff).gameObject;
		settings.musicOn = Btn("MusicOn", settingsContent, "Music: on", settings.SetMusicOnOff).gameObject;
		settings.musicOff = Btn("MusicOff", settingsContent, "Music: off", settings.SetMusicOnOff).gameObject;
		settings.soundOff.SetActive(false);
		settings.musicOff.SetActive(false);
		Btn("Help", settingsContent, "Help", settings.HelpClick);
		// Same Logout as the menu's Logout button.
		settings.butLogout = Btn("SettingsLogout", settingsContent, "Logout", home.Logout);
		Btn("Close", settingsContent, "Close", settings.HideSettingsScreen);
		settings.verticalSeperatorBar = Img("Separator", settingsPopup).gameObject;
		settings.innerPanels = new List<GameObject>();

		s = screen("loading", "no");
		sceneManager.loadingPanel = Img("Panel", s).gameObject;
		sceneManager.txtLoadingScreenMsg = Label("Message", s, "Loading...");

		s = screen("issue", "home");
		// Same pattern as the home screen's settings button.
		Button playSettingsButton = Btn("SettingsButton", s, "Settings", null);
		playSettingsButton.onClick.AddListener(() => sceneManager.PlayButtonClickAnimation(playSettingsButton));
		settings.playScreenSettingsButton = playSettingsButton.gameObject;
		issueDetails.pagesScrollContent = Obj("Pages", s);

		s = screen("page", "issue");
		issueDetails.imgPage = Img("PageImage", s);
		Btn("Enquiry", s, "Send Enquiry", enquiryLike.ShowEnquiryScreen);
		Btn("Like", s, "Like", enquiryLike.ShowLikeScreen);

		s = screen("enquiry", "page");
		// List names differ per picker, e.g. enquiry_party_list here and like_party_list on the
		// like screen.
		enquiryLike.txtEnquiryParty = Picker("EnquiryParty", s, scroll, "enquiry_party_list");
		enquiryLike.txtEnquirySubject = Picker("EnquirySubject", s, scroll, "enquiry_subjects");
		enquiryLike.txtEnquiryMessage = Field("EnquiryMessage", s);
		enquiryLike.txtEnquiryError = Label("Error", s);
		Btn("EnquirySubmit", s, "Send", enquiryLike.SubmitEnquiry);

		s = screen("like", "page");
		enquiryLike.txtLikeParty = Picker("LikeParty", s, scroll, "like_party_list");
		enquiryLike.txtLikeSubject = Picker("LikeSubject", s, scroll, "like_subjects");
		enquiryLike.txtLikeMessage = Field("LikeMessage", s);
		enquiryLike.txtLikeError = Label("Error", s);
		Btn("LikeSubmit", s, "Send", enquiryLike.SubmitLike);

		// These two screens hold only an empty List object, stored as the script's scroll content.
		enquiryLike.enquiryScrollContent = Obj("List", screen("enquiry_list", "home"));
		enquiryLike.likeScrollContent = Obj("List", screen("like_list", "home"));

		s = screen("change_profile", "home");
		registration.txtChangeProfileMailId = Field("ProfileEmail", s);
		// Only this InputField gets a textComponent, a Label child named Text.
		registration.txtChangeProfileMailId.textComponent = Label("Text", registration.txtChangeProfileMailId.gameObject);
		registration.txtChangeProfileFullName = Field("ProfileFullName", s);
		registration.txtChangeProfileContactNumber = Field("ProfileContact", s);
		registration.txtChangeProfileDOB = Field("ProfileDOB", s);
		registration.txtChangeProfileFirmname = Field("ProfileFirm", s);
		registration.txtChangeProfileAddress = Field("ProfileAddress", s);
		registration.txtChangeProfileState = Picker("ProfileState", s, scroll, "state_change_profile");
		registration.txtChangeProfileCity = Picker("ProfileCity", s, scroll, "city_change_profile");
		registration.txtChangeProfilePincode = Field("ProfilePincode", s);
		registration.txtChangeProfileError = Label("Error", s);
		Btn("ProfileSubmit", s, "Save", registration.ChangeProfile);

		// The debug Text lives on a DebugPanel that starts inactive.
		registration.txtDebug = Label("Debug", Obj("DebugPanel", canvas, false));

		// Overlays, above the screens.
		sceneManager.messageBoxParent = Obj("MessageBox", canvas, false);
		// Box sits inside Dim, and both are under the inactive MessageBox, so the whole overlay
		// shows or hides with messageBoxParent.
		GameObject box = Img("Box", Img("Dim", sceneManager.messageBoxParent).gameObject).gameObject;
		// The message Text is registered under the title msgBoxMessage.
		sceneManager.textBoxes = new List<TextBoxes> { new TextBoxes { title = "msgBoxMessage", text_mesh = Label("Message", box) } };
		sceneManager.msgBoxOKButton = Btn("OK", box, "OK", sceneManager.HideMessagePopup).gameObject;
		sceneManager.msgBoxLoadingIcon = Img("LoadingIcon", box).gameObject;

		// List is inactive under an inactive Picker, so it shows only once both are active.
		scroll.fullscreenScroll = Obj("List", Obj("Picker", canvas, false), false);
		scroll.scrollContent = Obj("Content", scroll.fullscreenScroll);
		scroll.yearScrollList = Obj("YearList", canvas, false);
		scroll.yearScrollContent = Obj("Content", scroll.yearScrollList);
		scroll.scrollButtons = new List<GameObject>();
		// Nine Texts, all made above. Listing them before their pickers existed would put nulls
		// here.
		scroll.txtTargets = new List<Text> { registration.txtRegisterState, registration.txtRegisterCity, yearButton.transform.GetChild(0).GetComponent<Text>(),
			enquiryLike.txtLikeParty, enquiryLike.txtEnquiryParty, enquiryLike.txtLikeSubject, enquiryLike.txtEnquirySubject,
			registration.txtChangeProfileState, registration.txtChangeProfileCity };

		enquiryLike.enquiryLikeDetailsPopup = Obj("EnquiryLikeDetails", canvas, false);
		GameObject details = Obj("Panel", Obj("Panel", enquiryLike.enquiryLikeDetailsPopup));
		// For each pair, a Label named and headed with line[0] holds a Panel with an empty Label
		// named line[1]; e.g. "party name" gets a child Panel with a "partyName" Text.
		foreach (string[] line in new[] { new[] { "enquiry date", "requestDate" }, new[] { "party name", "partyName" }, new[] { "subject", "subject" },
			new[] { "message", "message" }, new[] { "edition date", "edition" }, new[] { "page number", "pageNumber" } })
			Label(line[1], Obj("Panel", Label(line[0], details, line[0]).gameObject));
		Btn("CloseDetails", enquiryLike.enquiryLikeDetailsPopup, "Close", enquiryLike.HideEnquiryLikeDetails);

		sceneManager.buttonAnimation = Obj("ButtonAnimation", canvas, false).AddComponent<Animation>();
		// One state, buttonclick, with a length of 0.3 seconds.
		sceneManager.buttonAnimation["buttonclick"] = new AnimationState { length = 0.3f };

		// Templates: rows that the scripts copy and fill.
		home.adTemplate = Obj("Ad", templates);
		home.adTemplate.GetComponent<RectTransform>().rect = new Rect(0, 0, 320, 120);
		Img("Image", home.adTemplate);

		Button issueRow = Row("IssueRow", templates);
		// IssueListDetails is added inside the call, so ShowIssue is bound to this row's own
		// component.
		issueRow.onClick.AddListener(issueRow.gameObject.AddComponent<IssueListDetails>().ShowIssue);
		Img("Image", Obj("Thumb", issueRow.gameObject));
		GameObject info = Obj("Info", issueRow.gameObject);
		Label("Date", info);
		Label("Description", info);
		home.issueTemplate = issueRow.gameObject;

		Button pageRow = Row("PageRow", templates);
		pageRow.onClick.AddListener(pageRow.gameObject.AddComponent<IssueListDetails>().ShowPage);
		// Thumb is child 0 and Label is child 1, the indexes IssueDetailsScene uses. For page 5
		// and i = 0, it writes "Page 5" into child 1 and sets page to 4, the zero-based index that
		// ShowPage reads.
		Img("Thumb", pageRow.gameObject);
		Label("Label", pageRow.gameObject);
		issueDetails.pageTemplate = pageRow.gameObject;

		Button more = Btn("DownloadMore", templates, "Download more pages", null);
		// IssueDetailsScene sets nextPage and currentIssueId on each copy's DownloadMorePages.
		more.onClick.AddListener(more.gameObject.AddComponent<DownloadMorePages>().DownloadPages);
		issueDetails.downloadMoreTemplate = more.gameObject;

		// Both picker row templates come from ListRow, so each click goes to
		// ScrollListText.SetTextBoxesOnClick.
		scroll.instanceTemplate = ListRow("PickerRow", templates);
		scroll.yearInstanceTemplate = ListRow("YearRow", templates);
		scroll.seperatorTemplate = Img("Separator", templates).gameObject;

		Button enquiryRow = Row("EnquiryLikeRow", templates);
		enquiryRow.onClick.AddListener(enquiryRow.gameObject.AddComponent<EnquiryLikeListDetails>().ShowDetails);
		// Date and Party each hold their Text in a child named Text.
		Label("Text", Obj("Date", enquiryRow.gameObject));
		Label("Text", Obj("Party", enquiryRow.gameObject));
		enquiryLike.likeEnquiryListTemplate = enquiryRow.gameObject;
	}

	static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		GameObject g = new GameObject(name);
		// The parent is set before SetActive, and a null parent leaves the object at the scene
		// root; active defaults to true.
		if (parent != null)
			g.transform.SetParent(parent.transform);
		g.SetActive(active);
		return g;
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		// text defaults to empty, so error and field labels start blank.
		t.text = text;
		return t;
	}

	static Image Img(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<Image>();
	}

	static InputField Field(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<InputField>();
	}

	/// <summary>
	/// A button with an Image. Every click plays the "button" sound first.
	/// </summary>
	static Button Row(string name, GameObject parent)
	{
		GameObject g = Obj(name, parent);
		g.AddComponent<Image>();
		Button b = g.AddComponent<Button>();
		// Only Row adds the sound listener, so every Btn, Picker and ListRow gets it as well.
		b.onClick.AddListener(() => sceneManager.PlaySoundFromInspector("button"));
		return b;
	}

	/// <summary>
	/// A button with a label (none when label is null) that calls onClick.
	/// </summary>
	static Button Btn(string name, GameObject parent, string label, Action onClick)
	{
		Button b = Row(name, parent);
		// With a label, the Label object is the button's first child. With null, the button has no
		// children, which leaves room for Picker to add its own.
		if (label != null)
			Label("Label", b.gameObject, label);
		if (onClick != null)
			b.onClick.AddListener(onClick);
		return b;
	}

	/// <summary>
	/// A picker's button; its label is the Text that the chosen value goes to.
	/// </summary>
	static Text Picker(string name, GameObject parent, FullScreenScroll scroll, string list)
	{
		// The lambda captures list, so each picker opens only its own list.
		return Label("Label", Btn(name, parent, null, () => scroll.CreateList(list)).gameObject);
	}

	/// <summary>
	/// A row of a picker list: child 0 is its text.
	/// </summary>
	static GameObject ListRow(string name, GameObject parent)
	{
		// An empty label, not a null one, is passed so that the Text exists as child 0.
		Button b = Btn(name, parent, "", null);
		b.onClick.AddListener(b.gameObject.AddComponent<ScrollListText>().SetTextBoxesOnClick);
		return b.gameObject;
	}
}
