// Stand-in for the events-signup Mobile API: the routes that the app calls, with host users, events
// and attendees from registrations.json. Tokens and check-ins live in memory for the server's run.
// Every reply's message is the Base64 of the app's own AES text of a JSON object or array.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;
using ZalreZa.Utils;

namespace RegistrationServer
{
    public static class RegistrationServer
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        public static WebApplication Create(string[] args)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
            {
                builder.WebHost.UseUrls("http://127.0.0.1:5080");
            }
            WebApplication app = builder.Build();

            JObject data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "registrations.json")));
            JArray events = (JArray)data["Events"];
            List<JObject> attendees = data["Attendees"].Cast<JObject>().ToList();
            HashSet<string> tokens = new HashSet<string>();

            app.MapGet("/api/Mobile/Login/{username}", (string username, HttpRequest request) =>
            {
                JObject user = data["Users"].Cast<JObject>().FirstOrDefault(u => (string)u["Username"] == username);
                string bearer = request.Headers.Authorization.ToString();
                if (user == null || !bearer.StartsWith("Bearer ")
                    || Security.DecryptStringAES(Convert.FromBase64String(bearer.Substring(7))) != (string)user["Password"])
                {
                    return Results.Unauthorized();
                }
                string token = Guid.NewGuid().ToString();
                tokens.Add(token);
                JObject shown = (JObject)user.DeepClone();
                shown.Remove("Password");
                return Reply(true, token, user, shown);
            });

            app.MapGet("/api/Mobile/Events", (HttpRequest request) =>
                tokens.Contains(request.Headers["token"].ToString())
                    ? Reply(true, null, null, new JArray(events.Select(e => new JObject { ["EventId"] = e["EventId"], ["Name"] = e["Name"] })))
                    : Results.Unauthorized());

            app.MapGet("/api/Mobile/Attendees/{eventId}", (Guid eventId, HttpRequest request) =>
                tokens.Contains(request.Headers["token"].ToString())
                    ? Reply(true, null, null, new JArray(attendees.Where(a => (Guid)a["EventId"] == eventId).Select(a => new JObject
                    {
                        ["AttendeeRegistrationCode"] = a["RegistrationCode"],
                        ["FirstName"] = a["FirstName"],
                        ["LastName"] = a["LastName"],
                        ["Status"] = (bool)a["CheckedIn"] ? -1 : 1,
                        ["StatusText"] = Status(a)
                    })))
                    : Results.Unauthorized());

            app.MapGet("/api/Mobile/Checkin/{code}/{eventId}", (string code, Guid eventId) =>
                CheckIn(attendees.FirstOrDefault(a => (string)a["RegistrationCode"] == code
                    && (eventId == Guid.Empty || (Guid)a["EventId"] == eventId)), events));

            // The printed ticket's code holds the registration code.
            app.MapPost("/api/Mobile/Checkin/undefined", async (HttpRequest request) =>
            {
                string barcode = WebUtility.UrlDecode((string)JObject.Parse(await new StreamReader(request.Body).ReadToEndAsync())["barcodeData"]);
                return CheckIn(attendees.FirstOrDefault(a => (string)a["RegistrationCode"] == barcode), events);
            });

            return app;
        }

        /// <summary>
        /// Checks the attendee in; authorized says whether this call did it, rather than an earlier one.
        /// </summary>
        static IResult CheckIn(JObject attendee, JArray events)
        {
            if (attendee == null)
            {
                return Results.NotFound();
            }
            bool earlier = (bool)attendee["CheckedIn"];
            attendee["CheckedIn"] = true;
            return Reply(!earlier, null, null, new JObject
            {
                ["AttendeeId"] = attendee["AttendeeId"],
                ["RegistrationCode"] = attendee["RegistrationCode"],
                ["FirstName"] = attendee["FirstName"],
                ["LastName"] = attendee["LastName"],
                ["Event"] = events.First(e => (string)e["EventId"] == (string)attendee["EventId"])["Name"],
                ["Status"] = Status(attendee),
                ["Cart"] = attendee["Cart"],
                ["Sessions"] = attendee["Sessions"]
            });
        }

        static string Status(JObject attendee)
        {
            return (bool)attendee["CheckedIn"] ? "Checked in" : "Registered";
        }

        static IResult Reply(bool authorized, string token, JObject user, JToken message)
        {
            JObject reply = new JObject
            {
                ["authorization"] = new JObject
                {
                    ["authorized"] = authorized,
                    ["token"] = token,
                    ["firstName"] = user?["FirstName"],
                    ["lastName"] = user?["LastName"]
                },
                ["success"] = true,
                ["message"] = Convert.ToBase64String(Security.EncryptStringAES(message.ToString()))
            };
            return Results.Content(reply.ToString(), "application/json");
        }
    }
}
