/*
 * Checks start-up before login. Each test runs frames against its own Client and checks the
 * loader's status text, the update dialog shown when the server reports another version, the error
 * alert when no server answers, and the Escape exit popup on the login screen. A version mismatch
 * or an unreachable server must stop loading, which these tests show by the main camera never
 * appearing within a few seconds.
 */
using UnityEngine;
using Xunit;
using static Client;

/// <summary>Issue 2: the Loader's version check and the login screen's exit popup.</summary>
public class StartTests
{
    [Fact]
    public void SameVersion_LoadsWheelAndShowsVersion()
    {
        using var c = new Client();
        // The status must read Connecting... and then Loading..., in that order.
        Until(() => Text("Canvas/Status") == "Connecting...");
        Until(() => Text("Canvas/Status") == "Loading...");
        c.ToLogin();
        Assert.Equal("V 1.0.0", Text("Canvas/Login/Version"));
        Assert.False(Active("Canvas/Lobby"));
    }

    [Fact]
    public void OtherVersion_ShowsUpdateDialogAndStays()
    {
        using var c = new Client(s => s.ServerVersion = "1.0.1");
        Until(() => Text("Canvas/UpdateDialog/Message") != "");
        // RunUntil returns false when its condition never holds within 3 s; a main camera
        // appearing would mean the next scene loaded despite the mismatch.
        Assert.False(Engine.RunUntil(() => Engine.FindPath("Main Camera") != null, 3));
        Assert.True(Active("Canvas/UpdateDialog"));
        Assert.False(Active(Alert));
        Assert.NotEqual("Loading...", Text("Canvas/Status"));
    }

    [Fact]
    public void ServerDown_ShowsErrorAlert()
    {
        using var c = new Client(serverUp: false);
        Until(() => Active(Alert));
        Assert.Equal("Error Connecting to server", Text(AlertText));
        Assert.False(Engine.RunUntil(() => Engine.FindPath("Main Camera") != null, 2));
        Assert.False(Active("Canvas/UpdateDialog"));
    }

    [Fact]
    public void Escape_OpensAndClosesExitPopup()
    {
        using var c = new Client();
        c.ToLogin();
        Assert.False(Active("Canvas/ExitPopup"));
        Key(KeyCode.Escape);
        Assert.True(Active("Canvas/ExitPopup"));
        Key(KeyCode.Escape);
        Assert.False(Active("Canvas/ExitPopup"));
        // Closing the popup with a second Escape does not request a quit.
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void ExitPopupYes_Quits()
    {
        using var c = new Client();
        c.ToLogin();
        Key(KeyCode.Escape);
        Click("Canvas/ExitPopup/YesButton");
        // One frame lets the Yes handler's quit request go through.
        Engine.Frame(0.02f);
        Assert.True(Engine.QuitRequested);
        Assert.False(Active("Canvas/ExitPopup"));
    }
}
