using System;
using System.Net;
using System.Net.Sockets;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;

namespace Slot.Tests
{
    // What several tests set up alike: a free loopback port for the server stand-in, and a game's context woken over views.
    public static class Setup
    {
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        // A fresh engine, a root holding the ContextView rootType and what views adds under it, woken and run one frame.
        public static IInjectionBinder Context(Type rootType, Action<GameObject> views = null)
        {
            // The root stays inactive while components are added, so no Awake runs before views
            // has built the children. Activating it wakes them together.
            EngineHost.Reset();
            var root = new GameObject("Root");
            root.SetActive(false);
            var contextView = (ContextView)root.AddComponent(rootType);
            if (views != null) views(root);
            root.SetActive(true);
            // Running one frame lets Start methods run before the binder is used.
            EngineHost.Step(0.02f);
            // rootType must be a ContextView whose context is an MVCSContext, or this cast throws.
            return ((MVCSContext)contextView.context).injectionBinder;
        }
    }
}
