/*
 * Plays the game through the Play host in xUnit tests: each test opens a fresh Play in a using
 * block so its temp save folder is removed at the end, sends tap, swipe and wait commands through
 * Do, and checks the text dump from Screen, static game fields, PlayerPrefs and the captured Log.
 * The private helpers aim throws at whichever basket GameCtrl.instance.CurrentDirection points to,
 * so they only make sense while a round is on screen. Where a test writes PlayerPrefs or static
 * fields directly, it then calls Restart or opens the screen that reads them. The tests share
 * static state and run one at a time, as the assembly's collection behavior sets.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Launch, the arcade and the timed round, scoring, ball skills, pause, revive, the finish screen
/// and achievements, played through the host, then the rules they rest on.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// A throw at the basket shown, DX pixels sideways towards it and DY up, then a wait.
    /// </summary>
    static void Throw(Play play, int dx, int dy, float wait)
    {
        // side is -1 when the basket is to the left and +1 otherwise, so one positive dx aims at
        // either basket.
        int side = GameCtrl.instance.CurrentDirection < 0 ? -1 : 1;
        // The swipe always starts at (360, 300); with dx 296 and dy 360 it ends at (656, 660) on
        // the right or (64, 660) on the left, the same two swipes Play.Score sends.
        play.Do("swipe 360 300 " + (360 + side * dx) + " " + (300 + dy), "wait " + wait);
    }

    /// <summary>
    /// A scoring throw, stopped on the frame the goal counts.
    /// </summary>
    static void ScoreNow(Play play)
    {
        // Kept so the loop below can stop on the exact frame the score changes.
        int score = GameManager.CurrentScore;
        // A wait of 0 sends the swipe and returns at once, leaving the ball's flight to be stepped
        // frame by frame.
        Throw(play, 296, 360, 0);
        // Steps roughly one 60 Hz frame at a time, for at most 300 frames (about 5 s), stopping on
        // the first frame whose score differs; callers then read LeftTime right at the refill,
        // before it ticks down.
        for (int i = 0; i < 300 && GameManager.CurrentScore == score; i++)
        {
            play.Do("wait 0.0167");
        }
        // Fails here if the throw never scored within the frame limit, so later timing checks
        // cannot pass by accident.
        Assert.NotEqual(score, GameManager.CurrentScore);
    }

    /// <summary>
    /// A throw that misses, then the clock runs out and the grace ends.
    /// </summary>
    static void RunOut(Play play)
    {
        // Play.Miss throws straight up and waits 3 s; that throw starts the round's clock.
        play.Miss();
        // With the 3 s in Miss this is 13 s after the throw, past the 7 s arcade clock and its
        // grace, so the finish screen or a revive is showing afterwards.
        play.Do("wait 10");
    }

    /// <summary>
    /// Each Play.Score is a consecutive goal, and the combo adds one point per goal, so n goals
    /// from a fresh round give 1 + 2 + … + n points; for example 10 goals give 55.
    /// </summary>
    static void Goals(Play play, int count)
    {
        for (int i = 0; i < count; i++)
        {
            play.Score();
        }
    }

    /// <summary>
    /// Home with its labels, ball 0 and scene 0 owned, English names; progress kept on restart.
    /// </summary>
    [Fact]
    public void LaunchOpensHomeWithSavedProgress()
    {
        // English so the dump's labels read in English; the other tests use the default Simplified
        // Chinese.
        using (Play play = new Play(SystemLanguage.English))
        {
            string home = play.Screen;
            Assert.StartsWith("[Home]", home);
            Assert.Contains("Home/Mode/Text: MODE: Arcade", home);
            Assert.Contains("Home/Anchor/AnchorML/Achievement/Title: Streetball Rookie", home);
            Assert.DoesNotContain("Home/Sound/Off", home);
            Assert.DoesNotContain("Home/ShakePhone/Off", home);
            // Both keys exist after the first launch, which is how the starting ball and scene
            // count as owned.
            Assert.True(PlayerPrefs.HasKey("Ball0") && PlayerPrefs.HasKey("Scene0"));
            Assert.Equal(1, GameManager.instance.BallNum);
            Assert.Equal("Basketball", GameDataManager.BallName[0]);
            Assert.Equal("City", GameDataManager.SceneName[0]);
            Assert.True(AudioManager.IsPlaying);

            // A single goal sets a record of 1 before leaving the round through the pause menu.
            play.Do("tap Home/Play");
            play.Score();
            // Sound, shake and mode are all flipped before the restart, so the checks below show
            // each one was saved.
            play.Do("tap Game/Pause", "tap Pause/Home", "tap Home/Sound", "tap Home/ShakePhone", "tap Home/Mode");
            // Restart resets the engine and static fields but keeps the temp folder, so everything
            // on the next screen was read back from saved data.
            play.Restart();
            home = play.Screen;
            Assert.StartsWith("[Home]", home);
            Assert.Contains("Home/Record: 1", home);
            Assert.Contains("Home/Anchor/AnchorMR/Text: 1", home);
            Assert.Contains("Home/Mode/Text: MODE: Time", home);
            Assert.Contains("* Home/Sound/Off", home);
            Assert.Contains("* Home/ShakePhone/Off", home);
            // The saved sound-off setting is applied as listener volume 0, not only as the
            // toggle's look.
            Assert.Equal(0f, AudioListener.volume);
            Assert.Equal("Basketball", GameDataManager.BallName[0]);
        }
    }

    /// <summary>
    /// A screen twice as high as wide moves the home screen's bottom buttons.
    /// </summary>
    [Fact]
    public void TallScreenUsesTheAlternateHomeLayout()
    {
        // 1560 instead of Play's default 1280, which selects the other home layout.
        using (Play play = new Play(height: 1560))
        {
            // Reads the first scene's Data child directly to check its moved position and 0.9
            // scale.
            Transform data = GameManager.instance.Scenes[0].transform.Find("Data");
            Assert.Equal(new Vector3(-229, -499, 1), data.localPosition);
            Assert.Equal(0.9f, data.localScale.x, 3);
        }
    }

    /// <summary>
    /// Clock from the first throw, refill on a goal, slow motion, 2.5 s grace, finish.
    /// </summary>
    [Fact]
    public void ArcadeRoundRunsOutToTheFinishScreen()
    {
        using (Play play = new Play())
        {
            // Three seconds with no throw: the bar shows and LeftTime is still exactly 7, because
            // the clock waits for the first throw.
            play.Do("tap Home/Play", "wait 3");
            Assert.Contains("* Game/Time1/Bar\n", play.Screen);
            Assert.Equal(7f, GameCtrl.instance.LeftTime);

            play.Score();
            Assert.Equal(1, GameManager.CurrentScore);
            // The goal refilled the bar to 6.96 s (7 less 0.04 for a score of 1), and the rest of
            // the wait ticked it down a little, hence the upper bound of 6.96.
            Assert.InRange(GameCtrl.instance.LeftTime, 6, 6.96f);

            // Seven seconds without a throw runs the clock out.
            play.Do("wait 7");
            Assert.InRange(GameCtrl.instance.LeftTime, -1, 0);
            // At time-out the game drops to 0.6 time scale, throwing is disabled and the black
            // overlay shows.
            Assert.Equal(0.6f, Time.timeScale);
            Assert.False(BallCtrl.bo_control);
            Assert.Contains("* Game/Black", play.Screen);
            // Two seconds in, the grace has not ended, so no finish screen yet.
            play.Do("wait 2");
            Assert.DoesNotContain("[Finish]", play.Screen);

            // After 3 s more the grace is over; with a score of 1, under 50, no revive is offered,
            // time scale is back to 1 and the ball is hidden.
            play.Do("wait 3");
            string finish = play.Screen;
            Assert.Contains("[Finish]", finish);
            Assert.Contains("Finish/Score: 1", finish);
            Assert.DoesNotContain("[Resurrection]", finish);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(GameCtrl.instance.BallObj.activeSelf);
        }
    }

    /// <summary>
    /// The mode switch on home, 60 s from the first throw, +1 s a goal, then finish.
    /// </summary>
    [Fact]
    public void TimedRoundAddsASecondPerGoal()
    {
        using (Play play = new Play())
        {
            Assert.Contains("Home/Mode/Text: 模式：游乐场", play.Screen);
            // Tapping the mode button toggles GameManager.Mode from 0 to 1 and relabels it.
            play.Do("tap Home/Mode");
            Assert.Contains("Home/Mode/Text: 模式：时间", play.Screen);
            Assert.Equal(1, GameManager.Mode);

            play.Do("tap Home/Play", "wait 2");
            string game = play.Screen;
            // The timed mode shows a 01:00 countdown and hides the arcade bar Time1.
            Assert.Contains("Game/Time2/Text: 01:00", game);
            Assert.DoesNotContain("Game/Time1", game);

            // Without a bonus, LeftTime would be 60 less the seconds since here; the difference is
            // the bonus, about 1 s with slack for frames.
            float start = Time.time;
            ScoreNow(play);
            Assert.InRange(GameCtrl.instance.LeftTime - (60 - (Time.time - start)), 0.8f, 1.3f);
            Assert.Contains("Game/AddTime: +1秒", play.Screen);

            // After the goal about 60 s remain, so 55 s leaves a few seconds and the next 10 s
            // covers both the end and the grace.
            play.Do("wait 55");
            Assert.DoesNotContain("[Finish]", play.Screen);
            play.Do("wait 10");
            Assert.Contains("[Finish]", play.Screen);
            Assert.Contains("Finish/Score: 1", play.Screen);
        }
    }

    /// <summary>
    /// Combo rate, a coin a goal, best combo, the record and its new-record banner.
    /// </summary>
    [Fact]
    public void GoalsScoreByComboAndRaiseTheRecord()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            // On a fresh save the first goal beats a record of 0, so the tip is the new-record
            // one.
            play.Score();
            Assert.Contains("Game/Tip: 新纪录！", play.Screen);
            // Five goals in a row: 1+2+3+4+5 = 15 points, a 5x rate, and one coin per goal in both
            // Gold and RewardGold.
            Goals(play, 4);
            Assert.Equal(15, GameManager.CurrentScore);
            Assert.Contains("Game/Tip/Rate: 火！5x", play.Screen);
            Assert.Equal(5, GameManager.Gold);
            Assert.Equal(5, GameManager.RewardGold);
            Assert.Equal(15, GameManager.Record);
            // The host logs the vibration call made on scoring.
            Assert.Contains("Handheld.Vibrate", play.Log.ToString());

            // A miss resets Rate to 0; MaxRate and GoalNum are already saved at 5.
            play.Miss();
            Assert.Equal(0, GameManager.Rate);
            Assert.Equal(5, PlayerPrefs.GetInt("MaxRate"));
            Assert.Equal(5, PlayerPrefs.GetInt("GoalNum"));
            play.Do("wait 10");
            string finish = play.Screen;
            Assert.Contains("Finish/Score: 15", finish);
            Assert.Contains("Finish/Gold: 5", finish);
            Assert.Contains("Finish/NewRecord: 新纪录！", finish);

            // The second round's single goal of 1 does not beat 15, and the same throw now shows a
            // shot-type tip instead.
            play.Do("tap Finish/Restart");
            play.Score();
            Assert.Contains("Game/Tip: 空心球！", play.Screen);
            RunOut(play);
            finish = play.Screen;
            Assert.Contains("Finish/Score: 1", finish);
            Assert.Contains("Finish/Record: 15", finish);
            Assert.DoesNotContain("Finish/NewRecord", finish);
            // MaxRate keeps the highest rate, 5, although this round's best was 1.
            Assert.Equal(5, PlayerPrefs.GetInt("MaxRate"));
        }
    }

    /// <summary>
    /// Swish, high arc, bank and buzzer each count in their own stat and tip.
    /// </summary>
    [Fact]
    public void ShotTypesAreCountedApart()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            // Play.Score's throw is counted in Good0.
            play.Score();
            Assert.Equal(1, PlayerPrefs.GetInt("Good0"));
            // With dx 220 and dy 440 the swipe ends at (580, 740) on the right, a steeper throw
            // counted in Good2.
            Throw(play, 220, 440, 3.5f);
            Assert.Contains("Game/Tip: 高弧度球！", play.Screen);
            Assert.Equal(1, PlayerPrefs.GetInt("Good2"));
            // With dx 330 and dy 360 the swipe ends at (690, 660) on the right, a throw counted in
            // Good1.
            Throw(play, 330, 360, 3);
            Assert.Contains("Game/Tip: 擦板球！", play.Screen);
            Assert.Equal(1, PlayerPrefs.GetInt("Good1"));
            // Four idle seconds bring the clock near zero, so the next goal lands at the buzzer
            // and is counted in Good3.
            play.Do("wait 4");
            play.Score();
            Assert.Contains("Game/Tip: 压哨球！", play.Screen);
            Assert.Equal(1, PlayerPrefs.GetInt("Good3"));
            // The goal counted before time-out, so there is no slow motion and the bar was
            // refilled.
            Assert.Equal(1f, Time.timeScale);
            Assert.InRange(GameCtrl.instance.LeftTime, 5, 6.6f);
            // Four consecutive goals: GoalNum and AGoalNum at 4 and MaxRate at 4.
            Assert.Equal(4, PlayerPrefs.GetInt("GoalNum"));
            Assert.Equal(4, PlayerPrefs.GetInt("AGoalNum"));
            Assert.Equal(4, PlayerPrefs.GetInt("MaxRate"));
        }
    }

    /// <summary>
    /// The equipped ball's skill fires: Smaller after a swish, Resurrection at time-out.
    /// </summary>
    [Fact]
    public void EquippedBallSkillsFire()
    {
        using (Play play = new Play())
        {
            // Writing the Ball20 key marks that ball as owned and CurrentBallID equips it; Restart
            // makes the game load both.
            PlayerPrefs.SetInt("Ball20", 0);
            PlayerPrefs.SetInt("CurrentBallID", 20);
            play.Restart();
            play.Do("tap Home/Play");
            play.Score();
            // The swish triggered the ball's skill label and shrank the ball to 0.75 scale.
            Assert.Equal("球体变小", GameCtrl.instance.TSkill.text);
            Assert.Equal(0.75f, GameCtrl.instance.BallObj.transform.localScale.x);
            // Two more goals in a row make 1 + 2 + 3 = 6 points while the ball stays small.
            Throw(play, 330, 360, 3);
            Throw(play, 330, 360, 3);
            Assert.Equal(6, GameManager.CurrentScore);
            Assert.Equal(0.75f, GameCtrl.instance.BallObj.transform.localScale.x);
            // The effect runs out within the next 3.5 s and the ball returns to scale 1.
            play.Do("wait 3.5");
            Assert.Equal(1f, GameCtrl.instance.BallObj.transform.localScale.x);

            // Same setup for ball 18, whose skill acts at time-out.
            PlayerPrefs.SetInt("Ball18", 0);
            PlayerPrefs.SetInt("CurrentBallID", 18);
            play.Restart();
            play.Do("tap Home/Play");
            // Time-out does not finish the round: the ball is back on the field with control
            // restored and the skill label shown.
            RunOut(play);
            string game = play.Screen;
            Assert.DoesNotContain("[Finish]", game);
            Assert.Contains("* Game/Field/Ball", game);
            Assert.Equal("继续战斗", GameCtrl.instance.TSkill.text);
            Assert.True(BallCtrl.bo_control);
            // The revived clock runs again from the next throw, so a miss runs out once more.
            RunOut(play);
            // The second time-out ends the round.
            Assert.Contains("[Finish]", play.Screen);
        }
    }

    /// <summary>
    /// Pause freezes time, continue, home; an unsaved match level rolls back.
    /// </summary>
    [Fact]
    public void PauseFreezesTheRoundAndHomeRollsBackAnUnsavedMatchLevel()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            // The missed throw starts the clock.
            play.Miss();
            float left = GameCtrl.instance.LeftTime;
            // While paused, Play.Score's swipe and wait change nothing: time scale is 0 and
            // LeftTime is exactly as before.
            play.Do("tap Game/Pause");
            play.Score();
            Assert.Contains("[Pause/Continue]", play.Screen);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(left, GameCtrl.instance.LeftTime);
            // Continuing and waiting 1 s takes about 1 s off the clock.
            play.Do("tap Pause/Continue", "wait 1");
            Assert.DoesNotContain("[Pause]", play.Screen);
            Assert.InRange(GameCtrl.instance.LeftTime, left - 1.1f, left - 0.9f);

            // With about 3 s left, 4 s more reaches time-out; during the grace the pause button
            // opens nothing and the score stays 0.
            play.Do("wait 4", "tap Game/Pause");
            Assert.Equal(0, GameManager.CurrentScore);
            Assert.DoesNotContain("[Pause]", play.Screen);
            // Five seconds end the grace, then the finish screen's home button returns home.
            play.Do("wait 5", "tap Finish/Home");

            // Achievement level 1 unlocks the match button; Ticket0 is set to today's day of month
            // and Match0 to 1 before entering a match.
            AchievementCtrl.AchieveLv = 1;
            PlayerPrefs.SetInt("Ticket0", DateTime.Now.Day);
            PlayerPrefs.SetInt("Match0", 1);
            play.Do("tap Home/Match", "tap Match/Start");
            Assert.True(GameCtrl.bo_match);
            // Leaving a match through pause goes home, restores time scale 1 and resets Match0 to
            // 0.
            play.Do("tap Game/Pause", "tap Pause/Home");
            Assert.StartsWith("[Home]", play.Screen);
            Assert.DoesNotContain("[Game]", play.Screen);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(0, PlayerPrefs.GetInt("Match0"));

            // With MatchSave0 set to 1 the same path leaves Match0 at 1.
            PlayerPrefs.SetInt("Match0", 1);
            PlayerPrefs.SetInt("MatchSave0", 1);
            play.Do("tap Home/Match", "tap Match/Start", "tap Game/Pause", "tap Pause/Home");
            Assert.Equal(1, PlayerPrefs.GetInt("Match0"));
        }
    }

    /// <summary>
    /// The revive video goes on with the score and a bar for it; the next time-out ends.
    /// </summary>
    [Fact]
    public void ReviveByVideoContinuesTheRound()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            // Ten goals give 55, at least 50 and equal to the record set in this round, so a
            // revive is offered.
            Goals(play, 10);
            Assert.Equal(55, GameManager.CurrentScore);
            play.Do("wait 10");
            string offer = play.Screen;
            Assert.Contains("[Resurrection]", offer);
            Assert.DoesNotContain("[Finish]", offer);

            // Yes shows the incentive video, logged as watched, and resumes with 4.8 s, the score
            // kept, the rate reset and control back.
            play.Do("tap Resurrection/Yes");
            Assert.Contains("TJSDKBase.ShowIncent: watched", play.Log.ToString());
            Assert.DoesNotContain("[Resurrection]", play.Screen);
            Assert.Equal(4.8f, GameCtrl.instance.LeftTime, 3);
            Assert.Equal(55, GameManager.CurrentScore);
            Assert.Equal(0, GameManager.Rate);
            Assert.True(BallCtrl.bo_control);
            // With the rate reset, the next goal adds only 1: 55 becomes 56.
            play.Score();
            Assert.Equal(56, GameManager.CurrentScore);

            // The second time-out goes straight to finish; no second offer.
            play.Do("wait 10");
            Assert.Contains("[Finish]", play.Screen);
            Assert.DoesNotContain("[Resurrection]", play.Screen);
            Assert.Contains("Finish/Score: 56", play.Screen);
        }
    }

    /// <summary>
    /// The revive offer needs 50 points, the record within 20, and ads.
    /// </summary>
    [Fact]
    public void ReviveOfferNeedsFiftyPointsNearTheRecordWithAds()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            // Nine goals give 45, under 50, so no offer.
            Goals(play, 9);
            play.Do("wait 10");
            Assert.Contains("[Finish]", play.Screen);
            Assert.DoesNotContain("[Resurrection]", play.Screen);

            // Record 75 and a score of 55 differ by 20, which still gets the offer; No leads to
            // the finish screen.
            GameManager.Record = 75;
            play.Do("tap Finish/Restart");
            Goals(play, 10);
            play.Do("wait 10");
            Assert.Contains("[Resurrection]", play.Screen);
            play.Do("tap Resurrection/No");
            Assert.DoesNotContain("[Resurrection]", play.Screen);
            Assert.Contains("[Finish]", play.Screen);

            // Record 76 differs by 21, so no offer.
            GameManager.Record = 76;
            play.Do("tap Finish/Restart");
            Goals(play, 10);
            Assert.Contains("[Game]", play.Screen);
            play.Do("wait 10");
            Assert.Contains("[Finish]", play.Screen);
            Assert.DoesNotContain("[Resurrection]", play.Screen);

            // With ads removed there is no offer, even with the score equal to the record of 55.
            GameManager.RemoveAD();
            GameManager.Record = 55;
            play.Do("tap Finish/Restart");
            Goals(play, 10);
            play.Do("wait 10");
            Assert.Contains("[Finish]", play.Screen);
            Assert.DoesNotContain("[Resurrection]", play.Screen);
        }
    }

    /// <summary>
    /// Replay starts a fresh round, home goes back; each round is counted.
    /// </summary>
    [Fact]
    public void FinishScreenReplaysOrGoesHome()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            play.Score();
            RunOut(play);
            Assert.Contains("Finish/Score: 1", play.Screen);
            // Replay starts with score 0 and a full 7 s, since no throw has started the clock yet.
            play.Do("tap Finish/Restart", "wait 1");
            string game = play.Screen;
            Assert.StartsWith("[Game]", game);
            Assert.Contains("Game/Score: 0", game);
            Assert.DoesNotContain("[Finish]", game);
            Assert.Equal(7f, GameCtrl.instance.LeftTime);
            RunOut(play);
            Assert.Contains("Finish/Score: 0", play.Screen);
            // Each finished round adds to TotalGame: two rounds, 2.
            Assert.Equal(2, PlayerPrefs.GetInt("TotalGame"));
            play.Do("tap Finish/Home");
            string home = play.Screen;
            Assert.StartsWith("[Home]", home);
            Assert.DoesNotContain("[Finish]", home);
            Assert.DoesNotContain("[Game]", home);
        }
    }

    /// <summary>
    /// Free gold by video once a round; the free gift, doubled by a video.
    /// </summary>
    [Fact]
    public void FinishGivesFreeGoldAndADoubledGift()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            RunOut(play);
            // The free-gold reward, 20 to 39, goes straight into Gold, which was 0; it has no
            // double button.
            play.Do("tap Finish/FreeGold");
            int gold = RewardCtrl.RewardNum;
            Assert.InRange(gold, 20, 39);
            Assert.Equal(gold, GameManager.Gold);
            string reward = play.Screen;
            Assert.Contains("Reward/Num: " + gold, reward);
            Assert.DoesNotContain("[Reward/Double]", reward);
            // A second tap in the same round gives nothing and opens no reward screen.
            play.Do("tap Reward/Close", "tap Finish/FreeGold");
            Assert.Equal(gold, GameManager.Gold);
            Assert.DoesNotContain("[Reward]", play.Screen);

            // The gift is 120 to 129 and offers a double; Double adds the same amount again and
            // hides the button.
            play.Do("tap Finish/Gift");
            int gift = RewardCtrl.RewardNum;
            Assert.InRange(gift, 120, 129);
            Assert.Equal(gold + gift, GameManager.Gold);
            Assert.Contains("[Reward/Double]", play.Screen);
            play.Do("tap Reward/Double");
            Assert.Equal(gold + 2 * gift, GameManager.Gold);
            Assert.Contains("Reward/Num: " + 2 * gift, play.Screen);
            Assert.DoesNotContain("[Reward/Double]", play.Screen);
        }
    }

    /// <summary>
    /// The gift waits 5 min after one claim, 15 after two, from GiftTime.
    /// </summary>
    [Fact]
    public void FreeGiftWaitsItsCooldown()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            RunOut(play);
            Assert.Contains("Finish/Gift/Text: 免费礼品", play.Screen);
            play.Do("tap Finish/Gift", "tap Reward/Close");
            int gold = GameManager.Gold;
            Assert.Equal(1, PlayerPrefs.GetInt("GiftNum"));
            // After one claim the countdown starts at 5:00, or 4:59 if a second boundary passes
            // before the dump.
            Assert.Matches("Finish/Gift/Text: 00:0(5:00|4:59)", play.Screen);
            // Tapping during the cooldown gives nothing; 2 s later the label reads 4:57 or 4:58.
            play.Do("tap Finish/Gift", "wait 2");
            Assert.Equal(gold, GameManager.Gold);
            Assert.DoesNotContain("[Reward]", play.Screen);
            Assert.Matches("Finish/Gift/Text: 00:04:5[78]", play.Screen);

            // now is in whole seconds; setting GiftTime 290 s back leaves 10 s of the 5 min, shown
            // as 0 to 10 after the next round.
            int now = MyFunction.ConvertDateTimeInt(DateTime.Now);
            PlayerPrefs.SetInt("GiftTime", now - 290);
            play.Do("tap Finish/Restart");
            RunOut(play);
            Assert.Matches("Finish/Gift/Text: 00:00:(0[0-9]|10)", play.Screen);
            // 300 s back ends the cooldown, so the gift is available again.
            PlayerPrefs.SetInt("GiftTime", now - 300);
            play.Do("tap Finish/Restart");
            RunOut(play);
            Assert.Contains("Finish/Gift/Text: 免费礼品", play.Screen);
            play.Do("tap Finish/Gift", "tap Reward/Close");
            // The second gift is 60 to 79, GiftNum becomes 2, and the next cooldown is 15 min.
            Assert.InRange(GameManager.Gold - gold, 60, 79);
            Assert.Equal(2, PlayerPrefs.GetInt("GiftNum"));
            Assert.Matches("Finish/Gift/Text: 00:1(5:00|4:59)", play.Screen);

            // 895 s back leaves 5 s of 15 min; after the round 1 to 4 s show, and 5 s more makes
            // the gift available for a third claim.
            PlayerPrefs.SetInt("GiftTime", MyFunction.ConvertDateTimeInt(DateTime.Now) - 895);
            play.Do("tap Finish/Restart");
            RunOut(play);
            Assert.Matches("Finish/Gift/Text: 00:00:0[1-4]", play.Screen);
            play.Do("wait 5");
            Assert.Contains("Finish/Gift/Text: 免费礼品", play.Screen);
            gold = GameManager.Gold;
            play.Do("tap Finish/Gift");
            Assert.True(GameManager.Gold > gold);
            Assert.Equal(3, PlayerPrefs.GetInt("GiftNum"));
        }
    }

    /// <summary>
    /// The new-ball box opens for 200 gold (not below), then plays with the ball.
    /// </summary>
    [Fact]
    public void NewBallOfferOpensABoxAndPlaysWithTheBall()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            RunOut(play);
            Assert.Contains("Finish/BuyBall/Text: 赢得一只新球", play.Screen);
            play.Do("tap Finish/BuyBall");
            Assert.Contains("[BuyBall]", play.Screen);
            // With 0 gold the host refuses to tap Buy.
            Assert.StartsWith("can't tap", play.Do("tap BuyBall/Buttons/Buy"));
            play.Do("tap BuyBall/Buttons/Back");
            Assert.DoesNotContain("[BuyBall]", play.Screen);

            // 250 gold pays the 200 for the box, leaving 50; the box takes about 1.5 s to open.
            GameManager.Gold = 250;
            play.Do("tap Finish/BuyBall", "tap BuyBall/Buttons/Buy", "wait 1.5");
            // FirstOrDefault gives 0 when no key from 1 to 21 exists, and ball 0 is excluded from
            // the range, so 0 means no new ball was added.
            int ball = Enumerable.Range(1, 21).FirstOrDefault(i => PlayerPrefs.HasKey("Ball" + i));
            Assert.NotEqual(0, ball);
            Assert.Equal(50, GameManager.Gold);
            Assert.Equal(2, GameManager.instance.BallNum);
            Assert.Contains("BuyBall/Name: " + GameDataManager.BallName[ball], play.Screen);

            // The second Buy tap plays with the new ball, costs nothing more, and sets its sprite.
            play.Do("tap BuyBall/Buttons/Buy", "wait 1");
            string game = play.Screen;
            Assert.StartsWith("[Game]", game);
            Assert.DoesNotContain("[BuyBall]", game);
            Assert.DoesNotContain("[Finish]", game);
            Assert.Equal(ball, GameManager.instance.CurrentBallID);
            Assert.Equal(GameManager.instance.BallSp[ball], GameManager.instance.Ball.sprite);
            Assert.Equal(50, GameManager.Gold);
        }
    }

    /// <summary>
    /// Share writes shareimg.jpg as a JPEG; the rating prompt opens the store once.
    /// </summary>
    [Fact]
    public void FinishSharesAScreenshotAndRatesOnce()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            RunOut(play);
            // Share writes shareimg.jpg into the save folder; a JPEG starts with the FF D8 marker
            // followed by FF and ends with FF D9.
            play.Do("tap Finish/Share");
            byte[] jpg = File.ReadAllBytes(Path.Combine(play.Dir, "shareimg.jpg"));
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, new[] { jpg[0], jpg[1], jpg[2] });
            Assert.Equal(new byte[] { 0xFF, 0xD9 }, new[] { jpg[jpg.Length - 2], jpg[jpg.Length - 1] });
            Assert.Contains("TJSDKBase.Share 疯狂投篮", play.Log.ToString());

            Assert.Contains("[Finish/Rate/Yes]", play.Screen);
            // Yes hides the prompt and saves RateState 1, so it stays hidden after Restart and
            // another round.
            play.Do("tap Finish/Rate/Yes");
            Assert.DoesNotContain("Finish/Rate", play.Screen);
            Assert.Equal(1, PlayerPrefs.GetInt("RateState"));
            play.Restart();
            play.Do("tap Home/Play");
            RunOut(play);
            Assert.DoesNotContain("Finish/Rate", play.Screen);
            // Splitting on the store prefix yields one more part than occurrences, so 2 parts
            // means the store opened once.
            string[] opened = play.Log.ToString().Split("Application.OpenURL: market://");
            Assert.Equal(2, opened.Length);
        }
    }

    /// <summary>
    /// Eight goals met light the red dot; level up gives gold, a ball and a title.
    /// </summary>
    [Fact]
    public void AchievementsLevelUpForGoldAndABall()
    {
        using (Play play = new Play())
        {
            Assert.DoesNotContain("Achievement/RedTip", play.Screen);
            Assert.Contains("* Home/Match/Lock", play.Screen);
            // Record 10, 5 games, rate 5 and 10 of each other count meet all eight level-0 goals;
            // Restart lets home show the red dot.
            GameManager.Record = 10;
            foreach (string key in new[] { "ATotalGame", "AMaxRate" })
            {
                PlayerPrefs.SetInt(key, 5);
            }
            foreach (string key in new[] { "AGoalNum", "AGood0", "AGood1", "AGood2", "AGood3" })
            {
                PlayerPrefs.SetInt(key, 10);
            }
            play.Restart();
            Assert.Contains("* Home/Anchor/AnchorML/Achievement/RedTip", play.Screen);

            play.Do("tap Home/Anchor/AnchorML/Achievement");
            string goals = play.Screen;
            for (int i = 0; i < 8; i++)
            {
                Assert.Contains("Achievement/Goal" + i + "/State/Text: 完成", goals);
            }
            Assert.Contains("Achievement/Goal0/Text: 最高分：10/10", goals);

            // Levelling up shows 50 gold and a ball, adds the 50 gold and ball 22, and Goal1 is in
            // progress again.
            play.Do("tap Achievement/LvUp");
            string reward = play.Screen;
            Assert.Contains("Reward2/Gold/Text: x50", reward);
            Assert.Contains("* Reward2/Ball/Image", reward);
            Assert.Equal(1, AchievementCtrl.AchieveLv);
            Assert.Equal(50, GameManager.Gold);
            Assert.True(PlayerPrefs.HasKey("Ball22"));
            Assert.Contains("Achievement/Goal1/State/Text: 进行中", reward);

            play.Do("tap Reward2/Close", "tap Achievement/Home");
            string home = play.Screen;
            // Home shows the new title, drops the red dot and unlocks the match button.
            Assert.Contains("Home/Anchor/AnchorML/Achievement/Title: 野球场高手", home);
            Assert.DoesNotContain("Achievement/RedTip", home);
            Assert.DoesNotContain("Home/Match/Lock", home);
        }
    }

    /// <summary>
    /// No level-up a goal short; the surplus carries over to the next level.
    /// </summary>
    [Fact]
    public void AchievementSurplusCarriesOver()
    {
        using (Play play = new Play())
        {
            // Only AGood3 at 9 is short of its 10, so Goal7 is in progress and LvUp does nothing.
            GameManager.Record = 30;
            string[] keys = { "ATotalGame", "AGoalNum", "AMaxRate", "AGood0", "AGood1", "AGood2", "AGood3" };
            int[] values = { 8, 13, 6, 11, 12, 14, 9 };
            for (int i = 0; i < keys.Length; i++)
            {
                PlayerPrefs.SetInt(keys[i], values[i]);
            }
            play.Do("tap Home/Anchor/AnchorML/Achievement");
            Assert.Contains("Achievement/Goal7/State/Text: 进行中", play.Screen);
            play.Do("tap Achievement/LvUp");
            Assert.Equal(0, AchievementCtrl.AchieveLv);
            Assert.DoesNotContain("[Reward2]", play.Screen);

            // At 10 the level goes up and each target is taken off: 8-5=3, 13-10=3, 11-10=1,
            // 12-10=2, 14-10=4, 10-10=0; AMaxRate stays 6 and Record stays 30.
            PlayerPrefs.SetInt("AGood3", 10);
            play.Do("tap Achievement/Home", "tap Home/Anchor/AnchorML/Achievement", "tap Achievement/LvUp");
            Assert.Equal(1, AchievementCtrl.AchieveLv);
            int[] left = { 3, 3, 6, 1, 2, 4, 0 };
            for (int i = 0; i < keys.Length; i++)
            {
                Assert.Equal(left[i], PlayerPrefs.GetInt(keys[i]));
            }
            Assert.Equal(30, GameManager.Record);
            // Goal1 shows the 3 carried games against the next target of 15.
            Assert.Contains("Achievement/Goal1/Text: 游戏次数：3/15", play.Screen);
        }
    }

    /// <summary>
    /// The bar refills to 7 s less 0.04 s a point, 3 s at least.
    /// </summary>
    [Fact]
    public void ArcadeBarShrinksWithScoreToThreeSeconds()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Play");
            // A score of 1 refills to 7 - 0.04 = 6.96 s, read on the goal frame.
            ScoreNow(play);
            Assert.InRange(GameCtrl.instance.LeftTime, 6.94f, 6.961f);
            play.Do("wait 1");
            // From 48 the second goal in a row adds 2, making 50; the refill is 7 - 2 = 5 s, and 1
            // s later the bar shows 4 of 5, 0.80.
            GameManager.CurrentScore = 48;
            ScoreNow(play);
            Assert.Equal(50, GameManager.CurrentScore);
            Assert.InRange(GameCtrl.instance.LeftTime, 4.98f, 5.001f);
            play.Do("wait 1");
            Assert.Contains("* Game/Time1/Bar fill 0.80", play.Screen);

            // From 150 the third goal adds 3, making 153; 7 - 6.12 = 0.88 is raised to the 3 s
            // floor, and 1 s later the bar shows 2 of 3, 0.66 or 0.67.
            GameManager.CurrentScore = 150;
            ScoreNow(play);
            Assert.Equal(153, GameManager.CurrentScore);
            Assert.InRange(GameCtrl.instance.LeftTime, 2.98f, 3.001f);
            play.Do("wait 1");
            Assert.Matches(@"\* Game/Time1/Bar fill 0\.6[67]", play.Screen);
        }
    }
}
