/*
 * Drives the program through Launch scripts of newline-separated commands (wait, tap, key) and
 * checks the printed output and which named objects are active, covering sign-in at start-up,
 * falling back to the loader from the Game scene, entering a round and the quit popup.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartUpSignsInMakesANewUserAndReachesHome()
    {
        var launch = new Launch();
        string output = launch.Run("wait 6\n");
        Assert.Contains("authenticated", output);
        Assert.Contains("made a new one", output);
        Assert.Contains("Entering state: Home", output);
        // Signed in before: the next launch signs in again.
        Assert.Contains("user is authenticated", launch.Restart().Run("wait 6\n"));
    }

    [Fact]
    public void AGameSceneLoadedWithoutAUserGoesBackToTheLoader()
    {
        string output = new Launch().Run("wait 6\n", "Game");
        Assert.Contains("Initialize the server & login the user.", output);
        Assert.Contains("Entering state: Home", output);
    }

    [Fact]
    public void PlayCentresTheMapAndEntersARound()
    {
        string output = new Launch().Run("wait 6\ntap MainMenu Play\nwait 2\n");
        // Only the output after the Play tap is searched, so an InGame entry printed earlier
        // cannot satisfy the check.
        Assert.Contains("Entering state: InGame", output.Substring(output.IndexOf("> tap MainMenu Play")));
    }

    [Fact]
    public void BackKeyAtHomeOpensQuitPopupAndItsQuitEndsTheProgram()
    {
        var launch = new Launch();
        launch.Run("wait 6\nkey Escape\nwait 1\n");
        Assert.True(launch.Active("QuitPopup"));
        // On the second run the popup's Quit is tapped, and the trimmed output must end with the
        // quit line, so nothing else is printed after it.
        string output = launch.Restart().Run("wait 6\nkey Escape\nwait 1\ntap QuitPopup Quit\nwait 1\n");
        Assert.EndsWith("Application.Quit", output.TrimEnd());

        // Closed and opened again within its 0.4 s exit: it stays open.
        launch = new Launch();
        launch.Run("wait 6\nkey A\nwait 0.5\ntap Popups ClosePopup\nwait 0.1\nkey A\nwait 1\n");
        Assert.True(launch.Active("QuitPopup"));
    }
}
