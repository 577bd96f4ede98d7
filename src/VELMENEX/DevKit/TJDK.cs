/*
 * Finds the scene object by name and initializes the modules on it.
 */
using UnityEngine;

namespace VELMENEX.DevKit
{
    /// <summary>
    /// SDK的GameObject，挂载所有模块。
    /// </summary>
    public static class TJDK
    {
        /// <summary>
        /// 场景中SDK物体的名字。
        /// </summary>
        public const string Name = "TJDK";

        static GameObject go;

        public static GameObject GO
        {
            get
            {
                if (go == null)
                {
                    // The result is cached. While no object is found it stays null, so Find runs
                    // again on the next access.
                    go = GameObject.Find(Name);
                }
                return go;
            }
        }

        /// <summary>
        /// 获取GO上所有T类型的模块，并逐个初始化。
        /// </summary>
        public static T[] GetComponentsWithInit<T>() where T : KBI<T>
        {
            if (GO == null)
            {
                return new T[0];
            }
            // DoInit skips modules that are already initialized, so calling this again never runs
            // OnInit twice.
            T[] modules = GO.GetComponents<T>();
            foreach (T module in modules)
            {
                module.DoInit();
            }
            return modules;
        }
    }
}
