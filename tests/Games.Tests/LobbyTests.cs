/*
 * Drives the client UI end to end through the static Client helpers, finding scene objects by
 * path, and checks both what the scene shows and what the in-process server records. Each test
 * owns a Client in a using block, usually calls ToLogin and then LogIn or types the form itself,
 * and waits with Until where the result comes from the server. Refused logins, sign-ups and
 * password changes are checked by letting time pass afterwards and confirming that the form stays
 * up and server state is unchanged. The final test stops the server and follows the client through
 * its network error to a quit request.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Client;

/// <summary>Issue 3: log in, remember me, sign up, the lobby, change password, log out, lost connection.</summary>
public class LobbyTests
{
    /// <summary>
    /// Scene path prefixes that end in a slash, so callers can append a child name directly, as in
    /// Header + "Balance".
    /// </summary>
    const string Header = "Canvas/Header/LobbyHeader/";
    const string Signup = "Canvas/Signup/";
    const string Pwd = "Canvas/PasswordDialog/";

    /// <summary>
    /// Runs twice: true submits the form with the Return key and false clicks the button, and both
    /// must reach the same lobby.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LogIn_ShowsLobbyWithUserBalanceBulletinAndOwnGames(bool byEnter)
    {
        using var c = new Client();
        c.ToLogin();
        c.TypeLogin("player", "player123");
        if (byEnter) Key(KeyCode.Return);
        else Click("Canvas/Login/LoginButton");
        Until(() => Active("Canvas/Lobby"));
        Assert.False(Active("Canvas/Login"));
        Assert.Equal("player", Text(Header + "UserName"));
        // The "player" account is expected to show a balance of 1000, written as plain integer
        // text.
        Assert.Equal("1000", Text(Header + "Balance"));
        // The bulletin text is filled separately from the lobby switch, so the test waits for it
        // before comparing it with the server's configured message.
        Until(() => Text("Canvas/Bulletin/Text") != "");
        Assert.Equal(c.Server.Settings.BulletinMessage, Text("Canvas/Bulletin/Text"));
        // With the bulletin left active by default, its CanvasGroup is fully opaque;
        // BulletinInactive_ShowsNoMessage checks the same text arriving with alpha 0.
        Assert.Equal(1, Find("Canvas/Bulletin").GetComponent<CanvasGroup>().alpha);
        // Where keeps the order of Scenes.Games, so the next assert checks both which tiles are
        // shown under Tab0 for this account and their order.
        var shown = Scenes.Games.Where(g => Active("Canvas/Lobby/Tabs/Tab0/" + g));
        Assert.Equal(new[] { "TripleChance", "Roulette" }, shown);
        // The server places a logged-in user in a room named "Lobby"; with ?., a missing room
        // compares as null instead of throwing.
        Assert.Equal("Lobby", c.Server.Users.Single().Room?.Name);
    }

    [Fact]
    public void BulletinInactive_ShowsNoMessage()
    {
        // The lambda edits the server Settings, and here it turns the bulletin off.
        using var c = new Client(s => s.BulletinActive = false);
        c.ToLogin().LogIn();
        Until(() => Text("Canvas/Bulletin/Text") != "");
        Assert.Equal(0, Find("Canvas/Bulletin").GetComponent<CanvasGroup>().alpha);
    }

    /// <summary>
    /// Rows: a wrong password, and an empty password, which is refused with its own message.
    /// </summary>
    [Theory]
    [InlineData("demo", "wrong", "Invalid username or password")]
    [InlineData("demo", "", "Username and password are required")]
    public void LogInRefused_StaysWithReason(string name, string password, string reason)
    {
        using var c = new Client();
        c.ToLogin();
        c.TypeLogin(name, password);
        Click("Canvas/Login/LoginButton");
        Until(() => Text("Canvas/Login/ErrorText") != "");
        Assert.Equal(reason, Text("Canvas/Login/ErrorText"));
        // The condition is never true, so this just runs 0.5 of engine time, letting a late switch
        // to the lobby show up before the asserts below.
        Engine.RunUntil(() => false, 0.5f);
        Assert.True(Active("Canvas/Login"));
        Assert.False(Active("Canvas/Lobby"));
        // A refused login leaves no user registered on the server.
        Assert.Empty(c.Server.Users);
    }

    /// <summary>
    /// The Remember Me toggle is clicked only when remember is true; the false case expects it to
    /// come back off after the restart.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RememberMe_FillsTheNameOnNextStart(bool remember)
    {
        using var c = new Client();
        c.ToLogin();
        if (remember) Click("Canvas/Login/RememberMe");
        c.LogIn();
        // LogIn with no arguments uses the demo account, whose password demo123 must not appear
        // anywhere in the saved prefs file.
        Assert.DoesNotContain("demo123", System.IO.File.ReadAllText(c.Prefs)); // no password kept on the device
        // Restart followed by ToLogin makes the login form load again from the saved prefs.
        c.Restart();
        c.ToLogin();
        Assert.Equal(remember ? "demo" : "", Field("Canvas/Login/Username"));
        Assert.Equal("", Field("Canvas/Login/Password"));
        Assert.Equal(remember, Find("Canvas/Login/RememberMe").GetComponent<UnityEngine.UI.Toggle>().isOn);
    }

    /// <summary>
    /// Opens sign-up from the login form, fills its four fields and submits without waiting;
    /// callers wait for the outcome themselves.
    /// </summary>
    static void FillSignup(string name, string password, string dob, string email)
    {
        Click("Canvas/Login/SignUpButton");
        Assert.True(Active("Canvas/Signup"));
        Type(Signup + "UserName", name);
        Type(Signup + "Password", password);
        Type(Signup + "DOB", dob);
        Type(Signup + "Email", email);
        Click(Signup + "SignupButton");
    }

    [Fact]
    public void SignUp_MakesAccountAndLogsIn()
    {
        using var c = new Client();
        c.ToLogin();
        FillSignup("newbie", "secret1", "24/12/1990", "new@example.com");
        // Checked without waiting, so the logging-in message must already be set when the click
        // returns, before the lobby appears.
        Assert.Equal(Constants.SIGNUP_LOGGING_IN, Text(Signup + "Message"));
        Until(() => Active("Canvas/Lobby"));
        Assert.False(Active("Canvas/Signup"));
        Assert.Equal("newbie", Text(Header + "UserName"));
        var account = c.Account("newbie");
        // The date typed as 24/12/1990 is expected to be stored as 1990-12-24.
        Assert.Equal(("secret1", "1990-12-24", "new@example.com"), (account.Password, account.Dob, account.Email));
        Assert.Equal(account.Balance.ToString(), Text(Header + "Balance"));
    }

    /// <summary>
    /// Each row is name, date of birth, email and expected message; the password is always secret1.
    /// A single space counts as an empty email, 31/02/1990 is not a real date, "a@b" is refused as
    /// an email, and "Demo" is reported as taken even though the existing account is "demo".
    /// </summary>
    public static TheoryData<string, string, string, string> SignupErrors => new()
    {
        { "", "24/12/1990", "a@b.com", Constants.SIGNUP_EMPTY_USERNAME },
        { "newbie", "24/12/1990", " ", Constants.SIGNUP_EMPTY_EMAIL },
        { "newbie", "31/02/1990", "a@b.com", Constants.SIGNUP_INVALID_DOB },
        { "newbie", "24/12/1990", "a@b", Constants.SIGNUP_INVALID_EMAIL },
        { "Demo", "24/12/1990", "a@b.com", Constants.SIGNUP_USERNAME_EXISTS },
    };

    [Theory]
    [MemberData(nameof(SignupErrors))]
    public void SignUpRefused_ShowsItsMessage(string name, string dob, string email, string message)
    {
        using var c = new Client();
        c.ToLogin();
        FillSignup(name, "secret1", dob, email);
        // The test waits for the message and then runs another half unit of time, so a late
        // success could still show before the asserts.
        Until(() => Text(Signup + "Message") == message);
        Engine.RunUntil(() => false, 0.5f);
        Assert.Equal(message, Text(Signup + "Message"));
        Assert.True(Active("Canvas/Signup"));
        Assert.False(Active("Canvas/Lobby"));
        // The account count stays at the three accounts the server starts with, so no account was
        // created.
        Assert.Equal(3, c.Server.Accounts.All.Count);
    }

    /// <summary>
    /// Opens the dialog with the header key button, fills it and submits. Success and refusal both
    /// raise the alert, so waiting for it works in every case.
    /// </summary>
    static void ChangePassword(string cur, string next, string confirm)
    {
        Click(Header + "KeyButton");
        Assert.True(Active("Canvas/PasswordDialog"));
        Type(Pwd + "CurPassword", cur);
        Type(Pwd + "NewPassword", next);
        Type(Pwd + "ConfirmPassword", confirm);
        Click(Pwd + "ChangeButton");
        Until(() => Active(Alert));
    }

    [Fact]
    public void ChangePassword_NewOneLogsInAfterLogout()
    {
        using var c = new Client();
        c.ToLogin().LogIn();
        ChangePassword("demo123", "fresh42", "fresh42");
        // On success the alert carries the changed message and the dialog closes, while a refusal
        // leaves the dialog open.
        Assert.Equal(Constants.PASSWORD_CHANGED_MSG, Text(AlertText));
        Assert.False(Active("Canvas/PasswordDialog"));
        Click("Canvas/AlertDialog/CloseButton");
        Click(Header + "LogoutButton");
        Until(() => Active("Canvas/Login"));
        // After logout the bulletin is hidden as well as the lobby.
        Assert.False(Active("Canvas/Bulletin"));
        c.LogIn("demo", "fresh42");
        Assert.Equal("fresh42", c.Account("demo").Password);
    }

    /// <summary>
    /// Rows give the expected Constants field by name; the test reads its value through reflection.
    /// </summary>
    [Theory]
    [InlineData("wrong", "fresh42", "fresh42", nameof(Constants.PASSWORD_CHANGED_INVALID))]
    [InlineData("demo123", " ", " ", nameof(Constants.PASSWORD_CHANGED_EMPTY))]
    [InlineData("demo123", "fresh42", "fresh43", nameof(Constants.PASSWORD_CHANGED_CONF_INVALID))]
    public void ChangePasswordRefused_ShowsItsMessage(string cur, string next, string confirm, string constant)
    {
        using var c = new Client();
        c.ToLogin().LogIn();
        ChangePassword(cur, next, confirm);
        // GetValue(null) works because the field is static, so it is read without an instance.
        Assert.Equal(typeof(Constants).GetField(constant).GetValue(null), Text(AlertText));
        Assert.True(Active("Canvas/PasswordDialog"));
        // A refused change leaves the stored password as demo123.
        Assert.Equal("demo123", c.Account("demo").Password);
    }

    /// <summary>
    /// The Joker tile is hidden for the "player" account.
    /// </summary>
    [Fact]
    public void TileNotAllowed_ShowsNotAuthorized()
    {
        using var c = new Client();
        c.ToLogin().LogIn("player", "player123");
        GameObject joker = Find("Canvas/Lobby/Tabs/Tab0/Joker");
        Assert.False(joker.activeSelf);
        // Once activated by the test, the tile can be clicked, so the server's own refusal is what
        // gets tested.
        joker.SetActive(true); // hidden from this account; its click still reaches the server
        Assert.True(Engine.Click(joker));
        Until(() => Active(Alert));
        Assert.Equal("You are not authorized to join this room...", Text(AlertText));
        Assert.True(Active("Canvas/Lobby"));
        // The refused join keeps the user in the Lobby room on the server.
        Assert.Equal("Lobby", c.Server.Users.Single().Room?.Name);
    }

    /// <summary>
    /// Logging out removes the user on the server. Logging in again as demo must then show every
    /// tile, so tiles hidden for "player" are not carried over.
    /// </summary>
    [Fact]
    public void LogOut_BackToLoginWithoutHeader_ThenAnotherAccountSeesItsGames()
    {
        using var c = new Client();
        c.ToLogin().LogIn("player", "player123");
        Click(Header + "LogoutButton");
        Until(() => Active("Canvas/Login"));
        Assert.False(Active("Canvas/Header"));
        Assert.False(Active("Canvas/Lobby"));
        Assert.Empty(c.Server.Users);
        c.LogIn();
        Assert.All(Scenes.Games, g => Assert.True(Active("Canvas/Lobby/Tabs/Tab0/" + g)));
    }

    /// <summary>
    /// After the server stops, the client shows its network error panel and alert. Quitting is
    /// requested only after the alert is closed and one frame has run.
    /// </summary>
    [Fact]
    public void ServerStops_NetworkErrorThenQuit()
    {
        using var c = new Client();
        c.ToLogin().LogIn();
        c.Server.Stop();
        Until(() => Active("Canvas/NetworkErrorPanel"));
        Assert.True(Active(Alert));
        Assert.Equal("Unable to connect internet....", Text(AlertText));
        Assert.False(Engine.QuitRequested);
        Click("Canvas/AlertDialog/CloseButton");
        Engine.Frame(0.02f);
        Assert.True(Engine.QuitRequested);
    }
}
