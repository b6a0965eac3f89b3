// Stand-in for prime31's MessageKit (MessageKit and MessageKit<T>): plain, only what the game calls.
using System;
using System.Collections.Generic;

namespace Prime31.MessageKit
{
    // Messages without an argument. A handler is registered once per message type; post calls a
    // snapshot, so a handler may add or remove observers while a post runs.
    public static class MessageKit
    {
        static readonly Dictionary<int, List<Action>> messageTable = new Dictionary<int, List<Action>>();
        internal static event Action Clearing;

        // Removes every observer of every message, with or without an argument.
        public static void clearMessageTable()
        {
            messageTable.Clear();
            if (Clearing != null)
            {
                Clearing();
            }
        }

        public static void addObserver(int messageType, Action handler)
        {
            List<Action> handlers;
            if (!messageTable.TryGetValue(messageType, out handlers))
            {
                handlers = new List<Action>();
                messageTable.Add(messageType, handlers);
            }
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
        }

        public static void removeObserver(int messageType, Action handler)
        {
            List<Action> handlers;
            if (messageTable.TryGetValue(messageType, out handlers))
            {
                handlers.Remove(handler);
            }
        }

        public static void post(int messageType)
        {
            List<Action> handlers;
            if (messageTable.TryGetValue(messageType, out handlers))
            {
                foreach (var handler in handlers.ToArray())
                {
                    handler();
                }
            }
        }
    }

    // Messages with one argument of type T; each T has its own table.
    public static class MessageKit<T>
    {
        static readonly Dictionary<int, List<Action<T>>> messageTable = new Dictionary<int, List<Action<T>>>();

        static MessageKit()
        {
            MessageKit.Clearing += messageTable.Clear;
        }

        public static void addObserver(int messageType, Action<T> handler)
        {
            List<Action<T>> handlers;
            if (!messageTable.TryGetValue(messageType, out handlers))
            {
                handlers = new List<Action<T>>();
                messageTable.Add(messageType, handlers);
            }
            if (!handlers.Contains(handler))
            {
                handlers.Add(handler);
            }
        }

        public static void removeObserver(int messageType, Action<T> handler)
        {
            List<Action<T>> handlers;
            if (messageTable.TryGetValue(messageType, out handlers))
            {
                handlers.Remove(handler);
            }
        }

        public static void post(int messageType, T param)
        {
            List<Action<T>> handlers;
            if (messageTable.TryGetValue(messageType, out handlers))
            {
                foreach (var handler in handlers.ToArray())
                {
                    handler(param);
                }
            }
        }
    }
}
