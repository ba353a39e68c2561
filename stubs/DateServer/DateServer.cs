// Stand-in for the game's date server: answers each HTTP request on a loopback port with today's
// date as yyyyMMdd.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class DateServer
{
    /// <summary>
    /// Serves at prefix (http://127.0.0.1:PORT/) until the listener is stopped.
    /// </summary>
    public static HttpListener Start(string prefix)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] body = Encoding.UTF8.GetBytes(DateTime.Now.ToString("yyyyMMdd"));
                context.Response.ContentType = "text/plain";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
        return listener;
    }

    public static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8765/";
        Start(prefix);
        Console.WriteLine("date server at " + prefix);
        System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
    }
}
