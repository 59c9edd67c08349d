using Xunit;
using System.IO;

public class StoreTests
{
    [Fact]
    public void Scratch()
    {
        var launch = new Launch();
        launch.Run("wait 6\n");
        string path = Path.Combine(launch.DataPath, "user.json");
        File.WriteAllText(path, File.ReadAllText(path).Replace("\"gamesPlayed\":{\"value\":0}", "\"gamesPlayed\":{\"value\":7}"));
        var l2 = launch.Restart();
        l2.Set("Settings", "CompletedTutorial", true);
        l2.Set("Unibill.Unibiller", "PaidForTests", true);
        string o = l2.Run("wait 6\ntap MainMenu Play\nwait 30\ntap HammerPreviewSlide Preview 1\nwait 35\ntap OfferSlide Buy\nwait 3\ntap Present OnMouseDown\nwait 5\ntap PrizeScreen Continue\nwait 3\n");
        File.WriteAllText("/tmp/store/loan.txt", o);
    }
}
