/*
 * Settings page that preselects Test or Prod from the app's testMode flag and, on leaving, stores
 * whether Test is checked back into that flag.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZalreZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Settings : ContentPage
    {
        public Settings()
        {
            InitializeComponent();
            if(((App)App.Current).testMode)
            {
                Test.IsChecked = true;
            }
            else
            {
                Prod.IsChecked = true;
            }
        }
        public void OnBackButtonClicked(object sender, EventArgs e)
        {
            ((App)Application.Current).testMode = Test.IsChecked;
            // Replaces the root page with a new Home rather than popping, so Home starts over in
            // its own navigation stack.
            Application.Current.MainPage = new NavigationPage(new Home());
        }
    }
}
