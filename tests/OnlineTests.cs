// The online jobs against the level server stand-in that each test starts: publishing from the
// editor's frame, the Extras list of user levels, connection2's calls, and Menu's FetchLevels.
// The game is laid out for a portrait screen, so these scenes run at 640x960.
using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

public class OnlineTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so each test starts its own server, which stops
	/// the previous one.
	/// </summary>
	string server = Play.Server();
	/// <summary>
	/// Set by Publish to the editor's publish frame.
	/// </summary>
	Transform frame;

	static bool Shows(string text) { return Host.Controls.Any(c => c.label == text); }

	/// <summary>Runs frames until done holds: replies come on background threads in real time.</summary>
	static void Until(Func<bool> done)
	{
		// At most 400 rounds of 0.02 s game time plus 10 ms of real sleep give replies at least
		// about four real seconds. The assert fails if done never held.
		for (int i = 0; i < 400 && !done(); i++) { Play.Do("wait 0.02"); Thread.Sleep(10); }
		Assert.True(done());
	}

	/// <summary>Asks the server directly, as another player would.</summary>
	string Get(string file)
	{
		// Turning off the proxy sends requests straight to the loopback server.
		using (HttpClient c = new HttpClient(new HttpClientHandler { UseProxy = false })) return c.GetStringAsync("http://" + server + "/" + file).Result;
	}

	/// <summary>Another player on the server: a nickname and levels L1..Ln, each a row to the finish.</summary>
	void Player(string user, string nick, int levels, string prefix = "L")
	{
		// Registers the nickname, then inserts levels prefix1..prefixn with descriptions D1..Dn,
		// all with the same four-block layout.
		Get("Nick.php?username=" + user + "&nickname=" + nick);
		for (int i = 1; i <= levels; i++)
			Get("InsertLevel2.php?username=" + user + "&levelname=" + prefix + i + "&leveldesc=D" + i + "&levelstring=2,0,0;1,2,0;1,4,0;3,6,0");
	}

	/// <summary>The editor with a start and a finish placed, and its Upload button's publish frame open.</summary>
	void Publish(string socialUser, string levelServer, string gcName = null, string nick = null)
	{
		Play.Start("BuildLevels", socialUser, levelServer, width: 640, height: 960);
		// Prefs are written before the scene's first frames run, so the publish frame sees them.
		if (gcName != null) PlayerPrefs.SetString("GCname", gcName);
		if (nick != null) PlayerPrefs.SetString("NN", nick);
		// The start goes at the screen centre and the finish one 64 px cell to the right, which
		// uploads as "2,0,0;3,2,0".
		Play.Do("wait 1", "tap Start", "tap 320,480", "tap Finish", "tap 384,480", "tap Upload");
		frame = Play.Find("PublishFrame");
	}

	[Fact]
	public void PublishingSignsInTakesANicknameAndUploadsTheLevel()
	{
		Player("alice", "Ali", 0);
		Publish("bob", server);
		Until(() => Shows("Log into GameCenter to unlock level publishing"));
		// Podlaga signs in as the social user passed to Publish, here bob, and stores that name.
		Play.Do("tap Podlaga", "wait 0.1");
		Assert.Equal("bob", PlayerPrefs.GetString("GCname"));
		Assert.True(Shows("Assign a nickname to your GameCenter account"));
		Play.Do("tap Nickname", "type Ali");
		Until(() => Shows("Nickname already in use"));
		// The nickname field now shows its typed text, so the test taps it by that label.
		Play.Do("tap Ali", "type Bobby");
		Until(() => Shows("Name"));
		Play.Do("tap Name", "type My level", "tap Description", "type Easy", "tap Upload");
		Until(() => Shows("Level uploaded"));
		// The newest row carries id 1, the nickname, the name, the description and the layout.
		Assert.StartsWith("1|Bobby|My level|Easy|2,0,0;3,2,0|", Get("RetrieveLevelsByRecent.php?row=0"));
		Play.Do("tap OK", "tap Upload");
		Until(() => Shows("Level already exists"));
		Play.Do("tap closeX");
		Assert.False(frame.gameObject.activeSelf);
	}

	[Fact]
	public void UploadRefusesMissingTextsBlockedWordsAndAnUnknownNickname()
	{
		// There is no social user, but a stored name and nickname skip sign-in and lead straight
		// to the level fields.
		Publish(null, server, "carl", "Carl");
		Until(() => Shows("Name"));
		Play.Do("tap Upload", "wait 0.1");
		Assert.True(Shows("Please provide a name and a description of your level"));
		// Each refusal shows a message with OK, which must be dismissed before the next try.
		Play.Do("tap OK", "tap Name", "type crap", "tap Description", "type Easy", "tap Upload", "wait 0.1");
		Assert.True(Shows("Level name contains offensive words"));
		Play.Do("tap OK", "tap crap", "type Fine", "tap Easy", "type damn hard", "tap Upload", "wait 0.1");
		Assert.True(Shows("Level descrption contains offensive words"));
		Play.Do("tap OK", "tap damn hard", "type Hard", "tap Upload");
		// Carl is unknown to the server, so the upload becomes a nickname request and nothing is
		// stored.
		Until(() => Shows("Assign a nickname to your GameCenter account"));
		Assert.Equal("", Get("RetrieveLevelsByRecent.php?row=0"));
	}

	[Fact]
	public void NoConnectionRetriesThenSignInFailsWithoutAPlayer()
	{
		// Binding port 0 yields a free loopback port, and releasing it leaves nothing listening
		// there.
		System.Net.Sockets.TcpListener free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		free.Start();
		int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		Publish(null, "127.0.0.1:" + port);
		Until(() => Shows("Internet connection unavailable"));
		Assert.True(Shows("NetRestart"));
		// A server now starts on that same port, so the retry reaches it.
		Play.Server(port);
		Play.Do("tap NetRestart");
		Until(() => Shows("Log into GameCenter to unlock level publishing"));
		Play.Do("tap Podlaga", "wait 0.1");
		// Without a social user, signing in fails and no name is saved.
		Assert.True(Shows("Authentication failed"));
		Assert.False(PlayerPrefs.HasKey("GCname"));
	}

	static Extras_levelfetch Extras(string gcName, string nick, string levelServer)
	{
		// Prefs are set after start, and Extras is loaded again so it reads them.
		Play.Start("Extras", null, levelServer, width: 640, height: 960);
		if (gcName != null) PlayerPrefs.SetString("GCname", gcName);
		if (nick != null) PlayerPrefs.SetString("NN", nick);
		Play.Do("load Extras", "wait 1.2");
		return Play.Find("ListCam").GetComponent<Extras_levelfetch>();
	}

	[Fact]
	public void ExtrasPicksRatesAndPlaysAUserLevelThenListsByRating()
	{
		Player("alice", "Ali", 3);
		Extras_levelfetch list = Extras("bob", "Bobby", server);
		// The recent list shows levels with their author's nickname.
		Assert.True(Shows("L3") && Shows("L1") && Shows("By: Ali"));
		Play.Do("tap L2", "wait 3.2");
		// Opening a level builds its four blocks under Level and shows its description.
		Assert.Equal(4, Play.Find("Level").childCount);
		Assert.True(Shows("D2"));
		// The server row keeps the rating 4 after Rate2 is tapped, so the second rating does not
		// reach it.
		Play.Do("tap Rate4", "wait 0.1", "tap Rate2", "wait 0.1");
		Assert.Equal(",2.4,", PlayerPrefs.GetString("Rated"));
		Assert.Contains("2|Ali|L2|D2|2,0,0;1,2,0;1,4,0;3,6,0|4\n", Get("RetrieveLevelsByRecent.php?row=0"));
		Play.Do("tap Play", "wait 1", "key D", "wait 1", "key D", "wait 3.5");
		Assert.Equal("CONGRATULATIONS", Play.Find("Grade").guiText.text);
		// Finishing a user level counts it in CustomLevels and prints achievement progress.
		Assert.Equal(1, PlayerPrefs.GetInt("CustomLevels"));
		Assert.True(Play.Printed("social: achievement 8 1%"));
		Play.Do("wait 3");
		Assert.True(list.gameObject.activeSelf);
		Assert.False(Play.Find("PlayCam").gameObject.activeSelf);
		list.StartCoroutine(list.dLoad1());
		Play.Do("wait 0.1");
		// Listed by rating, the rated L2 comes first.
		Assert.Equal(new[] { "L2", "L3", "L1" }, list.UserLevelNames);
	}

	[Fact]
	public void ExtrasPagesRecentLevelsAndFindsUsers()
	{
		// C1 goes in before Ali's 22 levels, so it is the oldest.
		Player("cleo", "Cleo", 1, "C");
		Player("alice", "Ali", 22);
		Extras("bob", "Bobby", server);
		Play.Do("tap L21", "wait 3.2");
		for (int i = 0; i < 22; i++) Play.Do("tap Next>", "wait 0.1");
		Assert.True(Shows("C1"));
		Play.Do("tap Back", "wait 0.1");
		Assert.True(Shows("L22"));
		Play.Do("tap User", "wait 0.1", "tap Nickname", "type Nobody");
		Assert.Equal(new[] { "User not", "found" }, new[] { Play.Find("Mssg1"), Play.Find("Mssg2") }.Select(m => m.GetComponent<TextMesh>().text));
		Play.Do("tap Nobody", "type Ali");
		// A search for Ali, who has 22 levels, gets this message instead of a list.
		Assert.Equal("Too many", Play.Find("Mssg1").GetComponent<TextMesh>().text);
		Play.Do("tap Ali", "type Cleo");
		// Cleo's one level replaces the recent list.
		Assert.True(Shows("C1") && Shows("By: Cleo") && !Shows("L22"));
	}

	[Fact]
	public void ExtrasWantsASignedInPlayerWithANickname()
	{
		Extras(null, null, server);
		Play.Do("tap User", "wait 0.1");
		Assert.Equal("You must be logged-in", Play.Find("Mssg1").GetComponent<TextMesh>().text);
		Assert.False(Shows("L1"));
		Player("alice", "Ali", 1);
		Extras_levelfetch list = Extras("cleo", null, server);
		Play.Do("tap User", "wait 1");
		Assert.Equal("Assign a nickname", Play.Find("Mssg1").GetComponent<TextMesh>().text);
		Play.Do("wait 4");
		// After the nickname message, Extras loads Settings, seen in the printed scene line.
		Assert.True(Play.Printed("scene: Settings"));
		list = Extras("cleo", null, server);
		// With no nickname stored, NickEnf takes the signed-in name as it, and the list then
		// loads.
		list.StartCoroutine(list.NickEnf());
		Play.Do("wait 0.1");
		Assert.Equal("cleo", PlayerPrefs.GetString("NN"));
		Assert.Equal(new[] { "L1" }, list.UserLevelNames);
	}

	[Fact]
	public void ExtrasMenuClosesToMenuAndItsBarOpensLevels2()
	{
		// With no level server, the close button and the selection bar still navigate.
		Extras(null, null, null);
		Play.Do("tap CloseButton", "wait 1");
		Assert.Equal("Menu", Application.loadedLevelName);
		Extras(null, null, null);
		Play.Do("tap SelectionBar", "wait 1");
		Assert.Equal("Levels2", Application.loadedLevelName);
	}

	[Fact]
	public void Connection2RatesRetrievesAndRefusesANamelessSave()
	{
		Player("alice", "Ali", 1);
		Publish(null, server);
		connection2 c = Play.Find("Connection").GetComponent<connection2>();
		// Starts the coroutine and runs one short frame so its request can finish, then returns c
		// for chaining.
		Func<IEnumerator, connection2> run = e => { c.StartCoroutine(e); Play.Do("wait 0.1"); return c; };
		run(c.rate(1, 5));
		Assert.Equal(",1,", PlayerPrefs.GetString("Rated"));
		Assert.Equal("1|Ali|L1|D1|2,0,0;1,2,0;1,4,0;3,6,0|5\n", run(c.retrieveByRecent(0)).dataFile);
		Assert.Equal("unf", run(c.retrieveByUser("Nobody")).dataFile);
		// ReturnValue answers at once with the previous reply while its request for Ali runs, and
		// a frame later dataFile holds Ali's row.
		Assert.Equal("unf", c.ReturnValue(0, false, "Ali"));
		Play.Do("wait 0.1");
		Assert.StartsWith("1|Ali|L1|", c.dataFile);
		// An empty level name is refused at once, and reportHolder says so.
		c.saveLevel("bob", "", "Easy", "2,0,0");
		Assert.Equal("Name level before saving online", c.reportHolder);
	}

	[Fact]
	public void MenuFetchesTheNewOfficialLevels()
	{
		Play.Start("Menu", null, server);
		Play.Do("wait 1");
		// Starting Menu with a server stores each new official level as a layout and move figures,
		// raises MaxLevel and shows the notice.
		Assert.Equal("2,0,0;1,2,0;1,4,0;3,6,0", PlayerPrefs.GetString("37"));
		Assert.Equal("4|6", PlayerPrefs.GetString("38Moves"));
		Assert.Equal(38, PlayerPrefs.GetInt("MaxLevel"));
		Assert.True(Play.Find("UpdateNotice").gameObject.activeSelf);
		Assert.False(Play.Find("FetchLevels").GetComponent<FetchLevels>().arr.enabled);
		// A new start has fresh prefs and no server, so nothing fetched remains and MaxLevel is
		// back at 36.
		Play.Start("Menu");
		Play.Do("wait 1");
		Assert.False(PlayerPrefs.HasKey("37") || Play.Find("UpdateNotice").gameObject.activeSelf);
		Assert.Equal(36, PlayerPrefs.GetInt("MaxLevel"));
	}
}
