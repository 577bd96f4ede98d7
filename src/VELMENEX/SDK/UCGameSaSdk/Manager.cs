/*
 * Connects the purchase and quit interfaces to an Android Java object. OnInit fetches the object,
 * Purchase and Quit call into it, and UCGameSaSdk_OnCallback maps its replies onto the saved
 * callback.
 */
using UnityEngine;
using System;
using static TJIap;
using VELMENEX.DevKit;

namespace VELMENEX.SDK.UCGameSaSdk
{
    public class Manager : TJIap.Api, TJApp.IQuit
	{
		AndroidJavaObject jo;
		private CallbackInfo purchaseCallback;
		void Start()
		{
			DoInit ();
		}
        public override void OnInit()
        {
            if (Application.platform != RuntimePlatform.Android) return;
            using (AndroidJavaClass jc = new AndroidJavaClass("tj.sdk.UCGameSaSdk.Act"))
            {
                jo = jc.GetStatic<AndroidJavaObject>("instance");
            }
        }
		public void UCGameSaSdk_OnCallback(string str)
		{
			Debug.Log("UCGameSaSdk_OnCallback = " + str);
			string[] argList = str.Split('|');
			// Only the text before the first '|' is read, so "ON_PAY_USER_EXIT|x" gives
			// "ON_PAY_USER_EXIT". Other codes are ignored, and Purchase must have stored the
			// callback first.
			switch (argList[0]) {
			case "ON_CREATE_ORDER_SUCC":
                purchaseCallback.Run(VELMENEX.DevKit.EventType.发放奖励);
				break;
			case "ON_PAY_USER_EXIT":
                purchaseCallback.Run(VELMENEX.DevKit.EventType.不发奖励);
                break;
			}
		}
        public override void Purchase(Param param)
        {
			// Only one callback is kept, so a second Purchase replaces the first; each call also
			// sends a new GUID string.
			purchaseCallback = param.cbi;
			jo.Call ("Pay", param.product.name, string.Empty + param.product.price, Guid.NewGuid().ToString());
		}
		public void Quit()
		{
			jo.Call ("Exit");
		}
    }
}
