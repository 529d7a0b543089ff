/*
 * Publish-subscribe events: handlers run in registration order when Invoke is called, with or
 * without one argument.
 */
namespace BelowTheStone
{
    using System;
    using System.Collections.Generic;

    public class GameEvent
    {
        private readonly List<Action> subscribers = new();

        public void Register(Action func)
        {
            subscribers.Add(func);
        }

        public void Unregister(Action func)
        {
            // Removes only the first matching delegate, so double registration needs double
            // removal.
            subscribers.Remove(func);
        }

        public void Invoke()
        {
            // Count is reread each pass, so a handler added during Invoke also runs.
            for (var i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].Invoke();
            }
        }
    }

    public class GameEvent<T>
    {
        private readonly List<Action<T>> subscribers = new();

        public void Register(Action<T> func)
        {
            subscribers.Add(func);
        }

        public void Unregister(Action<T> func)
        {
            subscribers.Remove(func);
        }

        public void Invoke(T args)
        {
            for (var i = 0; i < subscribers.Count; i++)
            {
                subscribers[i].Invoke(args);
            }
        }
    }
}
