// Stand-in for the QUAVERIA REST service at /api/v1/ that the app's ApiCall and FirebaseIIDService call: a small working server over a sample data file.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using QUAVERIA.Rest.Model;
using QUAVERIA.Rest.Model.V1;

namespace QUAVERIA.Backend
{
    public class Backend
    {
        public class User
        {
            public string userName { get; set; }
            public string password { get; set; }
        }

        /// <summary>
        /// The sample data file; each reading is [minutes before the server started, mc, battery, alarmFlags].
        /// </summary>
        public class Data
        {
            public List<User> users { get; set; }
            public List<LocationResponse> locations { get; set; }
            public List<DeviceRegistration> devices { get; set; }
            public Dictionary<string, double?[][]> readings { get; set; }
        }

        /// <summary>
        /// A key given out by auth/generate, with its user and the push token stored on it.
        /// </summary>
        public class ApiKey
        {
            public string userName { get; set; }
            public string token { get; set; }
            public string tokenType { get; set; }
            public string comment { get; set; }
        }

        readonly Data data;
        readonly string keysPath;
        readonly Dictionary<string, List<DeviceDataResponse>> readings = new Dictionary<string, List<DeviceDataResponse>>();

        public ConcurrentDictionary<string, ApiKey> Keys { get; } = new ConcurrentDictionary<string, ApiKey>();

        void SaveKeys() => File.WriteAllText(keysPath, JsonSerializer.Serialize(Keys));

        public Backend(string dataPath, DateTime started)
        {
            data = JsonSerializer.Deserialize<Data>(File.ReadAllText(dataPath));
            // Keys outlast a restart, as the real service keeps them, in a file beside the data.
            keysPath = Path.ChangeExtension(dataPath, ".keys.json");
            if (File.Exists(keysPath))
                Keys = JsonSerializer.Deserialize<ConcurrentDictionary<string, ApiKey>>(File.ReadAllText(keysPath));
            foreach (var pair in data.readings)
                readings[pair.Key] = pair.Value.Select(r => new DeviceDataResponse
                {
                    timestamp = started.AddMinutes(-r[0].Value),
                    mc = r[1],
                    battery = r[2],
                    alarmFlags = (AlarmEnum)(int)r[3].Value
                }).OrderByDescending(r => r.timestamp).ToList();
        }

        public static void Main(string[] args) => Build(args).Run();

        /// <summary>
        /// The server on http://127.0.0.1:5080 unless --urls says otherwise, over the data file given
        /// as an argument, else data.json beside the program.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args.Where(a => !a.EndsWith(".json")).ToArray());
            builder.Logging.ClearProviders();
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            var dataPath = args.FirstOrDefault(a => a.EndsWith(".json")) ?? Path.Combine(AppContext.BaseDirectory, "data.json");
            builder.Services.AddSingleton(new Backend(dataPath, DateTime.UtcNow));
            var app = builder.Build();
            app.Services.GetRequiredService<Backend>().Map(app);
            return app;
        }

        static DateTime Utc(string time) => DateTime.ParseExact(time, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);

        void Map(WebApplication app)
        {
            app.Use(async (context, next) =>
            {
                await next();
                Console.WriteLine($"{context.Request.Method} {context.Request.Path}{context.Request.QueryString} user={context.Items["user"] ?? "-"} {context.Response.StatusCode}{context.Items["stored"]}");
            });

            var api = app.MapGroup("/api/v1");
            api.MapPost("auth/generate", async (HttpContext context) =>
            {
                var request = await JsonSerializer.DeserializeAsync<AuthMobileRequest>(context.Request.Body);
                if (!data.users.Any(u => u.userName == request.userName && u.password == request.password))
                    return Results.Unauthorized();
                var key = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                Keys[key] = new ApiKey { userName = request.userName, token = request.token, tokenType = request.tokenType, comment = request.comment };
                SaveKeys();
                context.Items["user"] = request.userName;
                return Results.Json(new ApiKeyResponse { apiKey = key });
            });
            api.MapPut("auth/update", async (HttpContext context) =>
            {
                var request = await JsonSerializer.DeserializeAsync<UpdateTokenRequest>(context.Request.Body);
                string apiKey = context.Request.Headers["X-API-Key"];
                if (apiKey == null || !Keys.TryGetValue(apiKey, out var key))
                    return Results.Unauthorized();
                key.token = request.token;
                key.tokenType = request.tokenType;
                SaveKeys();
                context.Items["user"] = key.userName;
                context.Items["stored"] = $" token={key.token} tokenType={key.tokenType}";
                return Results.Json(new ApiKeyResponse { apiKey = apiKey });
            });

            // Every other call needs a known key in "Authorization: JWT <key>".
            var signedIn = api.MapGroup("").AddEndpointFilter(async (context, next) =>
            {
                var header = context.HttpContext.Request.Headers.Authorization.ToString();
                if (!header.StartsWith("JWT ") || !Keys.TryGetValue(header.Substring(4), out var key))
                    return Results.Unauthorized();
                context.HttpContext.Items["user"] = key.userName;
                return await next(context);
            });
            signedIn.MapGet("location/list", () => data.locations.Where(l => l.parentId == null));
            signedIn.MapGet("location/list/{id:int}", (int id) => data.locations.Where(l => l.parentId == id));
            signedIn.MapGet("location/get/{id:int}", (int id) => data.locations.FirstOrDefault(l => l.id == id) is LocationResponse l ? Results.Json(l) : Results.NotFound());
            signedIn.MapGet("device/list/{locationId:int}", (int locationId) => data.devices.Where(d => d.locationId == locationId));
            signedIn.MapGet("device/get/{deviceId}", (string deviceId) => data.devices.FirstOrDefault(d => d.deviceId == deviceId) is DeviceRegistration d ? Results.Json(d) : Results.NotFound());
            signedIn.MapGet("device/alarms", () => readings.Where(r => r.Value.Count > 0 && r.Value[0].alarmFlags != AlarmEnum.None).Select(r => new ActiveAlarmModel
            {
                deviceId = r.Key,
                alarmFlags = r.Value[0].alarmFlags.Value,
                // The oldest reading of the unbroken alarmed run that ends with the newest.
                started = r.Value.TakeWhile(x => x.alarmFlags != AlarmEnum.None).Last().timestamp
            }));
            signedIn.MapGet("device/data/{deviceId}", (string deviceId, int limit, string start, string end) =>
                readings.TryGetValue(deviceId, out var list)
                    ? list.Where(r => r.timestamp >= Utc(start) && r.timestamp <= Utc(end)).Take(limit)
                    : Enumerable.Empty<DeviceDataResponse>());
        }
    }
}
