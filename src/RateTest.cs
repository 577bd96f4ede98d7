using System.Collections.Generic;
using UnityEngine;
using BelviNia.Rate;
using UnityEngine.UI;

public class RateTest : MonoBehaviour {
    public Dropdown dropDownItem;
    private List<string> temoNames = new List<string>();
    // Use this for initialization
    void Start() {
        TJSDKBase.Instance.Setup();

        temoNames.Add("unknown");
        temoNames.Add("appstore");
        temoNames.Add("google");
        temoNames.Add("oppo");
        temoNames.Add("vivo");

        temoNames.Add("huawei");
        temoNames.Add("meizu");
        temoNames.Add("jinli");
        temoNames.Add("lenovo");
        temoNames.Add("coolpay");

        temoNames.Add("yyb");
        temoNames.Add("qihoo");
        temoNames.Add("xiaomi");
        temoNames.Add("m4399");
        temoNames.Add("jiuyou");

        temoNames.Add("baidu");
        temoNames.Add("nubia");
        temoNames.Add("samsung");
        temoNames.Add("taptap");
        temoNames.Add("haoyou");

        temoNames.Add("xiaoqi");
        temoNames.Add("youyi");
        temoNames.Add("sougou");
        temoNames.Add("anzhi");
        temoNames.Add("ppzs");

        temoNames.Add("mmy");
        temoNames.Add("dangle");
        temoNames.Add("cczs");
        temoNames.Add("guopan");
        temoNames.Add("yyh");

        temoNames.Add("mzw");
        temoNames.Add("tongbu");
        temoNames.Add("yiwan");

        UpdateDropDownItem(temoNames);
    }

    private void UpdateDropDownItem(List<string> showNames) {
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
