// Stand-in for the game's servers, bound to 127.0.0.1: the hot-update file server (a folder served over HTTP)
// and the game server's login. Also the packer that stands in for the editor's bundle build.
//   Server --root DIR --port N [--users FILE]   (each request is logged on standard output)
//   Server pack RESOURCES OUT VER [--flat]
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Logging;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length >= 4 && args[0] == "pack")
            {
                Pack(args[1], args[2], args[3], Array.IndexOf(args, "--flat") > 0);
                return 0;
            }
            string root = null, users = "users.json", port = "8080";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--root": root = args[i + 1]; break;
                    case "--port": port = args[i + 1]; break;
                    case "--users": users = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            Serve(root, users, port);
            return 0;
        }

        /// <summary>Writes OUT/versionfile.txt ("ver:VER", then name|md5|size lines, CRLF) and the files it lists:
        /// the tables as json/NAME.json and the views as one bundle, prefab/views.unity3d (a zip of the view files),
        /// under OUT/VER, or straight under OUT with --flat.</summary>
        static void Pack(string resources, string outDir, string ver, bool flat)
        {
            string dataDir = flat ? outDir : Path.Combine(outDir, ver);
            Directory.CreateDirectory(Path.Combine(dataDir, "json"));
            Directory.CreateDirectory(Path.Combine(dataDir, "prefab"));
            StringBuilder list = new StringBuilder("ver:" + ver + "\r\n");
            foreach (string table in Sorted(Directory.GetFiles(Path.Combine(resources, "JsonData"), "*.json")))
            {
                string target = Path.Combine(dataDir, "json", Path.GetFileName(table));
                File.Copy(table, target, true);
                list.Append(Entry(target));
            }
            string bundle = Path.Combine(dataDir, "prefab", "views.unity3d");
            // The bundle is a plain zip with no manifest, unlike the asset bundles that Unity's
            // BuildPipeline writes in its own format.
            using (FileStream stream = File.Create(bundle))
            using (ZipArchive zip = new ZipArchive(stream, ZipArchiveMode.Create))
                foreach (string view in Sorted(Directory.GetFiles(Path.Combine(resources, "Prefab"), "*.txt")))
                {
                    ZipArchiveEntry entry = zip.CreateEntry(Path.GetFileName(view));
                    entry.LastWriteTime = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);
                    using (Stream write = entry.Open()) write.Write(File.ReadAllBytes(view));
                }
            list.Append(Entry(bundle));
            File.WriteAllText(Path.Combine(outDir, "versionfile.txt"), list.ToString());
        }

        static string[] Sorted(string[] files)
        {
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        static string Entry(string file)
        {
            string md5 = Convert.ToHexString(MD5.HashData(File.ReadAllBytes(file))).ToLowerInvariant();
            return Path.GetFileName(file) + "|" + md5 + "|" + new FileInfo(file).Length + "\r\n";
        }

        static void Serve(string root, string usersFile, string port)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            WebApplication app = builder.Build();
            // Each request is logged as "METHOD /path?query [form fields]" after it is answered.
            app.Use(async (context, next) =>
            {
                HttpRequest request = context.Request;
                string form = "";
                if (request.HasFormContentType)
                {
                    List<string> fields = new List<string>();
                    foreach (var field in await request.ReadFormAsync()) fields.Add(field.Key + "=" + field.Value);
                    form = " " + string.Join("&", fields);
                }
                await next();
                Console.WriteLine(request.Method + " " + request.Path + request.QueryString + form + " " + context.Response.StatusCode);
            });
            if (root != null)
            {
                app.UseStaticFiles(new StaticFileOptions
                {
                    FileProvider = new PhysicalFileProvider(Path.GetFullPath(root)),
                    ServeUnknownFileTypes = true,
                });
            }
            Logins logins = new Logins(usersFile);
            app.MapPost("/login", async (HttpRequest request) => logins.Login(await request.ReadFormAsync()));
            app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("listening on http://127.0.0.1:" + port));
            app.Run();
        }
    }

    /// <summary>The login: loginType 1 with no uuid makes a new player; with a known uuid, returns that player.
    /// Players are kept in a JSON file, so they last across restarts.</summary>
    class Logins
    {
        private readonly string file;
        private readonly Dictionary<string, Dictionary<string, object>> players;

        public Logins(string file)
        {
            this.file = file;
            players = File.Exists(file)
                ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, object>>>(File.ReadAllText(file))
                : new Dictionary<string, Dictionary<string, object>>();
        }

        public IResult Login(IFormCollection form)
        {
            lock (players)
            {
                string uuid = form["uuid"];
                if (form["loginType"] != "1")
                    return Error("不支持的登录方式");
                if (string.IsNullOrEmpty(uuid))
                {
                    uuid = Guid.NewGuid().ToString("N");
                    players[uuid] = new Dictionary<string, object>
                    {
                        { "uuid", uuid },
                        { "createTime", DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") },
                        { "loginCount", 0 },
                    };
                }
                else if (!players.ContainsKey(uuid))
                    return Error("未找到该玩家：" + uuid);
                Dictionary<string, object> player = players[uuid];
                player["loginCount"] = int.Parse(player["loginCount"].ToString()) + 1;
                File.WriteAllText(file, JsonSerializer.Serialize(players));
                return Results.Json(new Dictionary<string, object> { { "errorCode", 0 }, { "msg", player } });
            }
        }

        static IResult Error(string info)
        {
            return Results.Json(new Dictionary<string, object> { { "errorCode", 1 }, { "errorInfo", info } });
        }
    }
}
