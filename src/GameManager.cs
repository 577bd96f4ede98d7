using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Root of the scene: switches screens, keeps the player's saved data and starts the game.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    /// <summary>
    /// Screens in the order of Scenes; Game and Achievement are read by index.
    /// </summary>
    public enum SceneName
    {
        Home,
        Game = 1,
        Pause,
        Finish,
        Resurrection,
        Reward,
        Reward2,
        BuyBall,
        Shop,
        BallSkin,
        SceneSkin,
        Achievement = 11,
        Match,
        MatchFinish,
        Data,
        Redeen,
        Teach,
        GM
    }

    public enum BallSkill
    {
        None,
        DoubleScore,
        TripleScore,
        DoubleGold,
        TripleGold,
        AddTime,
        Heavy,
        Smaller,
        Resurrection
    }

    /// <summary>
    /// Skill and chance in percent of balls 14..38, as GameDataManager.BallSkill describes them.
    /// </summary>
    static readonly BallSkill[] Skills =
    {
        BallSkill.Heavy, BallSkill.DoubleScore, BallSkill.TripleGold, BallSkill.AddTime, BallSkill.Resurrection,
        BallSkill.Heavy, BallSkill.Smaller, BallSkill.DoubleScore, BallSkill.DoubleScore, BallSkill.TripleScore,
        BallSkill.Resurrection, BallSkill.DoubleGold, BallSkill.DoubleScore, BallSkill.Smaller, BallSkill.Heavy,
        BallSkill.TripleScore, BallSkill.TripleScore, BallSkill.AddTime, BallSkill.DoubleScore, BallSkill.Heavy,
        BallSkill.DoubleGold, BallSkill.TripleScore, BallSkill.Resurrection, BallSkill.TripleGold, BallSkill.Resurrection
    };
    static readonly int[] Chances =
    {
        10, 10, 10, 5, 100,
        5, 100, 8, 5, 5,
        100, 5, 10, 100, 5,
        8, 10, 5, 8, 5,
        5, 8, 100, 10, 100
    };

    public static SceneName CurrentScene;
    public static int ADTimes;
    public static int tjmini;
    public static System.Action GameStart, GameOver;

    static int currentScore, rate, rewardGold;

    public SceneCtrl[] Scenes;
    public Sprite[] BallSp, BGsp;
    public SpriteRenderer Ball, Background;
    public GameObject adObj, NoAdTip, ShakeOff;

    public static int Gold
    {
        get { return PlayerPrefs.GetInt("Gold", 0); }
        set
        {
            PlayerPrefs.SetInt("Gold", value);
            GameDataManager.CheckData(GameDataManager.DataStyle.Gold);
        }
    }

    public static int Record
    {
        get { return PlayerPrefs.GetInt("Record", 0); }
        set
        {
            PlayerPrefs.SetInt("Record", value);
            GameDataManager.CheckData(GameDataManager.DataStyle.Record);
        }
    }

    /// <summary>
    /// 0 is the arcade mode, 1 the timed mode.
    /// </summary>
    public static int Mode
    {
        get { return PlayerPrefs.GetInt("Mode", 0); }
        set
        {
            PlayerPrefs.SetInt("Mode", value);
            GameDataManager.CheckData(GameDataManager.DataStyle.Mode);
        }
    }

    public static int CurrentScore
    {
        get { return currentScore; }
        set
        {
            currentScore = value;
            GameDataManager.CheckData(GameDataManager.DataStyle.Score);
        }
    }

    /// <summary>
    /// Goals in a row.
    /// </summary>
    public static int Rate
    {
        get { return rate; }
        set
        {
            rate = value;
            GameDataManager.CheckData(GameDataManager.DataStyle.Rate);
        }
    }

    /// <summary>
    /// Gold earned in the current round.
    /// </summary>
    public static int RewardGold
    {
        get { return rewardGold; }
        set
        {
            rewardGold = value;
            GameDataManager.CheckData(GameDataManager.DataStyle.RewardGold);
        }
    }

    public static bool ShakePhone
    {
        get { return PlayerPrefs.GetInt("ShakePhone", 1) == 1; }
        set
        {
            PlayerPrefs.SetInt("ShakePhone", value ? 1 : 0);
            instance.ShakeOff.SetActive(!value);
        }
    }

    public static BallSkill CurrentSkill
    {
        get
        {
            int id = instance.CurrentBallID - 14;
            return id >= 0 && id < Skills.Length ? Skills[id] : BallSkill.None;
        }
    }

    /// <summary>
    /// Chance in percent that the equipped ball's skill fires.
    /// </summary>
    public static int SkillChance
    {
        get
        {
            int id = instance.CurrentBallID - 14;
            return id >= 0 && id < Chances.Length ? Chances[id] : 0;
        }
    }

    /// <summary>
    /// The equipped ball; the ball shown follows it.
    /// </summary>
    public int CurrentBallID
    {
        get { return PlayerPrefs.GetInt("CurrentBallID", 0); }
        set
        {
            PlayerPrefs.SetInt("CurrentBallID", value);
            Ball.sprite = BallSp[value];
        }
    }

    /// <summary>
    /// The chosen background; the background shown follows it.
    /// </summary>
    public int CurrentSceneID
    {
        get { return PlayerPrefs.GetInt("CurrentSceneID", 0); }
        set
        {
            PlayerPrefs.SetInt("CurrentSceneID", value);
            Background.sprite = BGsp[value];
        }
    }

    /// <summary>
    /// Number of owned balls.
    /// </summary>
    public int BallNum
    {
        get
        {
            int num = 0;
            for (int i = 0; i < BallSp.Length; i++)
            {
                if (PlayerPrefs.HasKey("Ball" + i))
                {
                    num++;
                }
            }
            return num;
        }
    }

    /// <summary>
    /// A random ball among 1..21 that is not owned yet, or 0 when all are owned.
    /// </summary>
    public int RandomUnLockBall
    {
        get
        {
            List<int> locked = new List<int>();
            for (int i = 1; i < 22; i++)
            {
                if (!PlayerPrefs.HasKey("Ball" + i))
                {
                    locked.Add(i);
                }
            }
            return locked.Count == 0 ? 0 : locked[Random.Range(0, locked.Count)];
        }
    }

    /// <summary>
    /// Tall screens, twice as high as wide or more, use the alternate layouts.
    /// </summary>
    public bool IsQuan
    {
        get { return (float)Screen.height / Screen.width >= 2; }
    }

    void Awake()
    {
        instance = this;
        LanguageManager.Init();
        GameDataManager.Init();
        // The first launch owns the basketball and the city background.
        if (!PlayerPrefs.HasKey("Ball0"))
        {
            PlayerPrefs.SetInt("Ball0", 0);
        }
        if (!PlayerPrefs.HasKey("Scene0"))
        {
            PlayerPrefs.SetInt("Scene0", 0);
        }
        ADTimes = PlayerPrefs.GetInt("ADTimes", 0);
        CurrentBallID = CurrentBallID;
        CurrentSceneID = CurrentSceneID;
        ShakeOff.SetActive(!ShakePhone);
        NoAdTip.SetActive(false);
        TJCfg.WaitForData(() => TJCfg.adOpen = !IsNoAD());
    }

    void Start()
    {
        TjminiCon.instance.StartShow();
        ChangeTo(SceneName.Home);
    }

    /// <summary>
    /// Closes every screen and opens s.
    /// </summary>
    public void ChangeTo(SceneName s)
    {
        foreach (SceneCtrl scene in Scenes)
        {
            scene.CloseScene();
        }
        CurrentScene = s;
        OpenScene(s);
    }

    /// <summary>
    /// Opens s over the screens already open.
    /// </summary>
    public void OpenScene(SceneName s)
    {
        Scenes[(int)s].OpenScene();
    }

    public void CloseScene(SceneName s)
    {
        Scenes[(int)s].CloseScene();
    }

    public static bool IsNoAD()
    {
        return PlayerPrefs.HasKey("NoAD");
    }

    public static void RemoveAD()
    {
        PlayerPrefs.SetInt("NoAD", 1);
        TJCfg.adOpen = false;
    }

    public static bool IsGiftPackage(string id)
    {
        return PlayerPrefs.GetString("GiftPackage" + id, "false") == "true";
    }

    public static void SetGiftPackage(string id, string value)
    {
        PlayerPrefs.SetString("GiftPackage" + id, value);
    }

    public static void TriggerGameStart()
    {
        if (GameStart != null)
        {
            GameStart();
        }
    }

    public static void TriggerGameOver()
    {
        if (GameOver != null)
        {
            GameOver();
        }
    }

    /// <summary>
    /// Shows the no-ad notice for a moment.
    /// </summary>
    public IEnumerator ShowNoAd()
    {
        NoAdTip.SetActive(true);
        yield return new WaitForSecondsRealtime(1.5f);
        NoAdTip.SetActive(false);
    }

    /// <summary>
    /// Hides the cross-promotion panel.
    /// </summary>
    public void CloseTJ()
    {
        adObj.SetActive(false);
    }
}
