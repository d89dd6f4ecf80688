/*
 * Creates two messaging objects, starts one as a server and the other as a client, then holds the
 * main thread until Alive is cleared; if startup throws, it calls ApplicationLauncher.Program.Quit
 * and returns.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace ApplicationLauncher.Help
{
    public static class Program
    {
        internal const string serverName = "v3d-public-sharecmd-pipe-stream-95f3-server";
        internal const string clientName = "v3d-public-sharecmd-pipe-stream-95f3-client";
        /// <summary>
        /// WaitExit checks this every 50 ms, and Main returns once it is false.
        /// </summary>
        internal static bool Alive = true;

        private static SZMQ_C2S ClientToServer;
        private static SZMQ_S2C ServerToClient;

        [STAThread]
        public static void Main()
        {
            try
            {
                InitialTools();
            }
            catch (Exception)
            {
                ApplicationLauncher.Program.Quit();
                return;
            }

            WaitExit();
        }

        private static void InitialTools()
        {
            ClientToServer = new SZMQ_C2S();
            ServerToClient = new SZMQ_S2C();

            // Both objects are built before either starts, so an exception from any of these steps
            // reaches the catch in Main.
            ClientToServer.StartServer();
            ServerToClient.StartClient();
        }

        private static void WaitExit()
        {
            while (Alive) Thread.Sleep(50);
        }

        internal static void Unreg(IStringHandler handle)
        {
        }

        internal static void Unreg(IStringHandlerMQ handle)
        {
          // Forwards the message-queue handler to the client-to-server object.
          ClientToServer.Unreg(handle);
        }
    }
}
