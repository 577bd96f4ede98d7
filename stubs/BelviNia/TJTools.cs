// Stands in for BelviNia.Basic.Tools' TJTools (the quit used when no channel SDK quits).
using UnityEngine;

namespace BelviNia.TJAndroid.Tools
{
    public class TJTools
    {
        public static readonly TJTools Instance = new TJTools();

        public void QuitGame()
        {
            Debug.Log("TJTools.QuitGame");
            Application.Quit();
        }
    }
}
