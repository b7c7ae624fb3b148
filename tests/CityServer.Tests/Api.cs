using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using MySql.Data.MySqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CityServer.Tests
{
    /// <summary>
    /// Calls the hosted services as a client does (scripts/start.sh serves them on CITYSERVER_URL,
    /// by default http://127.0.0.1:8080), reads what the outside servers' stand-in received, and reads
    /// or prepares rows in the database.
    /// </summary>
    public static class Api
    {
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("CITYSERVER_URL") ?? "http://127.0.0.1:8080";
        public static readonly string OutsideUrl = Environment.GetEnvironmentVariable("CITYSERVER_OUTSIDE_URL") ?? "http://127.0.0.1:8089";
        public const string ConnectionString = "Server=127.0.0.1;Port=3306;Database=cityserver;Uid=cityserver;Pwd=cityserver;SslMode=None;CharSet=utf8mb4";

        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(120) };

        public class Reply
        {
            public int Status;
            public string Body;
            public JToken Json => string.IsNullOrEmpty(Body) ? null : JToken.Parse(Body);
            public override string ToString() => Status + " " + Body;
        }

        public static Reply Send(HttpMethod method, string path, object body = null, IDictionary<string, string> headers = null)
        {
            var request = new HttpRequestMessage(method, (path.StartsWith("http") ? "" : BaseUrl) + path);
            if (body != null)
                request.Content = new StringContent(body as string ?? JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            if (headers != null)
                foreach (var h in headers)
                    request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            var response = client.SendAsync(request).Result;
            return new Reply { Status = (int)response.StatusCode, Body = response.Content.ReadAsStringAsync().Result };
        }

        public static Reply Post(string path, object body, IDictionary<string, string> headers = null)
            => Send(HttpMethod.Post, path, body ?? "{}", headers);

        public static Reply Get(string path, IDictionary<string, string> headers = null)
            => Send(HttpMethod.Get, path, null, headers);

        /// <summary>
        /// What the outside servers' stand-in received of one kind (sms, push, mail), oldest first.
        /// </summary>
        public static JArray Records(string kind)
            => (JArray)Send(HttpMethod.Get, OutsideUrl + "/_records/" + kind).Json;

        public static string Basic(string user, string password)
            => "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));

        /// <summary>
        /// A new client (e-mail and password) in the database, signed in through verifycredentials;
        /// the headers that authenticated calls carry.
        /// </summary>
        public static Dictionary<string, string> SignedInClient(out int clientId, out string email)
        {
            email = Unique("client") + "@example.com";
            clientId = NewClient(new { email, password = "secret1", surname = "Тест", name = "Клієнт", city_id = 1 });
            var reply = Get("/Services/Authentication.svc/json/verifycredentials", new Dictionary<string, string> { ["Authorization"] = Basic(email, "secret1") });
            if (reply.Status != 200 || reply.Json?["token"] == null)
                throw new InvalidOperationException("sign-in failed: " + reply);
            return TokenHeaders(reply.Json);
        }

        /// <summary>The headers that authenticated calls carry, from the answer of verifycredentials.</summary>
        public static Dictionary<string, string> TokenHeaders(JToken signIn) => new Dictionary<string, string>
        {
            ["Authorization"] = "BASIC " + Convert.ToBase64String(Encoding.UTF8.GetBytes((string)signIn["token"] + ":")),
            ["API-KEY"] = (string)signIn["apikey"]
        };

        /// <summary>A clients row with the columns given (named as the properties of columns) and datecreate now; its id.</summary>
        public static int NewClient(object columns)
        {
            var properties = columns.GetType().GetProperties();
            return Insert("INSERT INTO clients (datecreate, " + string.Join(", ", properties.Select(p => p.Name)) + ") VALUES (NOW(), "
                + string.Join(", ", properties.Select(p => "@" + p.Name)) + ")", properties.Select(p => ("@" + p.Name, p.GetValue(columns))).ToArray());
        }

        /// <summary>A PNG picture of the given size, in base64 as the clients send photos.</summary>
        public static string Base64Png(int width, int height)
        {
            using (var bmp = new Bitmap(width, height))
            using (var stream = new MemoryStream())
            {
                bmp.Save(stream, ImageFormat.Png);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>Runs an INSERT; the id it generated.</summary>
        public static int Insert(string sql, params (string, object)[] parameters)
            => Convert.ToInt32(Scalar(sql + "; SELECT LAST_INSERT_ID();", parameters));

        public static object Scalar(string sql, params (string, object)[] parameters)
        {
            using (var connection = new MySqlConnection(ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                foreach (var p in parameters)
                    command.Parameters.AddWithValue(p.Item1, p.Item2);
                connection.Open();
                return command.ExecuteScalar();
            }
        }
    }
}
