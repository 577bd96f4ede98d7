/*
 * Holds static game tables: names for balls, scenes, titles and matches, plus ball prices, Ticket
 * values, a ball order, achievement targets and match targets, all filled by the static
 * constructor. Init translates the four name arrays in place through LanguageManager, so it has to
 * run before those names are shown. BallSkill maps a ball id to its translated skill text.
 * CheckData passes a DataStyle on to whatever handlers are attached to Check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameDataManager
{
    /// <summary>
    /// Runs once, before any static member is first used. The name arrays filled here hold source
    /// strings until Init replaces them.
    /// </summary>
    static GameDataManager()
    {
        // Has 39 entries at indexes 0 to 38, which is the same range of values that BallOrder
        // lists.
        GameDataManager.BallName = new string[]
        {
            "篮球",
            "红蓝",
            "黄色",
            "保龄球",
            "蓝色",
            "灰色",
            "蓝糖果",
            "纯色",
            "亮色",
            "篮筐",
            "绿色",
            "红糖果",
            "枫叶",
            "十字",
            "公牛",
            "火箭",
            "美国",
            "鹰球",
            "棒球",
            "面包球",
            "森林狼",
            "灰熊",
            "太阳",
            "橄榄球",
            "绿糖果",
            "太极",
            "沙滩球",
            "脸谱",
            "斯伯丁",
            "大师球",
            "NBA",
            "足球",
            "红叶",
            "排球",
            "欧赛球",
            "网球",
            "精灵球",
            "1号球",
            "F球"
        };
        // Has only 22 entries, in three tiers: 7 at 100, 8 at 200 and 7 at 300. Any index of 22 or
        // more is out of range.
        GameDataManager.BallPrice = new int[]
        {
            100,
            100,
            100,
            100,
            100,
            100,
            100,
            200,
            200,
            200,
            200,
            200,
            200,
            200,
            200,
            300,
            300,
            300,
            300,
            300,
            300,
            300
        };
        // Five entries, at indexes 0 to 4.
        GameDataManager.SceneName = new string[]
        {
            "城市",
            "沙滩",
            "操场",
            "夜景",
            "科技馆"
        };
        // Nine entries, the same count as the rows of AchieveTarget.
        GameDataManager.Title = new string[]
        {
            "野球场菜鸟",
            "野球场高手",
            "CBA球员",
            "国家队球员",
            "NBA饮水机",
            "NBA球员",
            "全明星球员",
            "超级巨星",
            "时代开创者"
        };
        // Seven entries, the same length as Ticket and as each row of MatchTarget.
        GameDataManager.MatchName = new string[]
        {
            "中国大学生联赛",
            "男子篮球甲级联赛",
            "亚洲锦标赛",
            "欧洲锦标赛",
            "NBA联赛",
            "世界篮球锦标赛",
            "奥运会篮球比赛"
        };
        // Rises by 100 per index, from 400 at index 0 to 1000 at index 6.
        GameDataManager.Ticket = new int[]
        {
            400,
            500,
            600,
            700,
            800,
            900,
            1000
        };
        // A permutation of 0 to 38 in which each value appears once: 30, then 14 to 21, 38, 22 to
        // 29, 31 to 37, and 13 down to 0. For example, BallOrder[0] is 30 and BallOrder[9] is 38.
        GameDataManager.BallOrder = new int[]
        {
            30,
            14,
            15,
            16,
            17,
            18,
            19,
            20,
            21,
            38,
            22,
            23,
            24,
            25,
            26,
            27,
            28,
            29,
            31,
            32,
            33,
            34,
            35,
            36,
            37,
            13,
            12,
            11,
            10,
            9,
            8,
            7,
            6,
            5,
            4,
            3,
            2,
            1,
            0
        };
        // Nine rows of eight values each, read as AchieveTarget[row][col]. Every column rises from
        // one row to the next. For example, column 0 runs 10, 20, 40 up to 400, and column 3 runs
        // 5 to 13.
        GameDataManager.AchieveTarget = new List<List<int>>
        {
            new List<int>
            {
                10,
                5,
                10,
                5,
                10,
                10,
                10,
                10
            },
            new List<int>
            {
                20,
                15,
                30,
                6,
                30,
                30,
                20,
                20
            },
            new List<int>
            {
                40,
                30,
                60,
                7,
                40,
                40,
                30,
                30
            },
            new List<int>
            {
                80,
                40,
                110,
                8,
                50,
                50,
                40,
                40
            },
            new List<int>
            {
                120,
                50,
                150,
                9,
                60,
                60,
                50,
                50
            },
            new List<int>
            {
                240,
                60,
                180,
                10,
                70,
                70,
                60,
                60
            },
            new List<int>
            {
                300,
                70,
                210,
                11,
                80,
                80,
                70,
                70
            },
            new List<int>
            {
                350,
                80,
                240,
                12,
                90,
                90,
                80,
                80
            },
            new List<int>
            {
                400,
                90,
                270,
                13,
                100,
                100,
                90,
                90
            }
        };
        // Seven rows of seven values each. Within a row the values never fall. For example, row 0
        // runs 20 to 150 and row 6 runs 1, 1, 1, 2, 2, 2, 3. Rows 2 and 3 are identical.
        GameDataManager.MatchTarget = new int[][]
        {
            new int[]
            {
                20,
                30,
                40,
                50,
                70,
                100,
                150
            },
            new int[]
            {
                10,
                15,
                20,
                25,
                30,
                35,
                40
            },
            new int[]
            {
                5,
                6,
                7,
                8,
                9,
                10,
                11
            },
            new int[]
            {
                5,
                6,
                7,
                8,
                9,
                10,
                11
            },
            new int[]
            {
                2,
                3,
                4,
                5,
                6,
                7,
                8
            },
            new int[]
            {
                2,
                2,
                3,
                3,
                4,
                4,
                5
            },
            new int[]
            {
                1,
                1,
                1,
                2,
                2,
                2,
                3
            }
        };
    }

    /// <summary>
    /// Replaces each entry of BallName, SceneName, Title and MatchName with
    /// LanguageManager.Translate applied to its current text. Afterward the arrays hold only the
    /// translated strings. The numeric tables are left unchanged.
    /// </summary>
    public static void Init()
    {
        for (int i = 0; i < GameDataManager.BallName.Length; i++)
        {
            GameDataManager.BallName[i] = LanguageManager.Translate(GameDataManager.BallName[i]);
        }
        for (int j = 0; j < GameDataManager.SceneName.Length; j++)
        {
            GameDataManager.SceneName[j] = LanguageManager.Translate(GameDataManager.SceneName[j]);
        }
        for (int k = 0; k < GameDataManager.Title.Length; k++)
        {
            GameDataManager.Title[k] = LanguageManager.Translate(GameDataManager.Title[k]);
        }
        for (int l = 0; l < GameDataManager.MatchName.Length; l++)
        {
            GameDataManager.MatchName[l] = LanguageManager.Translate(GameDataManager.MatchName[l]);
        }
    }

    /// <summary>
    /// Calls every handler subscribed to Check with _ds. When no handler is attached it does
    /// nothing, so callers need no null check of their own.
    /// </summary>
    public static void CheckData(GameDataManager.DataStyle _ds)
    {
        if (GameDataManager.Check != null)
        {
            GameDataManager.Check(_ds);
        }
    }

    /// <summary>
    /// Chooses skill text only for ids 14 to 38, and several ids share the same text (18, 24, 36
    /// and 38, for example). Any other id, including 0 to 13, gets string.Empty. Whatever text is
    /// chosen is passed through LanguageManager.Translate before being returned.
    /// </summary>
    public static string BallSkill(int _id)
    {
        string text;
        switch (_id)
        {
            case 14:
                text = "撞击到蓝板后篮球的重力增加。10%的概率直接进球框。";
                break;
            case 15:
                text = "进球时有10%概率出现双倍积分。";
                break;
            case 16:
                text = "游戏中10%的概率获得金币的时候三倍。";
                break;
            case 17:
                text = "游戏中投中篮球后5%的概率上方倒计时时间增加5秒。";
                break;
            case 18:
                text = "游戏中失败时，可以复活一次继续游戏。";
                break;
            case 19:
                text = "撞击到蓝板后篮球的重力增加。5%的概率直接进球框。";
                break;
            case 20:
                text = "游戏中投中空心球后，篮球缩小四分之一的体积。持续时间10秒。";
                break;
            case 21:
                text = "进球时有8%概率出现双倍积分。";
                break;
            case 22:
                text = "进球时有5%概率出现双倍积分。";
                break;
            case 23:
                text = "进球时有5%概率出现三倍积分。";
                break;
            case 24:
                text = "游戏中失败时，可以复活一次继续游戏。";
                break;
            case 25:
                text = "游戏中5%的概率获得金币的时候加倍。";
                break;
            case 26:
                text = "进球时有10%概率出现双倍积分。";
                break;
            case 27:
                text = "游戏中投中空心球后，篮球缩小四分之一的体积。持续时间10秒。";
                break;
            case 28:
                text = "撞击到蓝板后篮球的重力增加。5%的概率直接进球框。";
                break;
            case 29:
                text = "进球时有8%概率出现三倍积分。";
                break;
            case 30:
                text = "进球时有10%概率出现三倍积分。";
                break;
            case 31:
                text = "游戏中投中篮球后5%的概率上方倒计时时间增加5秒。";
                break;
            case 32:
                text = "进球时有8%概率出现双倍积分。";
                break;
            case 33:
                text = "撞击到蓝板后篮球的重力增加。5%的概率直接进球框。";
                break;
            case 34:
                text = "游戏中5%的概率获得金币的时候加倍。";
                break;
            case 35:
                text = "进球时有8%概率出现三倍积分。";
                break;
            case 36:
                text = "游戏中失败时，可以复活一次继续游戏。";
                break;
            case 37:
                text = "游戏中10%的概率获得金币的时候三倍。";
                break;
            case 38:
                text = "游戏中失败时，可以复活一次继续游戏。";
                break;
            default:
                text = string.Empty;
                break;
        }
        return LanguageManager.Translate(text);
    }

    /// <summary>
    /// Init overwrites this array in place, so its contents depend on whether Init has already run.
    /// </summary>
    public static string[] BallName;

    public static int[] BallPrice;

    public static string[] SceneName;

    public static string[] Title;

    public static string[] MatchName;

    public static int[] Ticket;

    public static int[] BallOrder;

    public static List<List<int>> AchieveTarget;

    public static int[][] MatchTarget;

    /// <summary>
    /// A public field, so any code can add or remove handlers, or replace the whole list.
    /// </summary>
    public static Action<GameDataManager.DataStyle> Check;

    public enum DataStyle
    {
        Score,
        Rate,
        Record,
        Mode,
        Gold,
        RewardGold,
        AchieveTitle
    }
}
