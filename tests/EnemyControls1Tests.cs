/*
 * Runs Example.Main once and captures its console output, and each fact checks that one fixed
 * piece of that text appears.
 */
using System;
using System.IO;
using Xunit;

public class EnemyControls1Tests {

    /// <summary>
    /// The static initializer runs Main once for the whole class, so every fact reads the same text
    /// and a change in one section only fails the fact that quotes it.
    /// </summary>
    static readonly string Printed = Run();

    static string Run() {
        StringWriter output = new StringWriter();
        // Console output is redirected here and never restored.
        Console.SetOut(output);
        Example.Main();
        return output.ToString();
    }

    [Fact]
    public void SpotsThePlayerOnlyWithinDetectionSightAndClearsWhenItLeaves() {
        Assert.Contains("leaving: False False False; False False False; True True True; False False False;", Printed);
    }

    [Fact]
    public void AnObstacleOnTheRayHidesThePlayerAndStopsTheTimerUntilItMovesOffAndFightModeKeepsTheLock() {
        Assert.Contains("False False 0; True True 0; False False 0; leaving in fight mode, locked True, back True", Printed);
    }

    [Fact]
    public void TurnsBodySpineAndShootPosToThePlayerUntilItIsFarAboveOrBelow() {
        // 53.13 is atan2(4, 3) in degrees, the yaw from the origin toward the player at (4, 2, 3).
        Assert.Contains(@"
   True (0.00, 53.13, 0.00) (348.69, 0.00, 0.00) (348.03, 57.99, 0.00)
   False (0.00, 0.00, 0.00) (330.00, 0.00, 0.00) (306.87, 0.00, 0.00)
   False (0.00, 0.00, 0.00) (29.00, 0.00, 0.00) (53.13, 0.00, 0.00)", Printed);
    }

    [Fact]
    public void ShootsAnArrowWithThrowForceAtOnceFromStartThenEvery172Frames() {
        // 0.02 is frame 1, since 1/60 s prints as 0.02, and 2.88 is frame 173, 172 frames later.
        Assert.Contains(@"
   0.02 s: Shoot True (0.00, 1.30, 1.50) (0.00, 0.00, 1500.00)
   2.88 s: Shoot True (0.00, 1.30, 1.50) (0.00, 0.00, 1500.00)
   0.4 s on, Shoot False", Printed);
    }

    [Fact]
    public void FightCyclesTheAnimationAndTheSwingSwitchesTheCrossbowCollider() {
        Assert.Contains("1 0; 2 0; 3 0; 0 0; True False", Printed);
    }

    [Fact]
    public void APlayerArrowOrPlayerHitTakesOneHealthAndOtherCollisionsNone() {
        Assert.Contains("4 4 True 1; 3 3 True 2; 3 3 False 2; PlayerArrow left False", Printed);
    }

    [Fact]
    public void DiesOnceAtNoHealthIsRemovedTwoSecondsLaterAndSetsTheTutorialFlagOnlyInIndex16AtPart9() {
        Assert.Contains(@"enemies 1, 0, health -1 after one more hit; EnemyDeath, crossbow collider False, kinematic True, Untagged, Death; in the level 2 s on True, then False; LockPlayer once dead, locked True
   a death by arrow (build index, tutorial part, proceedTutorial, enemies): 16 8 0 0; 15 9 0 0; 16 9 1 0;", Printed);
    }

    [Fact]
    public void TheHealthBarStartsFullAndFacesTheWayTheCameraFaces() {
        // In the stub, the camera's (20, 30, 0) applied to (0, 0, 1) first tilts it to (0, -0.34,
        // 0.94); the 30 degree yaw then gives (0.47, -0.34, 0.81).
        Assert.Contains("5 of 5, facing (0.47, -0.34, 0.81) as the camera (0.47, -0.34, 0.81)", Printed);
    }
}
