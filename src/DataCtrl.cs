/*
 * Shows the player's stored stats and a ranking made up from the best score. A score band picks a
 * random rank, which is persisted under "Rank". "RankRecord" stores the score the rank was made
 * for, so a new rank is rolled only when the record changes. AddData is the shared counter
 * increment: each event raises both a lifetime key and an "A"-prefixed copy, which the achievement
 * screen reduces on level-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataCtrl : SceneCtrl {
    private int Rank {
        get => PlayerPrefs.GetInt("Rank", 0);
        set => PlayerPrefs.SetInt("Rank", value);
    }

    /* *********************************************** 文本赋值 ************************************************ */

    public Text[] DataText;

    private void Awake() {
        CheckRank();
    }

    private void OnEnable() {
        DataText[0].text = PlayerPrefs.GetInt("TotalGame", 0).ToString();
        DataText[1].text = PlayerPrefs.GetInt("GoalNum", 0).ToString();
        DataText[2].text = PlayerPrefs.GetInt("Good0", 0).ToString();
        DataText[3].text = PlayerPrefs.GetInt("Good1", 0).ToString();
        DataText[4].text = PlayerPrefs.GetInt("Good2", 0).ToString();
        DataText[5].text = PlayerPrefs.GetInt("Good3", 0).ToString();
        DataText[6].text = PlayerPrefs.GetInt("MaxRate", 0).ToString();
        // The rank text is rewritten only when the record differs. Otherwise it keeps what
        // CheckRank set in Awake, which runs before the first OnEnable and has already stored
        // RankRecord.
        if (PlayerPrefs.GetInt("RankRecord", 0) != GameManager.Record) {
            //预留作为Rank滚动起点
            int temp = Rank;

            if (GameManager.Record <= 100) {
                Rank = Random.Range(50000, 100000);
            }else if (GameManager.Record <= 200) {
                Rank = Random.Range(10000, 49999);
            }else if (GameManager.Record <= 400) {
                Rank = Random.Range(5000, 9999);
            }else if (GameManager.Record <= 600) {
                Rank = Random.Range(1000, 4999);
            }else if (GameManager.Record <= 800) {
                Rank = Random.Range(500, 999);
            }else if (GameManager.Record <= 900) {
                Rank = Random.Range(100, 499);
            }else if (GameManager.Record <= 1000) {
                Rank = Random.Range(50, 99);
            }else {
                Rank = Random.Range(10, 49);
            }

            // A new record never shows a worse rank. For example, if the old rank is 8000 and the
            // roll is 9000, the rank becomes 8000 minus 0 to 80, giving 7920 to 8000.
            if (temp != 0 && Rank >= temp) {
                //如果连接文字后使用静态随机突变会导致排名大于预留数。
                Rank = temp - Random.Range(0, temp / 100 + 1);
            }

            DataText[7].text = Rank.ToString();
            PlayerPrefs.SetInt("RankRecord", GameManager.Record);
        }
    }

    /// <summary>
    /// Awake compares against -1, so a first run with a record of 0 still rolls a rank.
    /// </summary>
    private void CheckRank() {
        //检测历史最高分是否改变，若改变则改变Rank
        if (PlayerPrefs.GetInt("RankRecord", -1) != GameManager.Record) {
            //预留作为Rank滚动起点
            int temp = Rank;

            if (GameManager.Record <= 100) {
                Rank = Random.Range(50000, 100000);
            }else if (GameManager.Record <= 200) {
                Rank = Random.Range(10000, 49999);
            }else if (GameManager.Record <= 400) {
                Rank = Random.Range(5000, 9999);
            }else if (GameManager.Record <= 600) {
                Rank = Random.Range(1000, 4999);
            }else if (GameManager.Record <= 800) {
                Rank = Random.Range(500, 999);
            }else if (GameManager.Record <= 900) {
                Rank = Random.Range(100, 499);
            }else if (GameManager.Record <= 1000) {
                Rank = Random.Range(50, 99);
            }else {
                Rank = Random.Range(10, 49);
            }

            if (temp != 0 && Rank >= temp) {
                //如果连接文字后使用静态随机突变会导致排名大于预留数。
                Rank = temp - Random.Range(0, temp / 100 + 1);
            }

            PlayerPrefs.SetInt("RankRecord", GameManager.Record);
        }else {
            // With an unchanged record the rank drifts by up to 1% either way. For example, at
            // 5000 the step is -50 to 50.
            Rank += Random.Range(-Rank / 100, Rank / 100 + 1);
        }

        //根据分数确定排名范围
        if (GameManager.Record <= 100) {
            Rank = Mathf.Max(Rank, 50000);
        }else if (GameManager.Record <= 200) {
            Rank = Mathf.Max(Rank, 10000);
        }else if (GameManager.Record <= 400) {
            Rank = Mathf.Max(Rank, 5000);
        }else if (GameManager.Record <= 600) {
            Rank = Mathf.Max(Rank, 1000);
        }else if (GameManager.Record <= 800) {
            Rank = Mathf.Max(Rank, 500);
        }else if (GameManager.Record <= 900) {
            Rank = Mathf.Max(Rank, 100);
        }else if (GameManager.Record <= 1000) {
            Rank = Mathf.Max(Rank, 50);
        }else {
            Rank = Mathf.Max(Rank, 10);
        }

        DataText[7].text = Rank.ToString();
    }
    /// <summary>
    /// Nothing is counted while GameCtrl.bo_match is set.
    /// </summary>
    public static void AddData(string _name) {
        if (GameCtrl.bo_match) {
            return;
        }
        PlayerPrefs.SetInt(_name, PlayerPrefs.GetInt(_name, 0) + 1);
        PlayerPrefs.SetInt("A" + _name, PlayerPrefs.GetInt("A" + _name, 0) + 1);

    }
    public void Home() {
        AudioManager.Play(14);
        GameManager.instance.ChangeTo(GameManager.SceneName.Home);
    }
}
