using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Redeem-code screen. A code is one of the prefixes in infos plus a number. The prefix picks the
/// reward, the number must parse to 1..5000, and each reward type is granted only once per save.
/// </summary>
public class GiftPackageCtrl : SceneCtrl 
{
    public Text promptText;
    public InputField inputField;
    public Text infiText;
    public GameObject incentPanel;

    /// <summary>
    /// Prefixes are matched as substrings, so their order matters: the first one found in the
    /// else-if chain below decides the reward type.
    /// </summary>
    string[] infos = new string[]
    {
        "AFKTL", "BFKTL","CFKTL",
        "FKBSball","FKBBball",
        "ABSLL","BBSLL","CBSLL"
    };

    void Awake()
    {
        promptText.text = "请在下方输入兑换码";
    }
    private void OnEnable()
    {
        promptText.text = "请在下方输入兑换码";
    }
    /// <summary>
    /// Clears the input so the screen opens empty next time.
    /// </summary>
    private void OnDisable()
    {
        inputField.text = string.Empty;
    }
    

    public void CheckPassword()
    {
        string s1 = inputField.text;
        bool bo = false;

        // Any prefix found anywhere in the input passes this check. The loop keeps going after a
        // hit, and later hits change nothing.
        for (int i = 0; i < infos.Length; i++)
        {
            if ( s1.Contains(infos[i])  )    
            {
                bo = true;
            }
        }
        
        if (!bo)
        {
            StartCoroutine(PromitText("兑换码错误！"));
            return;
        }

        string removeStr;
        string notationStr;

        // removeStr is the reward type. notationStr is the input with every copy of the matched
        // prefix removed, so the prefix followed by "42" leaves "42".
        if (s1.Contains(infos[0]))
        {
            removeStr = "1";                                 // 类型
            notationStr = s1.Replace(infos[0], string.Empty);// 数字
        }
        else if (s1.Contains(infos[1]))
        {
            removeStr = "2";                                 // 类型
            notationStr = s1.Replace(infos[1], string.Empty);// 数字
        }
        else if (s1.Contains(infos[2]))
        {
            removeStr = "3";                                 // 类型
            notationStr = s1.Replace(infos[2], string.Empty);// 数字
        }
        else if (s1.Contains(infos[3]))
        {
            removeStr = "4";                                 // 类型
            notationStr = s1.Replace(infos[3], string.Empty);// 数字
        }
        else if (s1.Contains(infos[4]))
        {
            removeStr = "5";                                 // 类型
            notationStr = s1.Replace(infos[4], string.Empty);// 数字
        }
        else if (s1.Contains(infos[5]))
        {
            removeStr = "6";                                 // 类型
            notationStr = s1.Replace(infos[5], string.Empty);// 数字
        }
        else if (s1.Contains(infos[6]))
        {
            removeStr = "7";                                 // 类型
            notationStr = s1.Replace(infos[6], string.Empty);// 数字
        }
        else if (s1.Contains(infos[7]))
        {
            removeStr = "8";                                 // 类型
            notationStr = s1.Replace(infos[7], string.Empty);// 数字
        }
        else if (s1.Contains(infos[8]))
        {
            removeStr = "9";                                 // 类型
            notationStr = s1.Replace(infos[8], string.Empty);// 数字
        }
        else
        {
            removeStr = string.Empty;
            notationStr = string.Empty;
        }

        int gerUIdData;

        try
        {
            // int.Parse throws on an empty string, non-digits, surrounding spaces or values beyond
            // int range, and every one of these ends in the error prompt.
            gerUIdData = int.Parse(notationStr);
        }
        catch (System.Exception e)
        {
            StartCoroutine(PromitText("兑换码错误！"));
            Debug.Log("兑换码数字错误"+e);
            return;
        }
        
        // The number is only range-checked and never stored, so every value from 1 to 5000 gives
        // the same reward. The once-only flag is kept per reward type, not per code.
        if (gerUIdData >= 1 && gerUIdData <= 5000)
        {
            switch (removeStr)
            {
                case "1":
                    if (!GameManager.IsGiftPackage(removeStr + "1"))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage("11", "true");

                        // Writing a Ball key marks that skin as owned. The match rewards use the
                        // same key pattern.
                        PlayerPrefs.SetInt("Ball11", 0);
                        StartCoroutine(PromitText("恭喜，兑换成功"));

                        ShowInfo("恭喜，你获得\n200金币\n红糖果皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "2":
                    // Redeemed types are remembered through SetGiftPackage. A second try only
                    // shows the already-redeemed panel and grants nothing.
                    if (!GameManager.IsGiftPackage(removeStr))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");

                        PlayerPrefs.SetInt("Ball3", 0);
                        GameManager.SetGiftPackage(removeStr, "true");
                        StartCoroutine(PromitText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n保龄球皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "3":
                    if (!GameManager.IsGiftPackage(removeStr))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");

                        GameManager.SetGiftPackage(removeStr, "true");
                        PlayerPrefs.SetInt("Ball33", 0);
                        StartCoroutine(PromitText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n排球皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "4":
                    if (!GameManager.IsGiftPackage(removeStr))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(removeStr, "true");
                        PlayerPrefs.SetInt("Ball1", 0);
                        StartCoroutine(PromitText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n红蓝皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "5":
                    if (!GameManager.IsGiftPackage(removeStr))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(removeStr, "true");
                        PlayerPrefs.SetInt("Ball17", 0);
                        StartCoroutine(PromitText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n鹰球皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "6":
                    if (!GameManager.IsGiftPackage(removeStr))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(removeStr, "true");
                        PlayerPrefs.SetInt("Ball13", 0);
                        StartCoroutine(PromitText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n十字皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "7":
                    if (!GameManager.IsGiftPackage(removeStr))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(removeStr, "true");
                        PlayerPrefs.SetInt("Ball31", 0);
                        StartCoroutine(PromitText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n足球皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "8":
                    if (!GameManager.IsGiftPackage(removeStr))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(removeStr, "true");
                        PlayerPrefs.SetInt("Ball9", 0);
                        StartCoroutine(PromitText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n篮筐皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "9":
                    if (!GameManager.IsGiftPackage(removeStr))
                    {
                        // This is the largest bundle: 8888 coins, three skins and a scene, each
                        // unlocked through its PlayerPrefs key.
                        GameManager.Gold += 8888;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(removeStr, "true");

                        PlayerPrefs.SetInt("Ball33", 0);
                        PlayerPrefs.SetInt("Ball3", 0);
                        PlayerPrefs.SetInt("Ball6", 0);
                        PlayerPrefs.SetInt("Scene1", 0);
                        StartCoroutine(PromitText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n8888金币\n排球皮肤\n保龄球皮肤\n蓝糖果皮肤\n沙滩排球场景");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                default:
                    StartCoroutine(PromitText("兑换码错误！"));
                    break;
            }
        }
        else
        {
            StartCoroutine(PromitText("兑换码错误！"));
            return;
        }
    }
    


    public void Home()
    {
        // Resets timeScale in case the game was paused before reaching this screen.
        Time.timeScale = 1;
        GameManager.instance.ChangeTo(GameManager.SceneName.Home);
    }

    /// <summary>
    /// Shows a message for one second and then restores the default prompt. Calls that overlap each
    /// restore the prompt one second after they started.
    /// </summary>
    IEnumerator PromitText(string str)
    {
        promptText.text = str;
        yield return new WaitForSeconds(1);
        promptText.text = "请在下方输入兑换码";
    }

    public void IncentOk()
    {
        incentPanel.SetActive(false);
    }

    private void ShowInfo(string str)
    {
        incentPanel.SetActive(true);
        infiText.text = str;
    }
}
