/*
 * Xunit tests that drive the app through the AppTest helpers and check rules and failure paths.
 * They cover string clipping and date checks, the back key on the splash and home screens, server
 * refusals on the registration form, the year list when the server has no editions, and requests
 * against a stopped or unresolvable server. Tests that change server data or prefs do so before
 * the clicks that read them.
 */
using System;
using AllGamesBase;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests : AppTest
{
	[Fact]
	public void GetSubstringClipsWithoutDotsAndFormatDateRefusesABadMonth()
	{
		// Start 6 plus length 20 runs past the 11-character string, so the result is clipped to
		// "World" with no ellipsis.
		Assert.Equal("World", ConfigStatics.GetSubstring("Hello World", 6, 20));
		// Month 13 and a date lacking its day part both throw instead of returning text.
		Assert.Throws<IndexOutOfRangeException>(() => ConfigStatics.FormatDate("2015-13-01"));
		Assert.Throws<IndexOutOfRangeException>(() => ConfigStatics.FormatDate("2015-03"));
	}

	[Fact]
	public void BackKeyStaysOnNoQuitsOnEmptyAndClosesTheYearListFirst()
	{
		Launch(seconds: 0.5f);
		// Escape early in the splash changes nothing, but after a further 0.7 seconds it quits.
		Host.PressEscape();
		Assert.Equal(("splash", ""), (Screen, logged.ToString()));
		Host.Wait(0.7f);
		Host.PressEscape();
		Assert.True(Host.HasQuit);
		Launch();
		LogIn();
		Click("YearButton");
		// With the year list open, Escape closes it and stays on home.
		Host.PressEscape();
		Assert.Equal((false, "home"), (Scripts.fullScreenScroll.yearScrollList.activeSelf, Screen));
	}

	[Fact]
	public void ServerRefusalsReachTheRegistrationForm()
	{
		server.users.Add(new UserData { user_id = "1", emailid = "asha@example.in", password = "longpassword" });
		Click("Register");
		Click("RegisterCity");
		// Picking a city with no state set shows a form error and no message box.
		Assert.Equal(("Unknown state.", null), (Scripts.registrationScript.txtError.text, Message));
		Type("RegisterEmail", "asha@example.in");
		Type("RegisterPassword", "otherpassword");
		Click("RegisterSubmit");
		Assert.Equal(("registration", "This email id is already registered."), (Screen, Scripts.registrationScript.txtError.text));
	}

	[Fact]
	public void HomeOffersTheYearsSinceTheFirstWhenTheServerHasNoIssues()
	{
		server.data.editions.Clear();
		LogIn();
		Assert.Equal(DateTime.Now.Year.ToString(), Scripts.fullScreenScroll.txtTargets[2].text);
	}

	[Fact]
	public void AFailedPartyOrSubjectRequestIsShown()
	{
		LogIn();
		OpenPage("5");
		Click("Enquiry");
		Host.PressEscape();
		// Once the server stops, both the like and enquiry requests show the refused connection.
		server.Stop();
		Click("Like");
		Assert.StartsWith("Connection refused", Message);
		Click("OK");
		Host.PressEscape();
		Click("4");
		Click("Enquiry");
		Assert.StartsWith("Connection refused", Message);
	}

	[Fact]
	public void AnUnreachableServerAsksToCheckTheConnection()
	{
		Launch("http://nohost.invalid/emazineapi.php?");
		Click("Register");
		Assert.Equal("Please check your internet connection !", Message);
		Click("OK");
		Click("Login");
		Click("LoginSubmit");
		Assert.Equal("Could not resolve host: nohost.invalid", Scripts.registrationScript.txtLoginError.text);
		// A stored login flag skips straight to home, where the unreachable server's message
		// appears.
		PlayerPrefs.SetInt("login", 1);
		Launch();
		Assert.Equal(("home", "Please check your internet connection !"), (Screen, Message));
	}
}
