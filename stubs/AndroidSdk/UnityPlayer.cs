// Stand-in for the Java class com.unity3d.player.UnityPlayer: the current activity and messages from the Java side to named scene objects.
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        /// <summary>
        /// In this stub currentActivity is a fresh object made once, whereas in Unity's Android
        /// player it is the running activity that hosts the game.
        /// </summary>
        public static UnityPlayerActivity currentActivity { get; } = new UnityPlayerActivity();

        static MessagePump pump;

        // Delivered on the next frame: GameObject.Find(gameObjectName).SendMessage(methodName, message).
        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            if (pump == null) pump = new GameObject("[UnityPlayerMessages]").AddComponent<MessagePump>();
            pump.queue.Add((Time.frameCount, gameObjectName, methodName, message));
        }
    }

    internal sealed class MessagePump : MonoBehaviour
    {
        internal readonly List<(int frame, string target, string method, string arg)> queue = new List<(int, string, string, string)>();

        void Update()
        {
            int now = Time.frameCount;
            var due = queue.FindAll(m => m.frame < now);
            queue.RemoveAll(m => m.frame < now);
            foreach (var m in due)
            {
                var go = GameObject.Find(m.target);
                if (go != null) go.SendMessage(m.method, m.arg);
                else Debug.Log("UnitySendMessage: no object " + m.target + " for " + m.method);
            }
        }
    }
}
