/*
 * Runs the game through Program's scene, taps and fixed frames, and checks the outcome with xUnit
 * asserts. Each test calls Program.Load, and the scene is rebuilt at the start of the next frame,
 * so static fields set before that call are what the new round starts from. Play and WaitForDeath
 * advance time only through Program.Tap and Program.Wait, one 0.02 s frame at a time. The ad tests
 * flip the static Advertisement.Result and Ready switches and put them back afterwards.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, through example's scene, the stand-in's frames and example's taps. The game's
/// state is static, so the tests run one at a time in this one class.
/// </summary>
public class GameTests
{
    private static ScriptForKeys[] Tiles()
    {
        // Sorted by world y with the lowest first, so [0] is the next tile to tap and Last() is
        // the top spawned tile. Unlike Program.TilesInView, this also takes tiles out of view.
        return UnityEngine.Object.FindObjectsOfType<ScriptForKeys>().OrderBy(t => t.transform.position.y).ToArray();
    }

    private static float CameraY
    {
        get { return Camera.main.transform.position.y; }
    }

    /// <summary>
    /// Taps every lane in turn, as a player who misses nothing, for that long.
    /// </summary>
    private static void Play(float seconds)
    {
        // Each Tap runs one frame, so Play(1) makes 50 taps in lanes 0, 1, 2, 3, 0 and so on. A
        // tap in a lane with no tappable tile in view only runs the frame.
        for (var i = 0; i < Math.Round(seconds / Program.FrameTime); i++)
            Program.Tap(i % 4);
    }

    private static void WaitForDeath()
    {
        // Capped at 500 frames, 10 s of game time, so a round that never ends cannot hang the
        // test.
        for (var i = 0; i < 500 && !MainControlScript.Death; i++)
            Program.Wait(Program.FrameTime);
    }

    private static void StartAndDie()
    {
        // Only the tap that starts the round, so the score is 1 at death. The 1.1 s wait outlasts
        // the delay before the dead canvas shows, which Program.Restart needs.
        Program.Tap(Program.Lane(Tiles()[0]));
        WaitForDeath();
        Program.Wait(1.1f);
    }

    [Fact]
    public void RoundStartResetsAndSpawnsFiveTiles()
    {
        // Set to the values of a lost round so that the asserts below show the round start
        // clearing them.
        MainControlScript.Started = MainControlScript.Death = true;
        MainControlScript.ScoreNumber = 5;
        Program.Load();

        var tiles = Tiles();
        Assert.Equal(5, tiles.Length);
        for (var i = 0; i < 5; i++)
        {
            // Tiles are 127.1 UI units apart from -65.86, so tile 4 sits at 442.54, within 0.01.
            Assert.Equal(-65.86f + 127.1f * i, ((RectTransform)tiles[i].transform).anchoredPosition.y, 0.01f);
            Assert.InRange(Program.Lane(tiles[i]), 0, 3);
            if (i > 0)
                Assert.NotEqual(Program.Lane(tiles[i - 1]), Program.Lane(tiles[i]));
        }
        Assert.False(MainControlScript.Started);
        Assert.False(MainControlScript.Death);
        Assert.Equal("0", Program.Controller.InGameScore.text);
        Assert.False(Program.Controller.DeadCanvas.activeSelf);
        Assert.False(Program.Controller.MessageBoard.activeSelf);
    }

    [Fact]
    public void TapScoresOncePerTileAndStartsTheRound()
    {
        Program.Load();
        var tile = Tiles()[0];
        Program.Tap(Program.Lane(tile));
        Assert.Equal("1", Program.Controller.InGameScore.text);
        Assert.True(MainControlScript.Started);
        Assert.False(tile.GetComponent<Button>().interactable);
        // A second direct call on the tapped tile leaves the score at 1.
        tile.disablebutton();
        Assert.Equal(1, MainControlScript.ScoreNumber);

        Program.Load();
        // After one frame with every IDFOrTheTiles at 0, none of the four lane taps scores, yet a
        // direct disablebutton call adds one without starting the round.
        foreach (var each in Tiles())
            each.IDFOrTheTiles = 0;
        Program.Wait(Program.FrameTime);
        for (var lane = 0; lane < 4; lane++)
            Program.Tap(lane);
        Assert.Equal(0, MainControlScript.ScoreNumber);
        Tiles()[0].disablebutton();
        Assert.Equal(1, MainControlScript.ScoreNumber);
        Assert.False(MainControlScript.Started);
    }

    [Fact]
    public void ScrollClimbsSpawnsAndSpeedsUpToFifteen()
    {
        Program.Load();
        var music = Program.Controller.MuzikosGrotuvas.GetComponent<AudioSource>();
        Play(1);
        // One second is 50 frames, in which the camera climbs 7 to 7.8 world units.
        Assert.InRange(CameraY, 7f, 7.8f);
        Assert.False(Program.Controller.StartTextWhichDisapears.activeSelf);
        Assert.True(music.isPlaying);
        Assert.Equal(2, music.time);
        // One spawn per 2.45 units climbed keeps the top tile 8.5 to 11 units ahead.
        Assert.InRange(Tiles().Last().transform.position.y - CameraY, 8.3f, 11f);

        var from = CameraY;
        Play(3);
        // Three seconds give 22.3 to 22.9 units.
        Assert.InRange(CameraY - from, 3 * 7.4f + 0.1f, 3 * 7.6f + 0.1f);

        // After 125 s of play, 6 s climb 90 ± 0.1 units, which is 15 units a second, and no
        // perfect tap has ended the round.
        Play(121);
        from = CameraY;
        Play(6);
        Assert.False(MainControlScript.Death);
        Assert.Equal(6 * 15f, CameraY - from, 0.1f);
    }

    [Fact]
    public void MissEndsTheRoundAndKeepsTheBestScore()
    {
        // PlayerPrefs keeps its values across scene loads and tests, so the best score is cleared
        // to make it equal this round's score.
        PlayerPrefs.SetInt("best", 0);
        Program.Load();
        var first = Tiles()[0];
        Play(2);
        var score = MainControlScript.ScoreNumber;
        WaitForDeath();
        // At 0.9 s after death the dead canvas is still hidden, and 10 more frames show it. Taps
        // in those frames move neither the camera nor the score.
        Program.Wait(0.9f);
        Assert.False(Program.Controller.DeadCanvas.activeSelf);
        var stopped = CameraY;
        Play(0.2f);
        Assert.Equal(stopped, CameraY);
        Assert.Equal(score, MainControlScript.ScoreNumber);
        Assert.False(Program.Controller.MuzikosGrotuvas.GetComponent<AudioSource>().isPlaying);
        Assert.True(Program.Controller.DeadCanvas.activeSelf);
        Assert.Equal(score.ToString(), Program.Controller.DeadCanvasScore.text);
        Assert.Equal(score.ToString(), Program.Controller.DeadCanvasBestScore.text);
        Assert.DoesNotContain(first, Tiles());
        Assert.All(Tiles(), t => Assert.True(t.transform.position.y >= CameraY - 10));

        Program.Restart();
        // The next round scores 1, and both the shown best score and the "best" key keep the
        // higher earlier score.
        StartAndDie();
        Assert.Equal("1", Program.Controller.DeadCanvasScore.text);
        Assert.Equal(score.ToString(), Program.Controller.DeadCanvasBestScore.text);
        Assert.Equal(score, PlayerPrefs.GetInt("best"));
    }

    [Fact]
    public void RestartBuildsANewRoundAndShowsAnAdEverySecondTime()
    {
        // Starting at 1 makes the first restart the one with an ad; the second restart then counts
        // up to 1.
        MainControlScript.TheCounter = 1;
        Program.Load();
        StartAndDie();
        Program.Restart();
        Assert.Equal(5, Tiles().Length);
        Assert.Equal("0", Program.Controller.InGameScore.text);
        Assert.False(MainControlScript.Started || MainControlScript.Death || Program.Controller.DeadCanvas.activeSelf);
        // TheCounter goes back to 0 only where the ad is shown.
        Assert.Equal(0, MainControlScript.TheCounter);

        StartAndDie();
        Program.Restart();
        Assert.Equal(1, MainControlScript.TheCounter);
    }

    [Fact]
    public void VideoAdRunsItsActionOnceAfterAFinishedAd()
    {
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        var runs = 0;
        // The call without an action ends with runs at 1, so a finished ad runs its action once
        // and does not keep it for a later call.
        AdsManager.Instance.ShowVideoAd(() => runs++);
        AdsManager.Instance.ShowVideoAd();
        Assert.Equal(1, runs);

        // The finally block puts the static result back, so a failed assert cannot leave other
        // tests with skipped ads.
        try
        {
            Advertisement.Result = ShowResult.Skipped;
            AdsManager.Instance.ShowVideoAd(() => runs++);
            Assert.Equal(1, runs);
        }
        finally
        {
            Advertisement.Result = ShowResult.Finished;
        }
        // A finished ad with no action brings runs to 2, so the skipped ad's action is still run
        // by the next finished ad.
        AdsManager.Instance.ShowVideoAd();
        Assert.Equal(2, runs);
    }

    [Fact]
    public void TimedAdNeedsThreeMinutesAndTwoGames()
    {
        AdsManager.Instance.Initialize(AdsProvider.UnityAds);
        var ads = AdsController.Instance;
        // The private FirstDateTime field is reached by reflection; setBack puts it 4 minutes
        // before now, past the three-minute window.
        var clock = typeof(AdsController).GetField("FirstDateTime", BindingFlags.Instance | BindingFlags.NonPublic);
        Action setBack = () => clock.SetValue(ads, DateTime.Now.AddMinutes(-4));
        var runs = 0;
        Action action = () => runs++;

        ads.Initialize();
        // A game has been counted but no time has passed, so no ad runs.
        ads.IncreaseGamesCount();
        ads.ShowVideoAdIfTimeToShow(action);
        Assert.Equal(0, runs);

        ads.Initialize();
        setBack();
        // With the window passed, a call still waits until one more game is counted.
        ads.ShowVideoAdIfTimeToShow(action);
        Assert.Equal(0, runs);
        ads.IncreaseGamesCount();
        ads.ShowVideoAdIfTimeToShow(action);
        Assert.Equal(1, runs);

        // After an ad, one more game without time passing runs nothing; setting the clock back
        // then runs the ad, and setting it back again without a new game does not.
        ads.IncreaseGamesCount();
        ads.ShowVideoAdIfTimeToShow(action);
        Assert.Equal(1, runs);
        setBack();
        ads.ShowVideoAdIfTimeToShow(action);
        Assert.Equal(2, runs);
        setBack();
        ads.ShowVideoAdIfTimeToShow(action);
        Assert.Equal(2, runs);

        // An ad that is not ready yet keeps the window and count for the next call.
        ads.IncreaseGamesCount();
        Advertisement.Ready = false;
        // This call runs nothing while the ad is not ready; the next call runs it with no new game
        // and no change to the clock.
        ads.ShowVideoAdIfTimeToShow(action);
        Advertisement.Ready = true;
        ads.ShowVideoAdIfTimeToShow(action);
        Assert.Equal(3, runs);
    }
}
