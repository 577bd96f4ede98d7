// Stands in for Unity's AndroidJavaClass/AndroidJavaObject, with the UC channel SDK's Java side (tj.sdk.UCGameSaSdk.Act) behind them.
using System;
using UnityEngine;

namespace tj.sdk.UCGameSaSdk
{
    /// <summary>The UC SDK's Java activity: Pay answers through UnitySendMessage, Exit quits.</summary>
    public static class Act
    {
        public const string ClassName = "tj.sdk.UCGameSaSdk.Act";

        /// <summary>The GameObject that holds the UC manager; the host names the SDK GameObject so.</summary>
        public const string Receiver = "TJDK";

        /// <summary>Test-only: Pay answers ON_CREATE_ORDER_SUCC while true. False by default; only tests set it.</summary>
        public static bool PaidForTests;

        internal static bool Call(string method, object[] args)
        {
            switch (method)
            {
                case "Pay":
                    Debug.Log("UCGameSaSdk.Act.Pay " + string.Join(", ", args) + " paid=" + PaidForTests);
                    // As UnitySendMessage: to the receiver GameObject, by name.
                    GameObject go = GameObject.Find(Receiver);
                    if (go == null)
                    {
                        Debug.LogWarning("UCGameSaSdk.Act: no GameObject named " + Receiver);
                        return true;
                    }
                    go.SendMessage("UCGameSaSdk_OnCallback", PaidForTests ? "ON_CREATE_ORDER_SUCC" : "ON_PAY_USER_EXIT");
                    return true;
                case "Exit":
                    Debug.Log("UCGameSaSdk.Act.Exit");
                    Application.Quit();
                    return true;
            }
            return false;
        }
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            if (className != tj.sdk.UCGameSaSdk.Act.ClassName || !tj.sdk.UCGameSaSdk.Act.Call(methodName, args))
            {
                Debug.Log("AndroidJavaObject: no method " + className + "." + methodName);
            }
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            if (className == tj.sdk.UCGameSaSdk.Act.ClassName && fieldName == "instance")
            {
                return (T)(object)new AndroidJavaObject(className);
            }
            Debug.Log("AndroidJavaClass: no static field " + className + "." + fieldName);
            return default(T);
        }
    }
}
