/*
 * Keeps lists of callbacks keyed by event type.
 */
using System;
using System.Collections.Generic;

namespace VELMENEX.DevKit
{
    /// <summary>
    /// 回调事件类型。
    /// </summary>
    public enum EventType
    {
        发放奖励,
        不发奖励,
        没有广告,
        曝光,
        关闭
    }

    /// <summary>
    /// 按事件类型保存的回调集合。
    /// </summary>
    public class CallbackInfo
    {
        /// <summary>
        /// A type gets its list on the first Add or Set. Run on a type with no list does nothing.
        /// </summary>
        Dictionary<EventType, List<Action>> actions = new Dictionary<EventType, List<Action>>();

        /// <summary>
        /// The indexer can only be set, and setting it works like Set: it replaces the type's
        /// callbacks.
        /// </summary>
        public Action this[EventType type]
        {
            set { Set(type, value); }
        }

        /// <summary>
        /// 追加一个回调。
        /// </summary>
        public void Add(EventType type, Action action)
        {
            if (!actions.ContainsKey(type))
            {
                actions[type] = new List<Action>();
            }
            actions[type].Add(action);
        }

        /// <summary>
        /// 替换该类型的所有回调。
        /// </summary>
        public void Set(EventType type, Action action)
        {
            actions[type] = new List<Action> { action };
        }

        /// <summary>
        /// 执行该类型的所有回调。
        /// </summary>
        public void Run(EventType type)
        {
            if (actions.ContainsKey(type))
            {
                // Run loops over a copy of the list, so a callback that calls Add or Set for the
                // same type doesn't break the loop. Callbacks added this way first run on the next
                // Run.
                foreach (Action action in actions[type].ToArray())
                {
                    action();
                }
            }
        }

        public CallbackInfo Clone()
        {
            CallbackInfo clone = new CallbackInfo();
            foreach (var pair in actions)
            {
                // Each list is copied, so later Add or Set calls on either object leave the other
                // unchanged.
                clone.actions[pair.Key] = new List<Action>(pair.Value);
            }
            return clone;
        }
    }
}
