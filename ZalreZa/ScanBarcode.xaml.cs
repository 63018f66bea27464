/*
 * A page that reads a barcode, either live from the camera scanner view or, when no camera exists,
 * by decoding a picked image file as a QR code, and then sends the text to a check-in request. The
 * resultPage string given to the constructor decides which controls are shown, where Back leads
 * and what a successful check-in does. The scanner view and the scan button and text swap
 * visibility as a pair: the scan button opens the scanner, and a result or Back closes it. Each
 * code read, by either path, goes through CheckBarcode, which plays a found or not-found sound and
 * then binds, alerts or navigates.
 */
using Plugin.Media;
using Plugin.SimpleAudioPlayer;
using SkiaSharp;
using ZalreZa.Controller;
using ZalreZa.Model;
using System;
using System.Net;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using Result = ZXing.Result;

namespace ZalreZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanBarcode : ContentPage
    {
        /// <summary>
        /// Holds the attendee from the last successful check-in; on host and home it also becomes
        /// the page's binding context.
        /// </summary>
        private Model.Barcode BarcodeData { get; set; }
        private String resultPage = "";
        private String lastError = "";
        /// <summary>
        /// Both players are created and loaded once with embedded sounds, so each scan only calls
        /// Play.
        /// </summary>
        private ISimpleAudioPlayer _foundAudioPlayer;
        private ISimpleAudioPlayer _notFoundAudioPlayer;

        public ScanBarcode(String returnPage)
        {
            resultPage = returnPage;
            // Not awaited; the permission is requested again, and its result checked, before the
            // scanner is opened.
            Permissions.RequestAsync<Permissions.Camera>();
            InitializeComponent();
            if (!CrossMedia.Current.IsCameraAvailable)
            {
                _ = DisplayAlert("Alert", "No Camera Detected", "OK");
            }
            // Only host and home callers see the options panel.
            if (resultPage != "host" && resultPage != "home")
            {
                options.IsVisible = false;
            }
            _foundAudioPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
            var found = GetType().Assembly.GetManifestResourceStream("ZalreZa.found.mp3");
            _foundAudioPlayer.Load(found);

            _notFoundAudioPlayer = CrossSimpleAudioPlayer.CreateSimpleAudioPlayer();
            var not_found = GetType().Assembly.GetManifestResourceStream("ZalreZa.not_found.mp3");
            _notFoundAudioPlayer.Load(not_found);
        }

        public void OnEventChanged(object sender, EventArgs e)
        {
            return;
        }

        public void OnBackButtonClicked(object sender, EventArgs e)
        {
            // While the scanner is open, Back only closes it and restores the scan controls; a
            // second Back leaves the page.
            if(BarcodeScanView.IsVisible)
            {
                BarcodeScanView.IsVisible = false;
                BarcodeScanView.IsScanning = false;
                scanbutton.IsVisible = true;
                scanText.IsVisible = true;
                if(resultPage == "host")
                {
                    options.IsVisible = true;
                }
            }
            else
            {
                // Leaving replaces the main page: host goes to HostPage, home goes to Home, and
                // any other value goes to AttendeeLogin.
                if (resultPage == "host")
                {
                    Application.Current.MainPage = new NavigationPage(new HostPage());
                }
                else if(resultPage == "home")
                {
                    Application.Current.MainPage = new NavigationPage(new Home());
                }
                else
                {
                    Application.Current.MainPage = new NavigationPage(new AttendeeLogin());
                }
            }
        }

        public void Handle_OnScanResult(Result result)
        {
            // Scan results can arrive off the UI thread, and the controls below may only be
            // changed on the main thread.
            Device.BeginInvokeOnMainThread(() => {
                // Unchecked, the scanner closes after the first code; checked, it keeps scanning,
                // so every further code read is also checked in.
                if (!continous.IsChecked)
                {
                    BarcodeScanView.IsVisible = false;
                    BarcodeScanView.IsScanning = false;
                    scanbutton.IsVisible = true;
                    scanText.IsVisible = true;
                    if (resultPage == "host")
                    {   
                        options.IsVisible = true;
                    }
                    CheckBarcode(result.Text); 
                }
                else
                {
                    if (resultPage == "host")
                    {
                        options.IsVisible = true;
                    }                    
                    CheckBarcode(result.Text);
                }
            });
        }

        public void CheckBarcode(String barcode)
        {
            String action = "/Checkin/undefined";
            // URL-encoding turns quotes and backslashes into percent escapes, so the scanned text
            // cannot end the JSON string early; for example a"b is sent as a%22b.
            ApiResponse resp = RegistrationAPI.postReqest("{ \"barcodeData\": \"" + WebUtility.UrlEncode(barcode) + "\"}", action, "");
            if (resp.success)
            {
                _foundAudioPlayer.Play();
                if (resultPage == "host" || resultPage == "home")
                {
                    // The message counts as attendee data only when it is a JSON object; anything
                    // else just leaves the found sound.
                    if (resp.message is Newtonsoft.Json.Linq.JObject)
                    {
                        this.BarcodeData = ((Newtonsoft.Json.Linq.JObject)resp.message).ToObject<Barcode>();
                        BindingContext = this.BarcodeData;
                        // A successful reply that is not authorized raises the already-checked-in
                        // alert only when duplicates is ticked; otherwise the data is bound
                        // silently.
                        if (!resp.authorization.authorized)
                        {
                            if (duplicates.IsChecked)
                            { 
                                _ = DisplayAlert("Alert", BarcodeData.FirstName + " " + BarcodeData.LastName + " has already checed in.", "OK");
                            }
                        }
                    }
                }
                else
                {
                    if(resp.message is Newtonsoft.Json.Linq.JObject)
                    {
                        this.BarcodeData = ((Newtonsoft.Json.Linq.JObject)resp.message).ToObject<Barcode>();
                        // Other callers leave this page for the attendee's own page, passing an
                        // empty Guid.
                        Application.Current.MainPage = new NavigationPage(new AttendeePage(BarcodeData, Guid.Empty));
                    }
                }
            }
            else
            {
                _notFoundAudioPlayer.Play();
                // On failure the message is cast to a string and shown as the alert text.
                lastError = (String)resp.message; 
                _ = DisplayAlert("Alert", lastError, "OK");
            }
        }

        public async void OnScanButtonClicked(object sender, EventArgs e)
        {
            // With a camera the scanner opens only after permission is granted; without one, an
            // image file is picked instead.
            if (CrossMedia.Current.IsCameraAvailable)
            {
                var status = await Permissions.RequestAsync<Permissions.Camera>();
                if (status == PermissionStatus.Granted)
                {
                    BarcodeScanView.IsVisible = true;
                    BarcodeScanView.IsScanning = true;
                    options.IsVisible = false;
                    scanbutton.IsVisible = false;
                    scanText.IsVisible = false;
                }
            }else
            {
                try
                {
                    var photo = await FilePicker.PickAsync();
                    // A cancelled pick returns null and ends the handler.
                    if (null == photo)
                        return;

                    byte[] theImage = System.IO.File.ReadAllBytes(photo.FullPath);
                    await DisplayAlert("Image File", photo.FullPath, "OK");

                    int dest = 300;
                    // The picked image file is decoded, then scaled to dest pixels a side in grey.
                    SKBitmap pixels = SKBitmap.Decode(theImage).Resize(new SKImageInfo(dest, dest, SKColorType.Gray8), SKFilterQuality.High);
                    QRCodeReader reader = new QRCodeReader();
                    // HybridBinarizer turns the grey levels into the black-and-white bitmap the
                    // reader works on.
                    BinaryBitmap imgBitmap = new BinaryBitmap(new HybridBinarizer(new RGBLuminanceSource(pixels.Bytes, dest, dest,RGBLuminanceSource.BitmapFormat.Gray8)));

                    // Only QR codes are looked for here; a null result means none was found.
                    Result resultText = reader.decode(imgBitmap);
                    if (null != resultText)
                        CheckBarcode(resultText.Text);
                    else
                        await DisplayAlert("Alert", "Unable to decode barcode data", "OK");
                }
                catch(Exception ex)
                {
                    // Any failure while reading, resizing or decoding is shown as two alerts,
                    // first the message and then the stack trace.
                    await DisplayAlert("Image Data", ex.Message, "OK");
                    await DisplayAlert("Image Data", ex.StackTrace, "OK");
                }
            }
        }
    }
}
