// Stand-in for the game server the legacy networking talks to, in process: it accepts the client
// that connects (unless told to refuse), records the RPCs the client sends, and calls the client
// scripts' [RPC] methods with what the host or a test pushes. It holds no game data.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class GameServer
    {
        /// <summary>An RPC the client sent: the method name and its arguments.</summary>
        public sealed class Call
        {
            public string Method;
            public object[] Args;
        }

        private static int clients;

        /// <summary>The RPCs received, in order.</summary>
        public static readonly List<Call> Received = new List<Call>();

        /// <summary>When false, a connecting client is refused.</summary>
        public static bool AcceptsConnections = true;

        /// <summary>The address and port the client connected to last.</summary>
        public static string Address { get; private set; }
        public static int Port { get; private set; }

        public static bool HasClient
        {
            get { return Network.peerType == NetworkPeerType.Client; }
        }

        /// <summary>
        /// Calls the [RPC] method of that name on the active scripts whose object has a
        /// NetworkView, as the server's RPC to the client. Nothing arrives while no client is
        /// connected.
        /// </summary>
        public static void Send(string method, params object[] args)
        {
            if (!HasClient)
                return;
            NetworkMessageInfo info = new NetworkMessageInfo { sender = new NetworkPlayer(0) };
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
            {
                if (mb.gameObject.GetComponent<NetworkView>() == null)
                    continue;
                MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null || !m.IsDefined(typeof(RPCAttribute), true))
                    continue;
                ParameterInfo[] parameters = m.GetParameters();
                object[] callArgs = args;
                if (parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(NetworkMessageInfo))
                {
                    callArgs = new object[args.Length + 1];
                    args.CopyTo(callArgs, 0);
                    callArgs[args.Length] = info;
                }
                try
                {
                    m.Invoke(mb, callArgs);
                }
                catch (TargetInvocationException e)
                {
                    FrameLoop.Exceptions.Add(e.InnerException);
                    Debug.LogException(e.InnerException);
                }
            }
        }

        /// <summary>The server drops the client: its scripts hear the connection was lost.</summary>
        public static void DropClient()
        {
            if (HasClient)
                Network.Closed(NetworkDisconnection.LostConnection);
        }

        /// <summary>Drops the client and forgets what was received.</summary>
        public static void Reset()
        {
            if (HasClient)
                Network.Closed(NetworkDisconnection.Disconnected);
            Received.Clear();
            AcceptsConnections = true;
            Address = null;
            Port = 0;
        }

        /// <summary>The number the client gets, or -1 when it is refused.</summary>
        internal static int Connect(string ip, int port)
        {
            Address = ip;
            Port = port;
            if (!AcceptsConnections)
                return -1;
            return ++clients;
        }

        internal static void Receive(string method, object[] args)
        {
            Received.Add(new Call { Method = method, Args = args });
        }
    }
}
