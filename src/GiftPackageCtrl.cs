/*
 * Handles a redeem-code screen. CheckPassword reads the input field and rejects it unless it
 * contains one of the known prefixes. It then strips that prefix, parses the rest as an integer
 * and grants gold and unlocks for the matched reward type. Whether a reward was already claimed is
 * tracked through GameManager's gift-package flags, and skins and scenes are unlocked by writing
 * PlayerPrefs keys. Every outcome is reported either by a one-second message in promptText or by
 * the info panel, which IncentOk closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Redeem-code screen. A code is one of the prefixes plus a number. The prefix picks the
/// reward, the number must parse to 1..5000, and each reward type is granted only once per save.
/// </summary>
public class GiftPackageCtrl : SceneCtrl 
{
    public Text promptText;
    public InputField inputField;
    public Text infiText;
    public GameObject incentPanel;

    /// <summary>
    /// Array order decides which prefix wins: the else-if chain below tests from index 0, and index
    /// i gives reward type i+1, so a code containing both the first and the fifth prefix is treated
    /// as type 1.
    /// </summary>
    string[] prefixes = new string[]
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
    private void OnDisable()
    {
        // Clearing the field on disable means the screen opens empty next time; promptText is
        // reset on enable instead.
        inputField.text = string.Empty;
    }
    

    public void CheckPassword()
    {
        string code = inputField.text;
        bool found = false;

        // Contains matches a prefix anywhere in the text, so extra characters are not rejected
        // here; they only fail later if int.Parse cannot read what is left.
        for (int i = 0; i < prefixes.Length; i++)
        {
            if ( code.Contains(prefixes[i])  )    
            {
                found = true;
            }
        }
        
        if (!found)
        {
            StartCoroutine(PromptText("兑换码错误！"));
            return;
        }

        string rewardType;
        string numberText;

        // numberText is the input with every copy of the matched prefix removed, so the prefix
        // followed by "42" leaves "42".
        if (code.Contains(prefixes[0]))
        {
            rewardType = "1";                                 // 类型
            numberText = code.Replace(prefixes[0], string.Empty);// 数字
        }
        else if (code.Contains(prefixes[1]))
        {
            rewardType = "2";                                 // 类型
            numberText = code.Replace(prefixes[1], string.Empty);// 数字
        }
        else if (code.Contains(prefixes[2]))
        {
            rewardType = "3";                                 // 类型
            numberText = code.Replace(prefixes[2], string.Empty);// 数字
        }
        else if (code.Contains(prefixes[3]))
        {
            rewardType = "4";                                 // 类型
            numberText = code.Replace(prefixes[3], string.Empty);// 数字
        }
        else if (code.Contains(prefixes[4]))
        {
            rewardType = "5";                                 // 类型
            numberText = code.Replace(prefixes[4], string.Empty);// 数字
        }
        else if (code.Contains(prefixes[5]))
        {
            rewardType = "6";                                 // 类型
            numberText = code.Replace(prefixes[5], string.Empty);// 数字
        }
        else if (code.Contains(prefixes[6]))
        {
            rewardType = "7";                                 // 类型
            numberText = code.Replace(prefixes[6], string.Empty);// 数字
        }
        else if (code.Contains(prefixes[7]))
        {
            rewardType = "8";                                 // 类型
            numberText = code.Replace(prefixes[7], string.Empty);// 数字
        }
        else if (code.Contains(prefixes[8]))
        {
            rewardType = "9";                                 // 类型
            numberText = code.Replace(prefixes[8], string.Empty);// 数字
        }
        else
        {
            rewardType = string.Empty;
            numberText = string.Empty;
        }

        int number;

        // int.Parse accepts surrounding whitespace and a sign but not letters, so a leftover such
        // as "12a", or a number beyond the int range, throws and is reported as a wrong code;
        // "007" parses to 7.
        try
        {
            number = int.Parse(numberText);
        }
        catch (System.Exception e)
        {
            StartCoroutine(PromptText("兑换码错误！"));
            Debug.Log("兑换码数字错误"+e);
            return;
        }
        
        // Parsed values outside 1..5000, such as 0 or 5001, get the same error prompt; within the
        // range the exact number does not change the reward.
        if (number >= 1 && number <= 5000)
        {
            switch (rewardType)
            {
                case "1":
                    // Type 1 checks and sets the flag key "11" instead of the bare type string
                    // used by the other cases.
                    if (!GameManager.IsGiftPackage(rewardType + "1"))
                    {
                        // The flag is written only inside this branch, so redeeming the same type
                        // again skips the gold and unlocks and just shows the already-redeemed
                        // notice.
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage("11", "true");

                        // Writing a Ball key is how this screen unlocks a skin; every branch
                        // writes the value 0.
                        PlayerPrefs.SetInt("Ball11", 0);
                        StartCoroutine(PromptText("恭喜，兑换成功"));

                        ShowInfo("恭喜，你获得\n200金币\n红糖果皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "2":
                    // Types 2 to 8 share one pattern: 200 gold, the analytics event, the flag
                    // stored under the type string, and one Ball key; only the key and the message
                    // differ.
                    if (!GameManager.IsGiftPackage(rewardType))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");

                        PlayerPrefs.SetInt("Ball3", 0);
                        GameManager.SetGiftPackage(rewardType, "true");
                        StartCoroutine(PromptText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n保龄球皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "3":
                    if (!GameManager.IsGiftPackage(rewardType))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");

                        GameManager.SetGiftPackage(rewardType, "true");
                        PlayerPrefs.SetInt("Ball33", 0);
                        StartCoroutine(PromptText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n排球皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "4":
                    if (!GameManager.IsGiftPackage(rewardType))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(rewardType, "true");
                        PlayerPrefs.SetInt("Ball1", 0);
                        StartCoroutine(PromptText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n红蓝皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "5":
                    if (!GameManager.IsGiftPackage(rewardType))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(rewardType, "true");
                        PlayerPrefs.SetInt("Ball17", 0);
                        StartCoroutine(PromptText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n鹰球皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "6":
                    if (!GameManager.IsGiftPackage(rewardType))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(rewardType, "true");
                        PlayerPrefs.SetInt("Ball13", 0);
                        StartCoroutine(PromptText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n十字皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "7":
                    if (!GameManager.IsGiftPackage(rewardType))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(rewardType, "true");
                        PlayerPrefs.SetInt("Ball31", 0);
                        StartCoroutine(PromptText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n足球皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "8":
                    if (!GameManager.IsGiftPackage(rewardType))
                    {
                        GameManager.Gold += 200;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(rewardType, "true");
                        PlayerPrefs.SetInt("Ball9", 0);
                        StartCoroutine(PromptText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n200金币\n篮筐皮肤");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                case "9":
                    if (!GameManager.IsGiftPackage(rewardType))
                    {
                        GameManager.Gold += 8888;

                        TJGA.Event("lb");
                        GameManager.SetGiftPackage(rewardType, "true");

                        PlayerPrefs.SetInt("Ball33", 0);
                        PlayerPrefs.SetInt("Ball3", 0);
                        PlayerPrefs.SetInt("Ball6", 0);
                        PlayerPrefs.SetInt("Scene1", 0);
                        StartCoroutine(PromptText("恭喜，兑换成功！"));

                        ShowInfo("恭喜，你获得\n8888金币\n排球皮肤\n保龄球皮肤\n蓝糖果皮肤\n沙滩排球场景");
                    }
                    else
                    {
                        ShowInfo("你已经兑换过了");
                    }
                    break;
                default:
                    StartCoroutine(PromptText("兑换码错误！"));
                    break;
            }
        }
        else
        {
            StartCoroutine(PromptText("兑换码错误！"));
            return;
        }
    }
    


    /// <summary>
    /// Restores normal time scale before leaving, so the home scene does not inherit a paused or
    /// slowed clock.
    /// </summary>
    public void Home()
    {
        Time.timeScale = 1;
        GameManager.instance.ChangeTo(GameManager.SceneName.Home);
    }

    /// <summary>
    /// Shows a message for one second of scaled time and then restores the default prompt; if two
    /// run at once, the first to finish resets the text, so a newer message can be cut short.
    /// </summary>
    IEnumerator PromptText(string str)
    {
        promptText.text = str;
        yield return new WaitForSeconds(1);
        promptText.text = "请在下方输入兑换码";
    }

    /// <summary>
    /// Hides the panel that ShowInfo opens; nothing else is reset.
    /// </summary>
    public void IncentOk()
    {
        incentPanel.SetActive(false);
    }

    /// <summary>
    /// Used for both the success and the already-redeemed results, so those stay visible until the
    /// player closes the panel, unlike the one-second prompts.
    /// </summary>
    private void ShowInfo(string str)
    {
        incentPanel.SetActive(true);
        infiText.text = str;
    }
}
