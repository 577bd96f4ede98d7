/*
 * Reward popup filled from the static GoldNum and BallID, which the purchase callbacks set before
 * opening it. A row shows only when its value is above zero, and OnDisable zeroes both and hides
 * the rows, so each opening shows only rewards set since the last close.
 */
using UnityEngine;
using UnityEngine.UI;

public class Reward2Ctrl : SceneCtrl
{
    public static int GoldNum = 0, BallID;
    public Image BallImg;
    public Text GoldText;

    public GameObject[] Reward;

    private void OnEnable()
    {
        if (BallID > 0)
        {
            BallImg.sprite = GameManager.instance.BallSp[BallID];
            Reward[0].SetActive(true);
        }
        if (GoldNum > 0)
        {
            GoldText.text = "x" + GoldNum;
            Reward[1].SetActive(true);
        }
    }

    private void OnDisable()
    {
        GoldNum = 0;
        BallID = 0;
        Reward[0].SetActive(false);
        Reward[1].SetActive(false);
    }

    public void Close()
    {
        AudioManager.Play(14, false);
        GameManager.instance.CloseScene(GameManager.SceneName.Reward2);
    }
}
