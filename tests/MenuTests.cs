/*
 * Drives the game end to end through a Play harness. Each test seeds PlayerPrefs and calls Restart
 * so the game starts again with them. It then sends scripted commands to Play.Do: "tap" a path,
 * "swipe" between two screen points, "type" into a field, or "wait" some seconds. Afterwards it
 * checks the text dump in Play.Screen, static state on GameManager and GameCtrl, and the saved
 * PlayerPrefs keys. The helpers build on one another: Start seeds level and gold, EnterMatch walks
 * from home into a paid match, and FailMatch misses and uses WaitFor to poll the screen until the
 * result appears. A purchase goes through only after PaidForTests is set; several tests check that
 * an earlier tap leaves nothing bought.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Waits in steps of half a second until the screen shows text, for at most the given seconds.
    /// </summary>
    private static string WaitFor(Play play, string text, float seconds)
    {
        // The screen is checked before each wait, so the loop returns at once when the text is
        // already there. With 30 seconds it issues at most 60 waits of 0.5. It returns the last
        // screen whether or not the text appeared, so callers must assert on it themselves.
        for (float t = 0; t < seconds && !play.Screen.Contains(text); t += 0.5f)
        {
            play.Do("wait 0.5");
        }
        return play.Screen;
    }

    /// <summary>
    /// A new run whose saved data starts at the given achievement level and gold.
    /// </summary>
    private static Play Start(int achieveLv, int gold)
    {
        // The prefs are written before Restart so the restarted game reads these values. The Play
        // is returned open, and each caller owns it in a using block.
        Play play = new Play();
        PlayerPrefs.SetInt("AchieveLv", achieveLv);
        PlayerPrefs.SetInt("Gold", gold);
        play.Restart();
        return play;
    }

    /// <summary>
    /// From home: opens the tournament screen, starts the current level and pays the ticket.
    /// </summary>
    private static void EnterMatch(Play play)
    {
        // The three taps run in the given order in one Do call. Confirm only matters when Start
        // opened the ticket board, which is the first-entry case set up by the callers with fresh
        // saves and 1000 gold.
        play.Do("tap Home/Match", "tap Match/Start", "tap Match/TicketBoard/Confirm");
    }

    /// <summary>
    /// A throw that misses, then waits for the clock to run out and the match result.
    /// </summary>
    private static string FailMatch(Play play)
    {
        // The result is not shown until the clock runs out, so this waits up to 30 seconds.
        // Callers check the returned screen for the failure title.
        play.Miss();
        return WaitFor(play, "[MatchFinish]", 30);
    }

    /// <summary>Tournaments are locked by title; a level's goal is shown and reaching it wins the level.</summary>
    [Fact]
    public void TournamentLockedByTitleThenALevelIsWon()
    {
        using (Play play = new Play())
        {
            // With no saved achievement level, the tournament button only shows its unlock tip and
            // no Match screen opens.
            play.Do("tap Home/Match");
            Assert.Contains("Home/Match/Tips: 成就达到野球场高手后解锁", play.Screen);
            Assert.DoesNotContain("[Match]", play.Screen);

            // AchieveLv 1 unlocks tournaments and 1000 gold covers the ticket. Restart makes the
            // game read both.
            PlayerPrefs.SetInt("AchieveLv", 1);
            PlayerPrefs.SetInt("Gold", 1000);
            play.Restart();
            Assert.DoesNotContain("Home/Match/Lock", play.Screen);
            // The second tournament can be browsed at this level, but tapping its start opens no
            // ticket board.
            play.Do("tap Home/Match", "tap Match/Right");
            Assert.Contains("Match/Title: 男子篮球甲级联赛", play.Screen);
            Assert.Contains("Match/Start/Text: 等级不足", play.Screen);
            play.Do("tap Match/Start");
            Assert.DoesNotContain("TicketBoard", play.Screen);

            play.Do("tap Match/Left");
            Assert.Contains("Match/Title: 中国大学生联赛", play.Screen);
            play.Do("tap Match/Start");
            Assert.Contains("Match/TicketBoard/Text: 每日首次进入比赛需要扣除400金币", play.Screen);
            // Paying the ticket leaves 1000 - 400 = 600 gold, and the first level's goal is a
            // score of 20.
            play.Do("tap Match/TicketBoard/Confirm");
            Assert.Equal(600, GameManager.Gold);
            Assert.Contains("Game/Match/Goal: 游戏得分：20", play.Screen);
            // Each Score is a scoring throw. The loop stops as soon as the finish screen appears,
            // after at most 10 throws.
            for (int i = 0; i < 10 && !play.Screen.Contains("[MatchFinish]"); i++)
            {
                play.Score();
            }
            Assert.Contains("MatchFinish/Title: 闯关成功", play.Screen);
            play.Do("tap MatchFinish/Back");
            Assert.Contains("* Match/Levels/Lv1/Current", play.Screen);
            // Winning level 0 stores Match0 = 1, and the current-level marker has moved to Lv1.
            Assert.Equal(1, PlayerPrefs.GetInt("Match0"));
            // The next level's goal is its type's row, in this tournament's column.
            play.Do("tap Match/Start");
            Assert.Contains("Game/Match/Goal: 总投中数：10", play.Screen);
        }
    }

    /// <summary>Rules: the ticket is charged once a day; a failed level rolls back unless it was saved with 20 gold.</summary>
    [Fact]
    public void TicketOnceADayAndFailureRollsBackUnlessSaved()
    {
        using (Play play = Start(2, 1000))
        {
            // Match0 and Match1 at 1 put both tournaments past their first level. AchieveLv 2 lets
            // the second tournament be entered, which the first test shows is refused at level 1.
            PlayerPrefs.SetInt("Match0", 1);
            PlayerPrefs.SetInt("Match1", 1);
            play.Restart();
            play.Do("tap Home/Match", "tap Match/Left", "tap Match/Save");
            Assert.Contains("Match/SaveBoard/Text: 你想要花费20金币或者观看广告，保存当前进度么？", play.Screen);
            // The gold save costs 20 (1000 → 980), sets MatchSave0 to 1 and dims the save button.
            play.Do("tap Match/SaveBoard/Gold");
            Assert.Equal(980, GameManager.Gold);
            Assert.Equal(1, PlayerPrefs.GetInt("MatchSave0"));
            Assert.Contains("[Match/Save] (dim)", play.Screen);

            // The day's first entry charges 400: 980 → 580.
            play.Do("tap Match/Start", "tap Match/TicketBoard/Confirm");
            Assert.Equal(580, GameManager.Gold);
            Assert.Contains("Game/Match/Goal: 总投中数：", play.Screen);
            // Because the level was saved, failing it keeps Match0 at 1 instead of rolling it
            // back.
            Assert.Contains("MatchFinish/Title: 闯关失败", FailMatch(play));
            Assert.Equal(1, PlayerPrefs.GetInt("Match0"));

            // A second entry on the same day opens the game straight away and charges nothing, so
            // gold stays at 580.
            play.Do("tap MatchFinish/Back", "tap Match/Start");
            Assert.Contains("[Game]", play.Screen);
            Assert.Equal(580, GameManager.Gold);
            play.Do("tap Game/Pause", "tap Pause/Home");

            // The second tournament is charged separately even though the first one's ticket was
            // paid today: 580 → 80, a fee of 500. Unsaved, its failure rolls Match1 back from 1 to
            // 0 and the marker returns to Lv0.
            play.Do("tap Home/Match", "tap Match/Right");
            Assert.Contains("Match/Title: 男子篮球甲级联赛", play.Screen);
            play.Do("tap Match/Start", "tap Match/TicketBoard/Confirm");
            Assert.Equal(80, GameManager.Gold);
            Assert.Contains("MatchFinish/Title: 闯关失败", FailMatch(play));
            Assert.Equal(0, PlayerPrefs.GetInt("Match1"));
            play.Do("tap MatchFinish/Back");
            Assert.Contains("* Match/Levels/Lv0/Current", play.Screen);
        }
    }

    /// <summary>Rules: with too little gold the ticket board and the gold save send to the shop's gold page; a video still saves.</summary>
    [Fact]
    public void TooLittleGoldSendsToTheShopAndAVideoStillSaves()
    {
        using (Play play = Start(1, 10))
        {
            // Ten gold is less than both the ticket and the 20-gold save. Match0 = 1 puts the
            // level marker on Lv1.
            PlayerPrefs.SetInt("Match0", 1);
            play.Restart();
            // The shop is first left on its Balls tab. Landing on the Coins tab later therefore
            // shows that the redirect picked that page, not the last tab used.
            play.Do("tap Home/Shop", "tap Shop/Tabs/Balls", "tap Shop/Home", "tap Home/Match", "tap Match/Start");
            Assert.Contains("Match/TicketBoard/Warning: 金币不足,点击确认前往商店", play.Screen);
            // With too little gold, Confirm opens the shop instead of charging: gold stays at 10
            // and no Ticket0 key is written.
            play.Do("tap Match/TicketBoard/Confirm");
            Assert.Contains("(x) Shop/Tabs/Coins", play.Screen);
            Assert.Contains("[Shop/Free]", play.Screen);
            Assert.Equal(10, GameManager.Gold);
            Assert.False(PlayerPrefs.HasKey("Ticket0"));

            // The gold save with too little gold also lands in the shop and stores nothing.
            play.Do("tap Shop/Home", "tap Home/Match", "tap Match/Save", "tap Match/SaveBoard/Gold");
            Assert.Contains("[Shop]", play.Screen);
            Assert.Equal(10, GameManager.Gold);
            Assert.Equal(0, PlayerPrefs.GetInt("MatchSave0"));

            // The video save needs no gold. It sets MatchSave0, marks Lv1 as saved and closes the
            // save board.
            play.Do("tap Shop/Home", "tap Home/Match", "tap Match/Save", "tap Match/SaveBoard/Video");
            Assert.Equal(1, PlayerPrefs.GetInt("MatchSave0"));
            Assert.Contains("* Match/Levels/Lv1/Saved", play.Screen);
            Assert.DoesNotContain("SaveBoard", play.Screen);
        }
    }

    /// <summary>A finished tournament gives its gold and ball once.</summary>
    [Fact]
    public void FinishedTournamentGivesItsRewardOnce()
    {
        using (Play play = Start(1, 0))
        {
            // Match0 = 7 is enough for the first tournament's start button to show its finished
            // text and for the reward's red tip to appear.
            PlayerPrefs.SetInt("Match0", 7);
            play.Restart();
            play.Do("tap Home/Match", "tap Match/Left");
            Assert.Contains("Match/Start/Text: 已完成", play.Screen);
            Assert.Contains("* Match/Reward/RedTip", play.Screen);
            // The first claim gives 100 gold and ball 31. The second tap gives nothing more, the
            // red tip is gone and no reward window opens.
            play.Do("tap Match/Reward");
            Assert.Contains("Reward2/Gold/Text: x100", play.Screen);
            Assert.Equal(100, GameManager.Gold);
            Assert.True(PlayerPrefs.HasKey("Ball31"));
            play.Do("tap Reward2/Close", "tap Match/Reward");
            Assert.Equal(100, GameManager.Gold);
            Assert.DoesNotContain("RedTip", play.Screen);
            Assert.DoesNotContain("[Reward2]", play.Screen);
        }
    }

    /// <summary>The ticket pass, once paid, removes the daily fee.</summary>
    [Fact]
    public void TicketPassRemovesTheFeeOncePaid()
    {
        using (Play play = Start(1, 1000))
        {
            // Without payment the pass button stays on screen and no Gift1 key is saved.
            play.Do("tap Home/Match", "tap Match/Start", "tap Match/TicketBoard/Pass");
            Assert.Contains("[Match/TicketBoard/Pass]", play.Screen);
            Assert.False(PlayerPrefs.HasKey("Gift1"));

            // Once paid, the board closes and the next Start goes straight into the level with
            // gold still at 1000, so no ticket was charged.
            tj.sdk.UCGameSaSdk.Act.PaidForTests = true;
            play.Do("tap Match/TicketBoard/Pass");
            Assert.DoesNotContain("TicketBoard", play.Screen);
            play.Do("tap Match/Start");
            Assert.Contains("Game/Match/Goal: 游戏得分：20", play.Screen);
            Assert.Equal(1000, GameManager.Gold);
        }
    }

    /// <summary>After a failure the suggested ball is offered; paid, it is owned, equipped and saves progress.</summary>
    [Fact]
    public void SuggestedBallBoughtAfterAFailure()
    {
        using (Play play = Start(1, 1000))
        {
            EnterMatch(play);
            string screen = FailMatch(play);
            Assert.Contains("MatchFinish/Title: 闯关失败", screen);
            // The offer is either ball 17 or ball 18. The tip with the name that the shop test
            // shows for ball 17 picks 17, and any other tip picks 18. The next assert then checks
            // the tip against BallName for the chosen id.
            int ball = screen.Contains("使用鹰球，过关更简单！") ? 17 : 18;
            Assert.Contains("MatchFinish/Offer/Tip: 使用" + GameDataManager.BallName[ball] + "，过关更简单！", screen);

            // An unpaid buy leaves the ball unowned and the offer still open.
            play.Do("tap MatchFinish/Offer/Buy");
            Assert.False(PlayerPrefs.HasKey("Ball" + ball));
            Assert.Contains("[MatchFinish/Offer/Buy]", play.Screen);

            tj.sdk.UCGameSaSdk.Act.PaidForTests = true;
            // Paid, the buy makes the ball owned and equipped, saves the level (MatchSave0 = 1)
            // and closes the offer.
            play.Do("wait 1", "tap MatchFinish/Offer/Buy");
            Assert.True(PlayerPrefs.HasKey("Ball" + ball));
            Assert.Equal(ball, GameManager.instance.CurrentBallID);
            Assert.Equal(1, PlayerPrefs.GetInt("MatchSave0"));
            Assert.DoesNotContain("MatchFinish/Offer", play.Screen);
        }
    }

    /// <summary>The shop's tabs, a gold pack above 3 removes ads, and gift packs.</summary>
    [Fact]
    public void ShopSellsGoldAndGiftPacks()
    {
        using (Play play = new Play())
        {
            // Payment is on from the start, so Gold6 goes through at once: 1000 gold, and no-ads
            // is turned on.
            tj.sdk.UCGameSaSdk.Act.PaidForTests = true;
            play.Do("tap Home/Shop", "tap Shop/Page0/Gold6");
            Assert.Contains("Reward2/Gold/Text: x1000", play.Screen);
            Assert.Equal(1000, GameManager.Gold);
            Assert.True(GameManager.IsNoAD());

            // The Packs tab hides page 0. Pack0 then adds 300 gold (1000 → 1300) and ball 38 and
            // is removed from the page, while Pack1 stays.
            play.Do("tap Reward2/Close", "tap Shop/Tabs/Packs");
            Assert.Contains("(x) Shop/Tabs/Packs", play.Screen);
            Assert.DoesNotContain("Shop/Page0", play.Screen);
            play.Do("wait 1", "tap Shop/Page2/Pack0");
            Assert.Equal(1300, GameManager.Gold);
            Assert.True(PlayerPrefs.HasKey("Ball38"));
            Assert.DoesNotContain("[Shop/Page2/Pack0]", play.Screen);
            Assert.Contains("[Shop/Page2/Pack1]", play.Screen);
        }
    }

    /// <summary>Free coins by video give 20 each, five at most, counted across restarts.</summary>
    [Fact]
    public void FreeCoinsByVideoStopAtFive()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Shop", "tap Shop/Tabs/Balls", "tap Shop/Tabs/Coins");
            // Five videos at 20 gold each give 100, after which the Free button is gone.
            for (int i = 0; i < 5; i++)
            {
                play.Do("tap Shop/Free");
            }
            Assert.Equal(100, GameManager.Gold);
            Assert.DoesNotContain("Shop/Free", play.Screen);

            // The count survives Restart: the button stays hidden and ADTimes reads 5.
            play.Restart();
            play.Do("tap Home/Shop", "tap Shop/Tabs/Balls", "tap Shop/Tabs/Coins");
            Assert.DoesNotContain("Shop/Free", play.Screen);
            Assert.Equal(5, GameManager.ADTimes);
        }
    }

    /// <summary>A ball tile equips an owned ball; a locked one shows the buy button, which owns it once paid.</summary>
    [Fact]
    public void ShopBallTilesChooseAndBuy()
    {
        using (Play play = new Play())
        {
            // A Ball1 key gives ball 1. Tile numbers are not ball ids: tile #37 is ball 1, tile #4
            // is ball 17, and tile #38 is the ball in use at start.
            PlayerPrefs.SetInt("Ball1", 0);
            play.Do("tap Home/Shop", "tap Shop/Tabs/Balls");
            Assert.Contains("Shop/Page1/Content/BallTile(Clone)#38/Button/Text: 使用中", play.Screen);
            Assert.Contains("Shop/Page1/Content/BallTile(Clone)#37/Button/Text: 已拥有", play.Screen);
            play.Do("tap Shop/Page1/Content/BallTile(Clone)#37/Button");
            Assert.Equal(1, GameManager.instance.CurrentBallID);
            Assert.Contains("Shop/Page1/Content/BallTile(Clone)#37/Button/Text: 使用中", play.Screen);
            Assert.Contains("Shop/Page1/Content/BallTile(Clone)#38/Button/Text: 已拥有", play.Screen);

            // Tapping a locked tile shows its name and a buy button but does not equip it, so ball
            // 1 stays current.
            play.Do("tap Shop/Page1/Content/BallTile(Clone)#4/Button");
            Assert.Contains("Shop/Page1/Show/Name: 鹰球", play.Screen);
            Assert.Contains("[Shop/Page1/Show/Buy]", play.Screen);
            Assert.Equal(1, GameManager.instance.CurrentBallID);
            play.Do("tap Shop/Page1/Show/Buy");
            // The unpaid buy adds nothing. After PaidForTests the ball is owned and equipped, tile
            // #4 shows it in use, and the buy button goes away.
            Assert.False(PlayerPrefs.HasKey("Ball17"));

            tj.sdk.UCGameSaSdk.Act.PaidForTests = true;
            play.Do("wait 1", "tap Shop/Page1/Show/Buy");
            Assert.True(PlayerPrefs.HasKey("Ball17"));
            Assert.Equal(17, GameManager.instance.CurrentBallID);
            Assert.Contains("Shop/Page1/Content/BallTile(Clone)#4/Button/Text: 使用中", play.Screen);
            Assert.DoesNotContain("[Shop/Page1/Show/Buy]", play.Screen);
        }
    }

    /// <summary>The background page tells how to unlock a locked background and leaving on an unlocked one picks it.</summary>
    [Fact]
    public void ShopBackgroundPage()
    {
        using (Play play = Start(1, 0))
        {
            // At AchieveLv 1, background tile #2 is locked and tile #1 is not.
            play.Do("tap Home/Shop", "tap Shop/Tabs/Backgrounds");
            Assert.Contains("* Shop/Page3/Scroll/Content/SceneTile(Clone)#2/Lock", play.Screen);
            Assert.DoesNotContain("SceneTile(Clone)#1/Lock", play.Screen);
            // Two right-to-left swipes of 300 pixels reach locked tile #2 and its unlock tip. One
            // swipe back reaches tile #1, and leaving the shop there makes scene 1 current.
            play.Do("swipe 600 640 300 640", "wait 1", "swipe 600 640 300 640", "wait 1");
            Assert.Contains("Shop/Page3/Tip: 达到CBA球员等级解锁", play.Screen);
            play.Do("swipe 300 640 600 640", "wait 1");
            Assert.DoesNotContain("Shop/Page3/Tip", play.Screen);
            play.Do("tap Shop/Home");
            Assert.Equal(1, GameManager.instance.CurrentSceneID);
        }
    }

    /// <summary>The ball carousel has 39 balls; an owned one is equipped and Choose on it starts a game with it.</summary>
    [Fact]
    public void BallPickerEquipsAnOwnedBallAndPlays()
    {
        using (Play play = new Play())
        {
            PlayerPrefs.SetInt("Ball1", 0);
            play.Do("tap Home/Balls");
            Assert.Contains("BallSkin/Num: 2/39", play.Screen);
            Assert.Contains("BallSkin/Name: 篮球", play.Screen);
            // Two swipes land on a locked ball. Choose on it leaves ball 0 equipped and keeps the
            // picker open.
            play.Do("swipe 600 640 300 640", "wait 1", "swipe 600 640 300 640", "wait 1");
            Assert.Contains("BallSkin/Name: 黄色", play.Screen);
            Assert.Contains("* BallSkin/Lock", play.Screen);
            play.Do("tap BallSkin/Choose");
            Assert.Equal(0, GameManager.instance.CurrentBallID);
            Assert.Contains("[BallSkin]", play.Screen);

            // One swipe back lands on owned ball 1, which the first Choose equips. bo_match is set
            // before the second Choose to check that starting a game from here clears it; the game
            // then shows Ball1's sprite.
            play.Do("swipe 300 640 600 640", "wait 1");
            Assert.Contains("BallSkin/Name: 红蓝", play.Screen);
            Assert.Contains("BallSkin/Choose/Text: 选择", play.Screen);
            play.Do("tap BallSkin/Choose");
            Assert.Equal(1, GameManager.instance.CurrentBallID);
            GameCtrl.bo_match = true;
            play.Do("tap BallSkin/Choose");
            Assert.Contains("[Game]", play.Screen);
            Assert.False(GameCtrl.bo_match);
            Assert.Equal("Ball1", GameManager.instance.Ball.sprite.name);
        }
    }

    /// <summary>The background carousel has 5 backgrounds; an unlocked one is chosen, a locked one can't be.</summary>
    [Fact]
    public void BackgroundPickerChoosesOnlyUnlocked()
    {
        using (Play play = Start(1, 0))
        {
            play.Do("tap Home/Backgrounds");
            // The carousel content under the SceneSkin screen's controller has 5 children, one per
            // background.
            Assert.Equal(5, GameManager.instance.Scenes[(int)GameManager.SceneName.SceneSkin].GetComponent<SceneSkinCtrl>().Content.childCount);
            Assert.Contains("SceneSkin/Name: 城市", play.Screen);
            Assert.Contains("* SceneSkin/Scroll/Content/SceneTile(Clone)#2/Lock", play.Screen);
            Assert.DoesNotContain("SceneTile(Clone)#1/Lock", play.Screen);
            // One swipe reaches background 1. Choosing it makes scene 1 current and sets the BG1
            // background sprite.
            play.Do("swipe 600 640 300 640", "wait 1");
            Assert.Contains("SceneSkin/Name: 沙滩", play.Screen);
            play.Do("tap SceneSkin/Choose");
            Assert.Equal(1, GameManager.instance.CurrentSceneID);
            Assert.Equal("BG1", GameManager.instance.Background.sprite.name);

            // The next background is locked. Its tip shows, and Choose leaves scene 1 current with
            // the picker still open.
            play.Do("swipe 600 640 300 640", "wait 1");
            Assert.Contains("SceneSkin/Tip: 收集10颗篮球解锁", play.Screen);
            play.Do("tap SceneSkin/Choose");
            Assert.Equal(1, GameManager.instance.CurrentSceneID);
            Assert.Contains("[SceneSkin]", play.Screen);

            // Going back to the unlocked background with bo_match set checks that Choose then
            // starts a game and clears the flag.
            GameCtrl.bo_match = true;
            play.Do("swipe 300 640 600 640", "wait 1", "tap SceneSkin/Choose");
            Assert.Contains("[Game]", play.Screen);
            Assert.False(GameCtrl.bo_match);
        }
    }

    /// <summary>After a round the statistics show its games and goals and a rank from the best score.</summary>
    [Fact]
    public void StatisticsShowARankFromTheBestScore()
    {
        using (Play play = new Play())
        {
            // Data is opened and closed before the round, which has two scoring throws. WaitFor
            // allows 30 seconds for the round to end.
            play.Do("tap Home/Data", "tap Data/Home", "tap Home/Play");
            play.Score();
            play.Score();
            WaitFor(play, "[Finish]", 30);
            play.Do("tap Finish/Home", "tap Home/Data");
            string screen = play.Screen;
            Assert.Contains("Data/Games: 1", screen);
            Assert.Contains("Data/Goals: 2", screen);
            // Two goals make a low best score, which is expected in the 50000–99999 band.
            int rank = ReadRank(screen);
            Assert.InRange(rank, 50000, 99999);
        }
    }

    /// <summary>The rank the statistics screen shows.</summary>
    private static int ReadRank(string screen)
    {
        // Takes the text after the label up to the next newline. For example, "Data/Rank: 61234\n"
        // gives 61234.
        int start = screen.IndexOf("Data/Rank: ") + "Data/Rank: ".Length;
        return int.Parse(screen.Substring(start, screen.IndexOf('\n', start) - start));
    }

    /// <summary>Rule: the rank range for a few record values.</summary>
    [Fact]
    public void RankBandsFollowTheRecord()
    {
        using (Play play = new Play())
        {
            // Each row is a record, the lowest rank and a bound. The check uses bound - 1 as its
            // inclusive top, so a record of 150 expects 10000–49998 and 2000 expects 10–48. Higher
            // records give lower ranks.
            int[][] bands = { new[] { 150, 10000, 49999 }, new[] { 500, 1000, 4999 }, new[] { 950, 50, 99 }, new[] { 2000, 10, 49 } };
            foreach (int[] band in bands)
            {
                // For each row the record is set directly on GameManager and the Data screen is
                // reopened, so the rank is read fresh.
                GameManager.Record = band[0];
                play.Do("tap Home/Data");
                Assert.InRange(ReadRank(play.Screen), band[1], band[2] - 1);
                play.Do("tap Data/Home");
            }
        }
    }

    /// <summary>A redeem code gives its gold and ball.</summary>
    [Fact]
    public void RedeemCodeGivesItsReward()
    {
        using (Play play = new Play())
        {
            // Code AFKTL42 gives 200 gold and ball 11.
            play.Do("tap Home/Redeem", "type Redeen/Input AFKTL42", "tap Redeen/OK");
            Assert.Contains("Redeen/Info/Text: 恭喜，你获得 / 200金币 / 红糖果皮肤", play.Screen);
            Assert.Equal(200, GameManager.Gold);
            Assert.True(PlayerPrefs.HasKey("Ball11"));
        }
    }

    /// <summary>Rules: redeem codes: each prefix's reward, a repeat, a number out of range, an empty field, a wrong prefix.</summary>
    [Fact]
    public void RedeemCodeRules()
    {
        using (Play play = new Play())
        {
            play.Do("tap Home/Redeem");
            // The rejected codes are number 0, number 5001, empty, an unknown prefix and a prefix
            // with no number. Since 1 and 5000 are accepted below, numbers must lie in 1..5000.
            foreach (string code in new[] { "AFKTL0", "AFKTL5001", "", "XYZ42", "AFKTL" })
            {
                play.Do("type Redeen/Input " + code, "tap Redeen/OK");
                Assert.Contains("Redeen/Prompt: 兑换码错误！", play.Screen);
                Assert.DoesNotContain("Redeen/Info", play.Screen);
                play.Do("wait 1.5");
            }
            Assert.Equal(0, GameManager.Gold);

            // Prefix i pairs with ball balls[i]. Even i uses number 1 and odd i uses 5000, the two
            // ends of the range. Each code adds 200, so after step i gold is 200 * (i + 1), which
            // is 1600 after all 8.
            string[] prefixes = { "AFKTL", "BFKTL", "CFKTL", "FKBSball", "FKBBball", "ABSLL", "BBSLL", "CBSLL" };
            int[] balls = { 11, 3, 33, 1, 17, 13, 31, 9 };
            for (int i = 0; i < prefixes.Length; i++)
            {
                play.Do("type Redeen/Input " + prefixes[i] + (i % 2 == 0 ? "1" : "5000"), "tap Redeen/OK", "tap Redeen/Info/OK");
                Assert.True(PlayerPrefs.HasKey("Ball" + balls[i]), prefixes[i]);
                Assert.Equal(200 * (i + 1), GameManager.Gold);
            }

            // A new number with the already used prefix BFKTL counts as a repeat: no gold is added
            // and it stays at 1600.
            play.Do("type Redeen/Input BFKTL77", "tap Redeen/OK");
            Assert.Contains("Redeen/Info/Text: 你已经兑换过了", play.Screen);
            Assert.Equal(1600, GameManager.Gold);
        }
    }

    /// <summary>The sound and vibration switches show their Off marks and are saved.</summary>
    [Fact]
    public void SoundAndVibrationSwitchesAreSaved()
    {
        using (Play play = new Play())
        {
            Assert.DoesNotContain("Home/Sound/Off", play.Screen);
            Assert.DoesNotContain("Home/ShakePhone/Off", play.Screen);
            // Both switches start on. Tapping them shows their Off marks and sets
            // AudioListener.volume to 0.
            play.Do("tap Home/Sound", "tap Home/ShakePhone");
            Assert.Contains("* Home/Sound/Off", play.Screen);
            Assert.Contains("* Home/ShakePhone/Off", play.Screen);
            Assert.Equal(0f, AudioListener.volume);

            // After Restart both are still off and ShakePhone is false, so both were saved.
            // Tapping again restores volume 1.
            play.Restart();
            Assert.Contains("* Home/Sound/Off", play.Screen);
            Assert.Contains("* Home/ShakePhone/Off", play.Screen);
            Assert.False(GameManager.ShakePhone);
            play.Do("tap Home/Sound", "tap Home/ShakePhone");
            Assert.DoesNotContain("Home/Sound/Off", play.Screen);
            Assert.DoesNotContain("Home/ShakePhone/Off", play.Screen);
            Assert.Equal(1f, AudioListener.volume);
        }
    }

    /// <summary>Remove-ads on home: unpaid leaves the banner, paid removes ads for good.</summary>
    [Fact]
    public void RemoveAdsOnHomeNeedsPayment()
    {
        using (Play play = new Play())
        {
            Assert.Contains("[Home/RemoveAd]", play.Screen);
            // An unpaid remove-ads tap leaves ads on, and the game then shows a banner, which is
            // seen in the Play log.
            play.Do("tap Home/RemoveAd", "tap Home/Play");
            Assert.False(GameManager.IsNoAD());
            Assert.Contains("AdsProvider.ShowAD banner", play.Log.ToString());
            play.Do("wait 1", "tap Game/Pause", "tap Pause/Home");

            tj.sdk.UCGameSaSdk.Act.PaidForTests = true;
            play.Do("tap Home/RemoveAd");
            Assert.True(GameManager.IsNoAD());
            // Once paid, the button is gone after Restart. The log is cleared so the check after a
            // game and pause sees only new ad calls.
            play.Restart();
            Assert.DoesNotContain("Home/RemoveAd", play.Screen);
            play.Log.GetStringBuilder().Clear();
            play.Do("tap Home/Play", "wait 1", "tap Game/Pause");
            Assert.DoesNotContain("AdsProvider.ShowAD", play.Log.ToString());
        }
    }

    /// <summary>The same screens read in English on an English system and in Chinese otherwise.</summary>
    [Fact]
    public void TextsFollowTheSystemLanguage()
    {
        // Each row holds the system language name, then the expected home, tournament title, start
        // and ticket texts.
        string[][] cases =
        {
            new[] { "English", "Home/Play/Text: Play", "Match/Title: China College League", "Match/Start/Text: Start", "Match/TicketBoard/Text: Your first entry each day costs 400 coins" },
            new[] { "ChineseSimplified", "Home/Play/Text: 开始游戏", "Match/Title: 中国大学生联赛", "Match/Start/Text: 开始", "Match/TicketBoard/Text: 每日首次进入比赛需要扣除400金币" }
        };
        foreach (string[] texts in cases)
        {
            // A fresh Play is made for each language from its enum name. AchieveLv 1 and Restart
            // unlock tournaments before the texts are checked.
            using (Play play = new Play((SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), texts[0])))
            {
                PlayerPrefs.SetInt("AchieveLv", 1);
                play.Restart();
                Assert.Contains(texts[1], play.Screen);
                play.Do("tap Home/Match");
                Assert.Contains(texts[2], play.Screen);
                Assert.Contains(texts[3], play.Screen);
                play.Do("tap Match/Start");
                Assert.Contains(texts[4], play.Screen);
            }
        }
    }
}
