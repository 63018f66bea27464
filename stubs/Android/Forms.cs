// Stand-in for Xamarin.Forms' Android platform: it lets Xamarin.Forms run without a screen. Every
// page that becomes the main page is shown as enabled, and each alert is written to standard
// output and answered as if OK was pressed.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Activity activity, Bundle bundle)
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;

            /// <summary>
            /// Runs the action at once on the calling thread, whereas Xamarin.Forms on Android
            /// posts it to the UI thread's queue.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action)
            {
                action();
            }

            /// <summary>
            /// No ticker is made, so Forms animations have nothing to drive them, unlike Android,
            /// which returns a working ticker.
            /// </summary>
            public Ticker CreateTicker()
            {
                return null;
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return input;
            }

            public string GetMD5Hash(string input)
            {
                return input;
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                return 14;
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                return new SizeRequest();
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return Task.FromResult<Stream>(null);
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                return null;
            }

            public void OpenUriAction(Uri uri)
            {
            }

            /// <summary>
            /// The timer is ignored and its callback never runs, whereas Xamarin.Forms calls it
            /// after each interval for as long as it returns true.
            /// </summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
            }

            public void QuitApplication()
            {
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        /// <summary>
        /// Shows the application's main page, and every page that later becomes it.
        /// </summary>
        static FormsAppCompatActivity()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(FormsAppCompatActivity), Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine(alert.Title + ": " + alert.Message);
                alert.SetResult(true);
            });
        }

        protected void LoadApplication(Application application)
        {
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Show(application.MainPage);
                }
            };
            Show(application.MainPage);
        }

        static void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigation)
            {
                navigation.CurrentPage.IsPlatformEnabled = true;
            }
        }
    }
}
