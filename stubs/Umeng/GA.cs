// Stands in for Umeng analytics (Umeng.GA): level and bonus events, logged.
using UnityEngine;

namespace Umeng
{
    public static class GA
    {
        public enum BonusSource
        {
            Source2 = 2,
            Source3,
            Source4,
            Source5,
            Source6,
            Source7
        }

        /// <summary>
        /// These only log; the Umeng SDK sends such events to its analytics service.
        /// </summary>
        public static void StartLevel(string level)
        {
            Debug.Log("Umeng.GA.StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("Umeng.GA.FinishLevel " + level);
        }

        public static void FailLevel(string level)
        {
            Debug.Log("Umeng.GA.FailLevel " + level);
        }

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            Debug.Log("Umeng.GA.Bonus " + item + " x" + amount + " price " + price + " " + source);
        }
    }
}
