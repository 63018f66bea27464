using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZalreZa.Tests
{
    /// <summary>
    /// Each test starts the app as the phone does, against a fresh stand-in server, and reads what
    /// the phone shows. Xamarin.Forms keeps the current app in static state, so they run one at a time.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// Built for this test instance; xUnit makes a new instance for each test, so each test
        /// starts with fresh in-memory tokens and check-ins.
        /// </summary>
        readonly WebApplication server;

        public JobTests()
        {
            // Port 0 lets the operating system pick a free port, and the Warning log level keeps
            // the server's routine request logs out of the console output that Run captures.
            server = RegistrationServer.RegistrationServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
            server.Start();
            // Read after Start, so the port chosen for 0 is already known; the value is the base
            // under which every Mobile route is served.
            Environment.SetEnvironmentVariable("ZALREZA_API", server.Urls.First() + "/api/Mobile");
        }

        public void Dispose()
        {
            server.StopAsync().Wait();
        }

        /// <summary>
        /// args goes straight to Phone.Main, where --camera is the only argument it reads.
        /// </summary>
        static string Run(string touches, params string[] args)
        {
            StringWriter output = new StringWriter();
            // Redirects the console for the whole process; Phone.Main takes one touch per line
            // until the StringReader runs out and returns null, which ends its loop.
            Console.SetOut(output);
            Console.SetIn(new StringReader(touches));
            Phone.Phone.Main(args);
            // Phone prints "Nothing to touch" when a touch matched no visible control, so such a
            // line means the script went off course.
            Assert.DoesNotContain("Nothing to touch", output.ToString());
            return output.ToString();
        }

        static string Pages(string output)
        {
            // Each screen starts with a line "== PageTypeName"; in multiline mode these matches
            // give the pages in the order shown, for example "Home Settings Home".
            return string.Join(" ", Regex.Matches(output, "^== (\\w+)$", RegexOptions.Multiline).Select(m => m.Groups[1].Value));
        }

        static string LastScreen(string output)
        {
            // Keeps everything from the last screen header on, which is the screen left after the
            // final touch.
            return output.Substring(output.LastIndexOf("== "));
        }

        /// <summary>
        /// The same handler name opens HostLogin from Home and then logs in from HostLogin, so the
        /// script taps OnHostLogin twice.
        /// </summary>
        const string HostLogin = "tap OnHostLogin\ntype Username host\ntype Password welcome1\ntap OnHostLogin\n";
        /// <summary>
        /// Picks index 0 of the currentEvents picker and goes on to the host page.
        /// </summary>
        const string HostPage = HostLogin + "pick currentEvents 0\ntap OnNextButtonClicked\n";

        [Fact]
        public void StartOpensHomeAndEachOfItsPagesGoesBack()
        {
            // The back buttons have different handler names per page, for example
            // OnBackButtonClicked on Settings, BackClicked on HostLogin and OnBackClicked on
            // AttendeeLogin.
            string output = Run("tap OnSettingsClicked\ntap OnBackButtonClicked\ntap OnHostLogin\ntap BackClicked\n"
                + "tap OnAttendeeLogin\ntap OnBackClicked\ntap QuickScan\ntap OnBackButtonClicked\n");
            Assert.Equal("Home Settings Home HostLogin Home AttendeeLogin Home ScanBarcode Home", Pages(output));
        }

        [Fact]
        public void SettingsPickTheHostOfLaterCalls()
        {
            // The unknown code X makes check-in fail, and the alert shows the URL that was tried,
            // which shows the host picked in Settings.
            const string checkIn = "tap OnAttendeeLogin\ntype Confirmation X\ntap OnLoginButtonClicked\ntap OnBackClicked\n";
            string output = Run("tap OnSettingsClicked\ncheck Test\ntap OnBackButtonClicked\n" + checkIn
                + "tap OnSettingsClicked\ncheck Prod\ntap OnBackButtonClicked\n" + checkIn);
            Assert.Contains(": https://apit.events-signup.example/api/Mobile/Checkin/X/", output);
            Assert.Contains("(404) Not Found. : " + Environment.GetEnvironmentVariable("ZALREZA_API") + "/Checkin/X/", output);
            // Application.Current still holds the app from the finished run, so its endpoint can
            // be read here; after Prod it equals the ZALREZA_API value.
            Assert.Equal(Environment.GetEnvironmentVariable("ZALREZA_API"), ((App)Application.Current).apiEndpoint);
        }

        [Fact]
        public void HostLoginOpensTheEventList()
        {
            string screen = LastScreen(Run(HostLogin));
            Assert.StartsWith("== EventList", screen);
            Assert.Contains("0. Spring Developer Summit\n  1. Autumn Makers Fair", screen);
        }

        [Fact]
        public async Task HostLoginAlertsForAWrongPasswordOrNoServer()
        {
            string output = Run("tap OnHostLogin\ntype Username host\ntype Password wrong\ntap OnHostLogin\n");
            Assert.Contains("Alert: Unable to locate the user provided: (host)", output);
            Assert.StartsWith("== HostLogin", LastScreen(output));

            // With the server stopped, the login cannot connect, and the app shows the same alert
            // as for a wrong password.
            await server.StopAsync();
            Assert.Contains("Alert: Unable to locate the user provided: (host)", Run(HostLogin));
        }

        [Fact]
        public void EventChoiceOpensTheHostPageWhichLeadsBackAndOut()
        {
            string output = Run(HostPage + "tap OnEventClicked\ntap OnBackButtonClicked\n");
            // Every touch reprints the screen, so there is one header for the start plus one per
            // touch: eight touches give nine headers, three of them HostLogin while the form is
            // filled in.
            Assert.Equal("Home HostLogin HostLogin HostLogin EventList EventList HostPage EventList HostLogin", Pages(output));
            Assert.Contains("== HostPage\n[OnEventClicked]\n[OnLogout]\n Welcome, Hana Hostmann\n", output);

            // Logging out from the host page returns straight to Home.
            Assert.Equal("Home", Pages(LastScreen(Run(HostPage + "tap OnLogout\n"))));
        }

        [Fact]
        public void AttendeeListChecksInTheSelectedAttendee()
        {
            // Selecting attendee 0 checks them in and opens their page; back on the list, the
            // second selection finds the earlier check-in.
            string output = Run(HostPage + "tap OnUsersButtonClicked\nselect attendees 0\ntap OnBackClicked\nselect attendees 0\n");
            // Phone adds a color name after a TextCell whose TextColor is not the default; here
            // only the checked-in row carries Green.
            Assert.Contains("attendees:\n  0.  Lovelace, Ada - Registered\n  1.  Turing, Alan - Checked in (Green)\n", output);
            Assert.EndsWith("HostPage AttendeeList AttendeePage AttendeeList AttendeePage", Pages(output));
            Assert.Contains("  0.  Lovelace, Ada - Checked in (Green)\n", output);
            // Exactly one alert: the first selection does the check-in, and only the second
            // reports it as earlier.
            Assert.Single(Regex.Matches(output, "Alert: Ada Lovelace has already checed in."));
        }

        [Fact]
        public void ConfirmationCodeOpensTheAttendeePage()
        {
            string output = Run("tap OnAttendeeLogin\ntype Confirmation SPR-1001\ntap OnLoginButtonClicked\n");
            // This login is the call that checks SPR-1001 in, so the status already reads Checked
            // in and no alert is shown.
            Assert.Equal("== AttendeePage\n[OnBackClicked]\n Welcome, Ada Lovelace\n Event: Spring Developer Summit\n Status: Checked in\n"
                + "Registration Options\nFull conference pass\nWorkshop: Testing\nAgenda\nagenda:\n"
                + "  0.  04/12/2027 9:00 | Opening keynote\n  1.  04/12/2027 13:30 | Testing workshop\n", LastScreen(output));
            Assert.DoesNotContain("Alert", output);
        }

        [Fact]
        public void ConfirmationCodeAlertsForAnEarlierCheckInOrAnUnknownCode()
        {
            string output = Run("tap OnAttendeeLogin\ntype Confirmation SPR-1002\ntap OnLoginButtonClicked\ntap OnBackClicked\n"
                + "type Confirmation NOPE\ntap OnLoginButtonClicked\n");
            Assert.Contains("Alert: Alan Turing has already checed in.\n== AttendeePage", output);
            // The server answers an unknown code with 404, and the app shows it as a GET error
            // alert.
            Assert.Contains("Alert: GET :The remote server returned an error: (404) Not Found.", output);
            // After either alert the app stays on or returns to AttendeeLogin, and no AttendeePage
            // is opened for the unknown code.
            Assert.EndsWith("AttendeeLogin AttendeePage AttendeeLogin AttendeeLogin AttendeeLogin", Pages(output));
        }

        [Fact]
        public void AgendaOpensTheSessionDetailsAndComesBack()
        {
            string output = Run("tap OnAttendeeLogin\ntype Confirmation SPR-1001\ntap OnLoginButtonClicked\nselect agenda 1\ntap BackButtonClicked\n");
            Assert.Contains("== SessionInformaton\nTesting workshop\nHands-on tests for mobile apps.\n[BackButtonClicked]\n", output);
            Assert.StartsWith("== AttendeePage\n[OnBackClicked]\n Welcome, Ada Lovelace\n", LastScreen(output));
        }

        [Fact]
        public void CameraScanChecksInFromTheHostPage()
        {
            string output = Run(HostPage + "tap OnBarcodeButtonClicked\ntap OnScanButtonClicked\nscan SPR-1001\n", "--camera");
            Assert.Contains("> scan SPR-1001\nSound: 1668 bytes\n== ScanBarcode\n Name: Ada Lovelace\n Event: Spring Developer Summit\n Status: Checked in\n", output);
            // After a successful scan the scanner view is no longer on the screen.
            Assert.DoesNotContain("(scanner)", LastScreen(output));

            output = Run(HostPage + "tap OnBarcodeButtonClicked\ntap OnScanButtonClicked\ntap OnBackButtonClicked\n", "--camera");
            Assert.Contains("(scanner)", output);
            Assert.DoesNotContain("(scanner)", LastScreen(output));
            // The first back only closes the scanner, as the lines above show; the second leaves
            // ScanBarcode for the host page.
            Assert.StartsWith("== HostPage", LastScreen(Run(HostPage + "tap OnBarcodeButtonClicked\ntap OnScanButtonClicked\ntap OnBackButtonClicked\ntap OnBackButtonClicked\n", "--camera")));
        }

        [Fact]
        public void CameraScanOptionsAndUnknownCodes()
        {
            string scanTwice = HostPage + "tap OnBarcodeButtonClicked\ntap OnScanButtonClicked\nscan SPR-1001\ntap OnScanButtonClicked\nscan SPR-1001\n";
            // Without the duplicates option, a second scan of a checked-in code raises no alert;
            // with it checked, the same script alerts.
            Assert.DoesNotContain("already", Run(scanTwice, "--camera"));
            Assert.Contains("Alert: Ada Lovelace has already checed in.", Run(scanTwice.Replace("OnBarcodeButtonClicked\n", "OnBarcodeButtonClicked\ncheck duplicates\n"), "--camera"));

            string output = Run(HostPage + "tap OnBarcodeButtonClicked\ncheck continous\ntap OnScanButtonClicked\nscan NOPE\n", "--camera");
            Assert.Contains("Sound: 5004 bytes\nAlert: POST :The remote server returned an error: (404) Not Found.", output);
            // With continous checked, a failed scan leaves the scanner showing.
            Assert.Contains("(scanner)", LastScreen(output));
        }

        [Fact]
        public void CameraScanFromAttendeeLoginOpensTheAttendeePage()
        {
            string output = Run("tap OnAttendeeLogin\ntap OnScanBarcodeButtonClicked\ntap OnScanButtonClicked\nscan AUT-2001\n", "--camera");
            Assert.StartsWith("== AttendeePage\n[OnBackClicked]\n Welcome, Grace Hopper\n Event: Autumn Makers Fair\n", LastScreen(output));
        }

        /// <summary>
        /// Writes the matrix as a PNG file, as a phone's photo or screenshot is compressed.
        /// </summary>
        static string Png(BitMatrix matrix)
        {
            string path = Path.GetTempFileName();
            // The BitMatrix indexer takes x then y, just as SetPixel does, so the image is not
            // transposed; set bits become black pixels.
            using (SKBitmap image = new SKBitmap(matrix.Width, matrix.Height))
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    for (int y = 0; y < matrix.Height; y++)
                    {
                        image.SetPixel(x, y, matrix[x, y] ? SKColors.Black : SKColors.White);
                    }
                }
                // PNG is lossless, so the decoder sees exactly the pixels set above.
                File.WriteAllBytes(path, image.Encode(SKEncodedImageFormat.Png, 100).ToArray());
            }
            return path;
        }

        [Fact]
        public void PickedImageIsDecodedAndCheckedIn()
        {
            // QRCodeWriter scales the code into a 400 by 320 matrix with a white margin around it.
            string code = Png(new QRCodeWriter().encode("AUT-2001", BarcodeFormat.QR_CODE, 400, 320));
            // The file picker stub reads the path from the line after the scan tap.
            string output = Run("tap QuickScan\ntap OnScanButtonClicked\n" + code + "\n");
            Assert.Contains("Sound: 1668 bytes\n== ScanBarcode\n Name: Grace Hopper\n", output);
        }

        [Fact]
        public void PickedImageWithoutACodeAlertsAndACancelChangesNothing()
        {
            // A 300 by 300 matrix with no bits set, which becomes an all-white image with no code
            // in it.
            string blank = Png(new BitMatrix(300));
            // The second scan tap is followed by an empty line, which the file picker stub takes
            // as a cancel.
            string output = Run("tap QuickScan\ntap OnScanButtonClicked\n" + blank + "\ntap OnScanButtonClicked\n\n");
            Assert.Contains("Alert: Unable to decode barcode data", output);
            // Splitting on the touch echo gives the start screen first, then one part per touch:
            // [2] follows the failed decode and [3] follows the cancel, and each is compared from
            // its screen header on, so the alert before [2]'s screen does not count.
            string[] screens = output.Split("> ");
            Assert.Equal(screens[2].Substring(screens[2].IndexOf("== ")), screens[3].Substring(screens[3].IndexOf("== ")));
        }
    }
}
