// Stand-in for the resource data endpoint, the HTTPS service that ResourceDataProvider asks for a
// resource whose source is "Endpoint" (the real one asks for a client certificate). This one is a
// plain HTTP server bound to 127.0.0.1 that serves the JSON files of one folder by name:
// GET /<name> gives the file <folder>/<name>, or 404 when there is none. It asks for no certificate.
//
//     dotnet run --project stubs/ResourceEndpoint -- <folder> <port>
using System.Net;
using System.Text;

namespace ResourceEndpoint;

public class ResourceEndpointServer : IDisposable
{
    private readonly string _folder;
    private readonly HttpListener _listener = new HttpListener();

    public string Address { get; }

    public ResourceEndpointServer(string folder, int port)
    {
        _folder = folder;
        Address = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(Address);
        _listener.Start();
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }   // stopped

            string name = Path.GetFileName(Uri.UnescapeDataString(context.Request.Url!.AbsolutePath));
            string file = Path.Combine(_folder, name);
            if (name.Length > 0 && File.Exists(file))
            {
                byte[] body = Encoding.UTF8.GetBytes(File.ReadAllText(file));
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        _listener.Close();
    }

    public static void Main(string[] args)
    {
        using var server = new ResourceEndpointServer(args[0], int.Parse(args[1]));
        Console.WriteLine("Serving " + args[0] + " at " + server.Address + "; Enter stops.");
        Console.ReadLine();
    }
}
