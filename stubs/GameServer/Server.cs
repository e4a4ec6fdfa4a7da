// Stand-in of the game server and of the other hosts the game calls over http, on 127.0.0.1 (the port
// a setting: --port, default 5080). The game's active server points here, and the host sends every
// other http request here as to a proxy, so it answers by the request's host and path:
//   /Android/<package>/Balance/<v>/<file>   BalanceConfig.txt, and BalanceUltimate.db built at start from Data/balance.sql
//   /Android/<package>/Bundles/<v>/<file>   BundlesConfig.txt, the manifest and the bundles (Data/Bundles, in the
//                                           JSON form of the engine stand-in's AssetBundle)
//   /Android/<package>/                     BannerConfig.txt (the menu's cross-promo banner list)
//   /push/<device token>                   the push service: a POST sends its body to the device as a push
//                                           message ("key=value, key=value"); a GET takes the next one sent
//   any other host                         Data/Hosts/<host>/<path or ?file= value> when present, else an empty
//                                           200 (the connection check); every answer carries the clock's Date header
// The same port takes the cross-promo statistics socket (the start points the game's statistics address
// here): a connection whose first byte is no letter sends packets [int16 BE length][version][cmd][app id]
// [int16 BE id length][banner id, UTF-16BE], each written to the console and kept in Statistics.
using System;
using System.Buffers;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Pipelines;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public static class Server
    {
        public const int DefaultPort = 5080;

        // The statistics packets received: "version V cmd C app A banner ID".
        public static readonly ConcurrentQueue<string> Statistics = new ConcurrentQueue<string>();

        // the push messages sent to each device token, not yet taken
        static readonly ConcurrentDictionary<string, ConcurrentQueue<string>> s_Pushes = new ConcurrentDictionary<string, ConcurrentQueue<string>>();

        public static int Main(string[] args)
        {
            int port = DefaultPort;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
            }
            WebApplication app = Start(port);
            Console.WriteLine("Game server stand-in on " + app.Urls.First());
            app.WaitForShutdownAsync().GetAwaiter().GetResult();
            return 0;
        }

        // Builds the balance database and serves on 127.0.0.1:port (0: a free port; see app.Urls).
        public static WebApplication Start(int port)
        {
            string data = Path.Combine(AppContext.BaseDirectory, "Data");
            string balance = BuildBalance(Path.Combine(data, "balance.sql"));

            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, port,
                listen => listen.Use(next => connection => Statistic(connection, next))));
            WebApplication app = builder.Build();
            app.Run(context => Answer(context, data, balance));
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        static string BuildBalance(string sqlFile)
        {
            string db = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N") + ".db");
            using (var connection = new SqliteConnection("Data Source=" + db + ";Pooling=False"))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = File.ReadAllText(sqlFile);
                    command.ExecuteNonQuery();
                }
            }
            return db;
        }

        static async Task Statistic(ConnectionContext connection, ConnectionDelegate next)
        {
            PipeReader input = connection.Transport.Input;
            ReadResult read = await input.ReadAsync();
            if (read.Buffer.IsEmpty || read.Buffer.FirstSpan[0] >= 'A')
            {
                input.AdvanceTo(read.Buffer.Start);
                await next(connection);
                return;
            }
            while (true)
            {
                ReadOnlySequence<byte> buffer = read.Buffer;
                while (buffer.Length >= 2)
                {
                    int length = BinaryPrimitives.ReadInt16BigEndian(buffer.Slice(0, 2).ToArray());
                    if (length < 7 || buffer.Length < length)
                        break;
                    byte[] packet = buffer.Slice(0, length).ToArray();
                    string entry = "version " + packet[2] + " cmd " + packet[3] + " app " + packet[4] + " banner " + Encoding.BigEndianUnicode.GetString(packet, 7, length - 7);
                    Console.WriteLine("statistics: " + entry);
                    Statistics.Enqueue(entry);
                    buffer = buffer.Slice(length);
                }
                input.AdvanceTo(buffer.Start, buffer.End);
                if (read.IsCompleted)
                    return;
                read = await input.ReadAsync();
            }
        }

        static Task Answer(HttpContext context, string data, string balance)
        {
            context.Response.Headers.Date = DateTimeOffset.UtcNow.ToString("r");
            string host = context.Request.Host.Host;
            string path = context.Request.Path.Value ?? "/";
            string query = context.Request.Query["file"];
            string[] parts = path.Trim('/').Split('/');
            string file = null;
            if (host == "127.0.0.1" || host == "localhost")
            {
                if (parts.Length == 2 && parts[0] == "push")
                    return Push(context, s_Pushes.GetOrAdd(parts[1], _ => new ConcurrentQueue<string>()));
                // /Android/<package>/<Balance|Bundles>/<version>/<file>
                if (parts.Length == 5 && parts[0] == "Android" && parts[2] == "Balance")
                    file = parts[4] == "BalanceUltimate.db" ? balance : Path.Combine(data, parts[4]);
                else if (parts.Length == 5 && parts[0] == "Android" && parts[2] == "Bundles")
                    file = Path.Combine(data, "Bundles", parts[4]);
                else if (parts.Length == 2 && parts[0] == "Android")
                    file = Path.Combine(data, "BannerConfig.txt");
            }
            else
            {
                file = Path.Combine(data, "Hosts", host, query ?? path.Trim('/'));
                if (!File.Exists(file))
                    return Task.CompletedTask;
            }
            if (file == null || !File.Exists(file) || !Path.GetFullPath(file).StartsWith(Path.GetFullPath(data)) && file != balance)
            {
                context.Response.StatusCode = 404;
                return Task.CompletedTask;
            }
            return context.Response.SendFileAsync(file);
        }

        static async Task Push(HttpContext context, ConcurrentQueue<string> device)
        {
            string message;
            if (HttpMethods.IsPost(context.Request.Method))
                device.Enqueue(await new StreamReader(context.Request.Body).ReadToEndAsync());
            else if (device.TryDequeue(out message))
                await context.Response.WriteAsync(message);
        }
    }
}
