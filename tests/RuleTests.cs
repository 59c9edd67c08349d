/*
 * Calls the game's classes directly, without the command script, to check two rules. The overlay
 * table is looked up by games played and stops past its last row. A Bézier spline passes through
 * its joints and is placed by its transform.
 */
using System.Collections.Generic;
using LANTAVAN.Server;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void OverlaysFollowTheProgressionTableByGamesPlayedThenStop()
    {
        // A fresh temporary data folder and a new user keep saved state from other tests out of
        // the table lookup.
        EngineHost.DataPath = System.IO.Directory.CreateTempSubdirectory("rules").FullName;
        UserAssistant.LocalUser = UserAssistant.NewUser();
        Assert.Equal(new List<OverlayType> { OverlayType.FreeGift }, Progression.GetCurrentOverlays());

        Progression.GamesPlayed = 2;
        Assert.Equal(new List<OverlayType> { OverlayType.FreeGift, OverlayType.PrizeWon, OverlayType.Quest }, Progression.GetCurrentOverlays());

        Progression.GamesPlayed = 14;
        Assert.Equal(new List<OverlayType> { OverlayType.Quest, OverlayType.FreeGift }, Progression.GetCurrentOverlays());

        // Fifteen games is past the table, so no fixed overlays are chosen.
        Progression.GamesPlayed = 15;
        Assert.False(Progression.HasDeterminedOverlays);
        Assert.Empty(Progression.GetCurrentOverlays());
    }

    [Fact]
    public void SplinePassesThroughItsJointsAndEndsInWorldSpace()
    {
        var spline = new GameObject("spline").AddComponent<BezierSpline>();
        spline.transform.position = new Vector3(1, 2, 0);
        // Seven points make two cubic segments that meet at the fourth point.
        spline.points = new[]
        {
            new Vector3(0, 0, 0), new Vector3(1, 1, 0), new Vector3(2, 1, 0), new Vector3(3, 0, 0),
            new Vector3(4, -1, 0), new Vector3(5, -1, 0), new Vector3(6, 0, 0),
        };

        Assert.Equal(new Vector3(1, 2, 0), spline.GetPoint(0));
        // t = 0.5 lands on the joint (3,0,0), plus the offset (1,2,0), giving (4,2,0).
        Assert.Equal(new Vector3(4, 2, 0), spline.GetPoint(0.5f));
        // t = 1 gives the last point (6,0,0) plus the offset, that is (7,2,0).
        Assert.Equal(new Vector3(7, 2, 0), spline.GetPoint(1));
    }
}
