/*
 * Runs one round of the shooting game. StartGame resets state; the class then counts down the
 * clock, shows the active backboard, flashes score tips and skill labels, shakes the camera on
 * each score and decides where the round ends. The LeftTime setter is the hub: Update lowers it
 * each frame while bo_readtime is true, and the setter redraws the timer, locks or frees ball
 * control, slows time at zero and calls GameOver once the value drops below -2.5. Static members
 * such as Progress and GetScore go through the instance that Awake sets. Mode 0 uses a shrinking
 * bar and mode 1 a 60-second clock that score tips extend.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

public class GameCtrl : SceneCtrl
{
    public static GameCtrl instance;

    public Transform MainCamera;
    public GameObject BallObj;
    public GameObject Mode1Time, Mode2Time;
    public Backboard[] Backboard;
    public Image TimeImg, BlackImg;
    public Text SpecialTip, TipRate, Ttime, TAddTime, TSkill;
    /// <summary>
    /// Counts uses of the Resurrection ball skill this round; GameOver only allows the skill while
    /// this is 0.
    /// </summary>
    public static int SkillResurrectionNum;
    public static bool readtime;
    public static int progress;
    public static bool bo_match;
    /// <summary>
    /// Invoked at the end of GetScore, after the camera shake starts, if any handler is attached.
    /// </summary>
    public static System.Action GetScoreEvent;
    /// <summary>
    /// Record snapshot taken in StartGame; FinishCtrl compares the final score with it to choose
    /// the new-record banner.
    /// </summary>
    public static int StartRecord;
    public int currentdirection;
    public float lefttime;

    string LanguageContent;
    
    #region MatchVar
    public GameObject MatchObj;
    public GameObject ScoreObj;
    public Text[] MatchText;
    #endregion

    string _event, _event2;

    public ParticleSystem NewRecord;

    /// <summary>
    /// 当前进度
    /// </summary>
    public static int Progress
    {
        // Every set rewrites the match progress label, and in match mode reaching MatchTarget ends
        // the match as a success. StartGame sets it to 0, so instance and MatchText must already
        // be assigned.
        set
        {
            progress = value;
            instance.MatchText[1].text = LanguageManager.Translate("当前进度：") + progress;
            if (progress >= MatchCtrl.MatchTarget && bo_match)
            {
                instance.GameFinish(true);
            }
        }
        get
        {
            return progress;
        }
    }

    public static bool bo_readtime
    {
        get
        {
            return readtime;
        }
        set
        {
            // Pausing or resuming the clock also pauses or resumes RotationCtrl, which keeps both
            // flags equal.
            RotationCtrl.bo_rotation = value;
            readtime = value;
        }
    }

    public int CurrentDirection
    {
        get
        {
            return currentdirection;
        }
        set
        {
            currentdirection = value;
            // -1 shows board 0, 1 shows board 1, and any other value hides both.
            if (value == -1)
            {
                Backboard[0].Appear();
                Backboard[1].Disappear();
            }
            else if (value == 1)
            {
                Backboard[1].Appear();
                Backboard[0].Disappear();
            }
            else
            {
                Backboard[0].Disappear();
                Backboard[1].Disappear();
            }
        }
    }

    public float LeftTime
    {
        get
        {
            return lefttime;
        }
        set
        {
            if (GameManager.Mode == 0)
            {
                // In mode 0's last 2.5 seconds the warning animation plays. A new colour tween
                // starts only when none is running, so the bar alternates between red (r = 1) and
                // orange (r about 0.98) and flashes.
                if (value >= 0 && value <= 2.5f)
                {
                    if(!Mode1Time.GetComponent<Animation>().isPlaying)
                    {
                        Mode1Time.GetComponent<Animation>().Play();
                    }
                    if (!DOTween.IsTweening(TimeImg))
                    {
                        if (TimeImg.color.r != 1)
                        {
                            TimeImg.DOColor(new Color32(255, 43, 56, 255), 0.15f);
                        }
                        else
                        {
                            TimeImg.DOColor(new Color32(250, 150, 0, 255), 0.1f);
                        }
                    }
                }
                else if (TimeImg.color.r != 18 / 255f)
                {
                    if (DOTween.IsTweening(TimeImg))
                    {
                        TimeImg.DOKill();
                    }
                    TimeImg.color = new Color32(18, 254, 247, 255);
                }
                // The fill is the share of the full time for the current score, where full time is
                // StartTime minus 0.04 per point, never below 3. With StartTime 7 and score 50 the
                // full time is 5, so 2.5 seconds fills half; from score 100 on it stays 3.
                TimeImg.fillAmount = Mathf.Max(0, value / Mathf.Max(StartTime - GameManager.CurrentScore * 0.04f, 3));
            }
            else if (value >= 0)
            {
                // Mode 1 shows whole minutes and seconds, e.g. 75.4 becomes 01:15; negative values
                // leave the last text.
                Ttime.text = ((int)value / 60).ToString("00") + ":" + ((int)value % 60).ToString("00");
            }

            // Positive time clears the dark overlay and lets the player throw.
            if (value > 0)
            {
                if (BlackImg.color.a != 0)
                {
                    BlackImg.DOFade(0, 0.2f);
                }
                BallCtrl.bo_control = true;
            }
            else
            {
                BallCtrl.bo_control = false;
                // The timeScale check plays the sound and applies the slow-down only on the first
                // frame at or below zero; GameOver sets the scale back to 1.
                if (Time.timeScale == 1)
                {
                    AudioManager.Play(6);
                    Time.timeScale = 0.6f;
                }
                if (BlackImg.color.a == 0)
                {
                    BlackImg.DOFade(180f / 255, 1);
                }
            }
            lefttime = value;
            // Update stops lowering the value once it is under -2.5, so GameOver runs once per
            // expiry. Because deltaTime is scaled, the 2.5-second grace lasts about 4.2 real
            // seconds at timeScale 0.6.
            if (value < -2.5f)
            {
                GameOver();
            }
        }
    }

    private void Awake()
    {
        instance = this;
        // The overlay width scales with CameraCtrl.ScreenWidth at 200 units per 720, so 1080 gives
        // 300.
        BlackImg.transform.SetLocalScaleX(CameraCtrl.ScreenWidth * 200 / 720);
        if (LanguageManager.LanguageID == 1)
        {
            // Language 1 uses a fixed added-time label; other languages keep the label set in the
            // scene.
            TAddTime.text = "+1's";
        }
        LanguageContent = LanguageManager.Translate("火！");

        if (GameManager.instance.IsQuan)
        {
            // With IsQuan set, both timer displays move to local y = 551.
            Mode1Time.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x, Vector3.one.y + 550, Vector3.one.z);
            Mode2Time.GetComponent<RectTransform>().localPosition = new Vector3(Vector3.one.x, Vector3.one.y + 550, Vector3.one.z);
        }
    }

    private void OnEnable()
    {
        // Both popup labels start fully transparent and only appear when AddTime or ShowSkill
        // raises their alpha.
        TAddTime.color = new Color(1, 1, 1, 0);
        TSkill.color = new Color(1, 1, 0, 0);
        StartGame();

        // Match mode swaps the score display for the target and progress panel.
        if (bo_match)
        {
            MatchText[0].text = LanguageManager.Translate(MatchCtrl.GT.ToString() + "：") + MatchCtrl.MatchTarget;
            MatchObj.SetActive(true);
            ScoreObj.SetActive(false);
        }
        else
        {
            MatchObj.SetActive(false);
            ScoreObj.SetActive(true);
        }
    }


    private void OnDisable()
    {
        // A shake cut short by disabling would leave the camera offset, so its tweens are killed
        // and it is put back at (0, 0, -10).
        MainCamera.DOKill();
        MainCamera.position = new Vector3(0, 0, -10);
        Mode1Time.transform.localScale = Vector3.one;
    }

    private void Update()
    {
        // The -2.5 lower limit stops the countdown once the setter has called GameOver.
        if (LeftTime >= -2.5f && bo_readtime)
        {
            LeftTime -= Time.deltaTime;
        }
    }

    void GameOver()
    {
        // Undoes the slow motion applied when time reached zero.
        Time.timeScale = 1;
        // The Resurrection ball skill revives the player for free once per round, before the match
        // or normal endings are considered.
        if (GameManager.CurrentSkill == GameManager.BallSkill.Resurrection && SkillResurrectionNum == 0)
        {
            ShowSkill(GameManager.BallSkill.Resurrection);
            SkillResurrectionNum++;
            Resurrection();
            Umeng.GA.FinishLevel("level0");
            TJGA.FinishLevel("level0");
        }
        else if (bo_match)
        {
            GameFinish(false);
        }
        else
        {
            GameManager.TriggerGameOver();

            // The ad-based resurrection offer needs all of these: not yet used this round, a score
            // of at least 50, a score within 20 of the record, and ads on. With record 80, a score
            // of 65 qualifies and 55 does not.
            if (ResurrectionCtrl.bo_Resurrection && GameManager.CurrentScore >= 50 && GameManager.Record - GameManager.CurrentScore <= 20 && !GameManager.IsNoAD())
            {
                GameManager.instance.OpenScene(GameManager.SceneName.Resurrection);
            }
            else
            {
                GameManager.instance.OpenScene(GameManager.SceneName.Finish);
            }
        }

    }
    
    public void GameFinish(bool success)
    {
        // The clock is stopped and normal speed restored before the match result screen opens,
        // with the outcome passed through MatchFinish.bo_success.
        bo_readtime = false;
        MatchFinish.bo_success = success;
        Time.timeScale = 1;
        GameManager.instance.OpenScene(GameManager.SceneName.MatchFinish);
    }

    public void StartGame()
    {
        AudioManager.Play(2);
        // Goes through the Progress setter, which also resets the match label.
        Progress = 0;
        StartRecord = GameManager.Record;
        BlackImg.color = new Color(1, 1, 1, 0);
        // Each round gets a fresh resurrection offer, and SkillResurrectionNum below restores the
        // free skill revive.
        ResurrectionCtrl.bo_Resurrection = true;

        SkillResurrectionNum = 0;
        // The clock stays paused here; LeftTime is set below but only counts down once bo_readtime
        // is turned on.
        bo_readtime = false;
        GameManager.RewardGold = 0;
        GameManager.CurrentScore = 0;
        GameManager.Rate = 0;
        Ttime.text = string.Empty;
        TimeImg.fillAmount = 0;
        Mode1Time.SetActive(false);
        Mode2Time.SetActive(false);
        if (GameManager.Mode == 0)
        {
            // Mode 0 starts with StartTime seconds (7 unless changed) and mode 1 with 60; a
            // positive LeftTime also fades out the overlay and enables ball control.
            LeftTime = StartTime;
            Mode1Time.SetActive(true);
            TJGA.EventBegin("mode_Arcade");
        }
        else
        {
            LeftTime = 60;
            Mode2Time.SetActive(true);
            TJGA.EventBegin("mode_Time");
        }
        BallObj.SetActive(true);
        GameManager.TriggerGameStart();
        // Random.Range(0, 2) yields 0 or 1, so a round without an active board gets side -1 or 1.
        if (CurrentDirection == 0)
        {
            CurrentDirection = Random.Range(0, 2) * 2 - 1;
        }

        // Ball IDs 0 to 38 map to an analytics event name; any other ID keeps the name from the
        // previous round.
        switch (GameManager.instance.CurrentBallID)
        {
            case 0:
                _event = "use_BASKETBALL";
                break;
            case 1:
                _event = "use_RED_AND_BLUE";
                break;
            case 2:
                _event = "use_YELLOW";
                break;
            case 3:
                _event = "use_BOWLING_BALL";
                break;
            case 4:
                _event = "use_BLUE";
                break;
            case 5:
                _event = "use_GRAY";
                break;
            case 6:
                _event = "use_BLUE_CANDY";
                break;
            case 7:
                _event = "use_PURITY";
                break;
            case 8:
                _event = "use_BRIGHT";
                break;
            case 9:
                _event = "use_BASKETRY";
                break;
            case 10:
                _event = "use_GREEN";
                break;
            case 11:
                _event = "use_RED_CANDY";
                break;
            case 12:
                _event = "use_MAPLE_LEAVES";
                break;
            case 13:
                _event = "use_CROSS";
                break;
            case 14:
                _event = "use_CHI";
                break;
            case 15:
                _event = "use_HOU";
                break;
            case 16:
                _event = "use_U.S.A";
                break;
            case 17:
                _event = "use_EAGLE";
                break;
            case 18:
                _event = "use_BASEBALL";
                break;
            case 19:
                _event = "use_BREADBALL";
                break;
            case 20:
                _event = "use_MIN";
                break;
            case 21:
                _event = "use_MEM";
                break;
            case 22:
                _event = "use_SUN";
                break;
            case 23:
                _event = "use_RUGBY";
                break;
            case 24:
                _event = "use_GREEN_CANDY";
                break;
            case 25:
                _event = "use_Tai_Chi";
                break;
            case 26:
                _event = "use_BEACH_BALL";
                break;
            case 27:
                _event = "use_Peking_Opera_Mask";
                break;
            case 28:
                _event = "use_SPALDING";
                break;
            case 29:
                _event = "use_MASTERBALL";
                break;
            case 30:
                _event = "use_NBA";
                break;
            case 31:
                _event = "use_FOOTBALL";
                break;
            case 32:
                _event = "use_RED_LEAVES";
                break;
            case 33:
                _event = "use_VOLLEYBALL";
                break;
            case 34:
                _event = "use_THE_EUROPEAN_CUP_BALL";
                break;
            case 35:
                _event = "use_TENNIS_BALL";
                break;
            case 36:
                _event = "use_FAIRY_BALL";
                break;
            case 37:
                _event = "use_NUMBER_1";
                break;
            case 38:
                _event = "use_F_BALL";
                break;
        }
        TJGA.Event(_event);
        // Scene IDs 0 to 4 choose the background event; any other ID reuses the previous name.
        switch (GameManager.instance.CurrentSceneID)
        {
            case 0:
                _event2 = "background_city";
                break;
            case 1:
                _event2 = "background_beach";
                break;
            case 2:
                _event2 = "background_stadium";
                break;
            case 3:
                _event2 = "background_night";
                break;
            case 4:
                _event2 = "background_cosmos";
                break;
        }
        TJGA.Event(_event2);
    }

    public void Resurrection()
    {
        AudioManager.Play(2);
        // Clearing this hides the ad-based resurrection offer for the rest of the round.
        ResurrectionCtrl.bo_Resurrection = false;
        BlackImg.DOFade(0, 0.2f);
        // The clock stays paused until bo_readtime is set again.
        bo_readtime = false;
        GameManager.Rate = 0;
        Ttime.text = string.Empty;
        TimeImg.fillAmount = 0;
        if (GameManager.Mode == 0)
        {
            // The restored time equals the bar's full time for the current score, so the mode-0
            // bar starts full; mode 1 gets 15 seconds.
            LeftTime = Mathf.Max(3, StartTime - GameManager.CurrentScore * 0.04f);
        }
        else
        {
            LeftTime = 15;
        }

        if (CurrentDirection == 0)
        {
            CurrentDirection = Random.Range(0, 2) * 2 - 1;
        }
        BallObj.SetActive(true);

    }

    public void SetTip(string _tip)
    {
        // The tip starts off-screen at x = -1000, slides to 0 over 0.4 s, holds 0.7 s, then slides
        // out to 1000.
        SpecialTip.transform.SetLocalPositionX(-1000);
        SpecialTip.text = _tip;
        // Multipliers of 5 or more get the text cached in Awake as a prefix, those above 1 and
        // below 5 show only the number, and 1 or less clears the label.
        if (GameManager.Rate > 1)
        {
            if (GameManager.Rate >= 5)
            {
                TipRate.text = LanguageContent + GameManager.Rate.ToString() + "x";
            }
            else
            {
                TipRate.text = GameManager.Rate.ToString() + "x";
            }
        }
        else
        {
            TipRate.text = string.Empty;
        }
        SpecialTip.transform.DOLocalMoveX(0, 0.4f).OnComplete(delegate ()
        {
            SpecialTip.transform.DOLocalMoveX(1000, 0.4f).SetDelay(0.7f);
        });

        // In mode 1 each tip shown while time remains adds one second.
        if (GameManager.Mode == 1)
        {
            if (LeftTime > 0)
            {
                AddTime();
            }
        }
    }

    public void AddTime()
    {
        LeftTime += 1;

        // The popup appears at full alpha, then fades out over 0.2 s after a 0.5 s delay.
        TAddTime.color = new Color(1, 1, 1, 1);
        TAddTime.DOFade(0, 0.2f).SetDelay(0.5f);
    }

    public static void GetScore()
    {
        // The shake is a 0.2-unit jump in a random direction, and each later step flips and halves
        // it (0.2, -0.1, 0.05) before easing back to the rest position.
        float angle = Random.Range(0, 360);
        Vector3 dir = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0) * 0.2f;
        dir.z = -10;
        instance.MainCamera.DOMove(dir, 0.1f).SetEase(Ease.OutQuad).OnComplete(delegate ()
        {
            // Multiplying by -0.5 also changes z (-10 becomes 5), so z is reset to -10 after each
            // step.
            dir *= -0.5f;
            dir.z = -10;
            instance.MainCamera.DOMove(dir, 0.3f).OnComplete(delegate ()
            {
                dir *= -0.5f;
                dir.z = -10;
                instance.MainCamera.DOMove(dir, 0.3f).OnComplete(delegate ()
                {
                    instance.MainCamera.DOMove(new Vector3(0, 0, -10), 0.3f);
                });
            });
        });
        if (GetScoreEvent != null)
        {
            GetScoreEvent();
        }
    }

    public void BreakRecord()
    {
        SpecialTip.text = LanguageManager.Translate("新纪录！");
        NewRecord.Play();
    }

    /// <summary>
    /// Arcade starting time in seconds, also the base from which 0.04 s per point is taken for the
    /// bar's full time and the revive time.
    /// </summary>
    public static float StartTime = 7;
    public void ShowSkill(GameManager.BallSkill _BS)
    {
        string str = string.Empty;
        switch (_BS)
        {
            case GameManager.BallSkill.AddTime:
                str = "时间增加";
                break;
            case GameManager.BallSkill.DoubleScore:
                str = "双倍积分";
                break;
            case GameManager.BallSkill.TripleScore:
                str = "三倍积分";
                break;
            case GameManager.BallSkill.Resurrection:
                str = "继续战斗";
                break;
            case GameManager.BallSkill.Heavy:
                str = "地心引力";
                break;
            case GameManager.BallSkill.Smaller:
                str = "球体变小";
                break;
            case GameManager.BallSkill.DoubleGold:
                str = "双倍金币";
                break;
            case GameManager.BallSkill.TripleGold:
                str = "三倍金币";
                break;
        }
        // A skill without a case translates an empty key. The label is then shown yellow at full
        // alpha and fades over 0.2 s after a 1 s delay.
        TSkill.text = LanguageManager.Translate(str);
        TSkill.color = new Color(1, 1, 0, 1);
        TSkill.DOFade(0, 0.2f).SetDelay(1);
    }

    public void Pause()
    {
        // Pausing is refused once time is at or below zero, during the grace period before
        // GameOver.
        if (LeftTime <= 0) { return; }
        if (bo_match)
        {
            TJGA.Event("suspend");
        }
        else
        {
            TJGA.Event("Ordinary_pause");
        }
        GameManager.instance.OpenScene(GameManager.SceneName.Pause);
    }
}
