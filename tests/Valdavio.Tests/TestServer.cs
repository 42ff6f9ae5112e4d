using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Valdavio.WinApp.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valdavio.Tests
{
    /// <summary>
    /// Слушатель на 127.0.0.1 вместо сервиса: запоминает запросы, на POST отвечает Answer, на GET — File.
    /// Пока он жив, ServerUrl программы указывает на него.
    /// </summary>
    internal sealed class TestServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();

        public TestServer()
        {
            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            Settings.Default["ServerUrl"] = Url;
        }

        public string Url { get; } = "http://127.0.0.1:" + FreePort() + "/";

        public string Answer { get; set; } = "{\"auth\":\"0\",\"version_app\":\"0.5\"}";

        public byte[] File { get; set; } = new byte[0];

        public List<string> Requests { get; } = new List<string>();

        public static int FreePort()
        {
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }

        /// <summary>
        /// Обрабатывает сообщения окон, пока не выполнится условие или не пройдёт 5 секунд.
        /// </summary>
        public static bool PumpUntil(Func<bool> condition)
        {
            for (var i = 0; i < 250 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            return condition();
        }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context = _listener.GetContext();
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                lock (Requests)
                {
                    Requests.Add(context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body);
                }

                byte[] answer = context.Request.HttpMethod == "POST" ? Encoding.UTF8.GetBytes(Answer) : File;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
