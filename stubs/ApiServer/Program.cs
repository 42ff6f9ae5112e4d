// Stand-in for the program's web service, which can't be had here. Serves a data folder on a
// loopback prefix: POST /api/echo checks login and password against users.txt (login:password
// lines) and names the version of lib/Valdavio.exe; GET /lib/Valdavio.exe sends that file.
// Run: mono ApiServer.exe http://127.0.0.1:8085/ <folder>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Web;

namespace Valdavio.Stubs.ApiServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string users = Path.Combine(args[1], "users.txt");
            string exe = Path.Combine(args[1], "lib", "Valdavio.exe");
            var listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Listening on " + args[0]);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                byte[] body = new byte[0];

                if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/api/echo")
                {
                    var fields = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
                    bool auth = File.Exists(users) && File.ReadAllLines(users).Contains(fields["login"] + ":" + fields["password"]);
                    string version = File.Exists(exe) ? AssemblyName.GetAssemblyName(exe).Version.ToString(2) : "0.0";
                    body = Encoding.UTF8.GetBytes("{\"auth\":\"" + (auth ? "1" : "0") + "\",\"version_app\":\"" + version + "\"}");
                }
                else if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/lib/Valdavio.exe" && File.Exists(exe))
                {
                    body = File.ReadAllBytes(exe);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }

                Console.WriteLine(request.HttpMethod + " " + request.Url.AbsolutePath + " " + context.Response.StatusCode);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
