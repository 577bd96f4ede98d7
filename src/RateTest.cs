/*
 * Runs Setup on the SDK instance, then fills a UI Dropdown with a fixed list of channel name
 * strings and shows the first name as its caption.
 */
using System.Collections.Generic;
using UnityEngine;
using BelviNia.Rate;
using UnityEngine.UI;

public class RateTest : MonoBehaviour {
    /// <summary>
    /// Assigned in the Inspector; its existing options are replaced when Start runs.
    /// </summary>
    public Dropdown dropDownItem;
    private List<string> channelNames = new List<string>();
    // Use this for initialization
    void Start() {
        TJSDKBase.Instance.Setup();

        // The order here is the order shown in the dropdown, with "unknown" at index 0 serving as
        // the caption.
        channelNames.Add("unknown");
        channelNames.Add("appstore");
        channelNames.Add("google");
        channelNames.Add("oppo");
        channelNames.Add("vivo");

        channelNames.Add("huawei");
        channelNames.Add("meizu");
        channelNames.Add("jinli");
        channelNames.Add("lenovo");
        channelNames.Add("coolpay");

        channelNames.Add("yyb");
        channelNames.Add("qihoo");
        channelNames.Add("xiaomi");
        channelNames.Add("m4399");
        channelNames.Add("jiuyou");

        channelNames.Add("baidu");
        channelNames.Add("nubia");
        channelNames.Add("samsung");
        channelNames.Add("taptap");
        channelNames.Add("haoyou");

        channelNames.Add("xiaoqi");
        channelNames.Add("youyi");
        channelNames.Add("sougou");
        channelNames.Add("anzhi");
        channelNames.Add("ppzs");

        channelNames.Add("mmy");
        channelNames.Add("dangle");
        channelNames.Add("cczs");
        channelNames.Add("guopan");
        channelNames.Add("yyh");

        channelNames.Add("mzw");
        channelNames.Add("tongbu");
        channelNames.Add("yiwan");

        UpdateDropDownItem(channelNames);
    }

    private void UpdateDropDownItem(List<string> showNames) {
        // Clearing first stops options piling up if this runs again. The caption is set by hand
        // because it doesn't refresh from the edited list. showNames must be non-empty, or
        // showNames[0] throws.
        dropDownItem.options.Clear();
        for (int i = 0; i < showNames.Count; i++) {
            Dropdown.OptionData tempOption = new Dropdown.OptionData();
            tempOption.text = showNames[i];
            dropDownItem.options.Add(tempOption);
        }
        dropDownItem.captionText.text = showNames[0];
    }

    public void ButtonClick() {
        
    }
}
