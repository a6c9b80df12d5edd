// Stand-in for the address lookup server that IpAddressManager asks for the device's address (its host
// is not reachable here): a small HTTP server on this machine, bound to 127.0.0.1 on a free port, that
// answers each request with the caller's address as plain text, with the Date header (HttpListener
// sends it). Started by WWW on the first request to the lookup's host (WWW.AddressLookupHost); it
// serves until the program ends. Not a product's API.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace IpLookup
{
    public static class IpLookupServer
    {
        static int port;

        // The server's port, once it is started.
        public static int Port
        {
            get
            {
                if (port == 0) Start();
                return port;
            }
        }

        static void Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int free = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{free}/");
            listener.Start();
            port = free;
            Task.Run(async () =>
            {
                while (true)
                {
                    HttpListenerContext context = await listener.GetContextAsync();
                    byte[] body = Encoding.UTF8.GetBytes(context.Request.RemoteEndPoint.Address.ToString());
                    context.Response.ContentType = "text/plain";
                    context.Response.OutputStream.Write(body);
                    context.Response.Close();
                }
            });
        }
    }
}
