using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs one game's scene from a clean engine with its own PlayerPrefs file, and drives it with
    /// the example's commands.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected Player player;
        readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
        HttpListener dateServer;

        protected SceneTest()
        {
            Engine.Reset();
            PlayerPrefs.filePath = prefs;
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            // No date server unless a test starts one.
            Environment.SetEnvironmentVariable("DATE_SERVER_URL", "http://127.0.0.1:" + FreePort() + "/");
        }

        /// <summary>
        /// Builds the scene (again, for a relaunch) and runs it for a second.
        /// </summary>
        protected void Launch(Func<GameObject> scene)
        {
            Engine.Reset();
            PlayerPrefs.filePath = prefs;
            player = new Player(scene());
            Engine.Run(1f);
        }

        protected void StartDateServer()
        {
            string url = "http://127.0.0.1:" + FreePort() + "/";
            dateServer = DateServer.Start(url);
            Environment.SetEnvironmentVariable("DATE_SERVER_URL", url);
        }

        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Runs commands, each of which must find what it names and raise no exception.
        /// </summary>
        protected void Do(params string[] commands)
        {
            foreach (string command in commands)
            {
                Assert.Equal(string.Empty, player.Run(command));
                Assert.Equal(0, Engine.exceptions);
            }
        }

        protected string Screen()
        {
            return player.Show();
        }

        /// <summary>
        /// The screen without what the stand-ins reported.
        /// </summary>
        protected string View()
        {
            return Screen().Split("  * ")[0];
        }

        protected T Find<T>(string name) where T : Component
        {
            foreach (T component in player.root.GetComponentsInChildren<T>(true))
            {
                if (component.name == name)
                    return component;
            }
            return null;
        }

        public void Dispose()
        {
            Engine.Reset();
            dateServer?.Stop();
            File.Delete(prefs);
        }
    }
}
