// Stand-in for the phone: it opens the app's launcher activity as Android does, shows the current
// screen as text, and takes one touch a line from standard input until input ends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Plugin.Media;
using Xamarin.Forms;
using ZalreZa.Droid;
using ZXing;
using ZXing.Net.Mobile.Forms;

namespace Phone
{
    public static class Phone
    {
        public static void Main(string[] args)
        {
            // The camera counts as present only when the --camera argument is given, whereas
            // Plugin.Media reports the phone's own hardware.
            CrossMedia.Current.IsCameraAvailable = args.Contains("--camera");
            new MainActivity().PerformCreate(null);
            Console.Write(Screen());
            string touch;
            while ((touch = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + touch);
                if (!Touch(touch.Split(new[] { ' ' }, 3)))
                {
                    Console.WriteLine("Nothing to touch: " + touch);
                }
                Console.Write(Screen());
            }
        }

        static Page CurrentPage => ((NavigationPage)Application.Current.MainPage).CurrentPage;

        static string Screen()
        {
            return "== " + CurrentPage.GetType().Name + "\n" + string.Concat(OnScreen().Select(Show));
        }

        static List<Element> OnScreen()
        {
            return Visible(NavigationPage.GetTitleView(CurrentPage)).Concat(Visible(((ContentPage)CurrentPage).Content)).ToList();
        }

        static IEnumerable<Element> Visible(Element element)
        {
            if (element == null || (element is VisualElement visual && !visual.IsVisible))
            {
                yield break;
            }
            yield return element;
            if (element is Layout layout)
            {
                foreach (Element child in ((ILayoutController)layout).Children.SelectMany(Visible))
                {
                    yield return child;
                }
            }
        }

        static string Show(Element element)
        {
            switch (element)
            {
                case Label label:
                    return label.Text + "\n";
                case Entry entry:
                    return Name(entry) + ": " + entry.Text + "\n";
                case Button _:
                case ImageButton _:
                    return "[" + Handler(element) + "]\n";
                case CheckBox checkBox:
                    return Name(checkBox) + ": " + (checkBox.IsChecked ? "on" : "off") + "\n";
                case RadioButton radioButton:
                    return Name(radioButton) + ": " + (radioButton.IsChecked ? "on" : "off") + "\n";
                case Picker picker:
                    return Name(picker) + ":\n" + string.Concat(picker.Items.Select((item, i) =>
                        (i == picker.SelectedIndex ? " *" : "  ") + i + ". " + item + "\n"));
                case ListView list:
                    return Name(list) + ":\n" + string.Concat(Items(list).Select((item, i) => "  " + i + ". " + Show(list, item) + "\n"));
                case ZXingScannerView _:
                    return "(scanner)\n";
            }
            return "";
        }

        static string Show(ListView list, object item)
        {
            Cell cell = (Cell)list.ItemTemplate.CreateContent();
            cell.BindingContext = item;
            if (cell is TextCell textCell)
            {
                return textCell.Text + (textCell.TextColor.IsDefault ? "" : " (" + ColorName(textCell.TextColor) + ")");
            }
            return string.Join(" | ", Visible(((ViewCell)cell).View).Select(Show).Where(s => s != "").Select(s => s.TrimEnd('\n')));
        }

        static string ColorName(Color color)
        {
            FieldInfo named = typeof(Color).GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => (Color)f.GetValue(null) == color);
            return named != null ? named.Name : color.ToHex();
        }

        static IEnumerable<object> Items(ListView list)
        {
            return list.ItemsSource == null ? Enumerable.Empty<object>() : list.ItemsSource.Cast<object>();
        }

        static string Name(Element element)
        {
            return CurrentPage.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .FirstOrDefault(f => f.GetValue(CurrentPage) == element)?.Name ?? element.GetType().Name;
        }

        static string Handler(Element button)
        {
            Delegate clicked = (Delegate)button.GetType().GetField("Clicked", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(button);
            return clicked.Method.Name;
        }

        static bool Touch(string[] touch)
        {
            if (touch.Length < 2)
            {
                return false;
            }
            List<Element> visible = OnScreen();
            Element target = touch[0] == "tap" ? visible.FirstOrDefault(e => (e is Button || e is ImageButton) && Handler(e) == touch[1])
                : touch[0] == "scan" ? visible.OfType<ZXingScannerView>().FirstOrDefault()
                : visible.FirstOrDefault(e => CurrentPage.FindByName(touch[1]) == e);
            switch (touch[0])
            {
                case "tap" when target is IButtonController button:
                    // Only the click is sent; a real tap also sends the press and the release
                    // before it.
                    button.SendClicked();
                    return true;
                case "type" when target is Entry entry && touch.Length == 3:
                    // The whole text is set in one assignment, whereas typing on a phone changes
                    // the Entry once per keystroke.
                    entry.Text = touch[2];
                    return true;
                case "pick" when target is Picker picker:
                    picker.SelectedIndex = int.Parse(touch[2]);
                    return true;
                case "select" when target is ListView list:
                    list.SelectedItem = Items(list).ElementAt(int.Parse(touch[2]));
                    return true;
                // A check only ever turns the box on, unlike a tap on a real CheckBox, which
                // toggles it.
                case "check" when target is CheckBox checkBox:
                    checkBox.IsChecked = true;
                    return true;
                case "check" when target is RadioButton radioButton:
                    radioButton.IsChecked = true;
                    return true;
                case "scan" when target is ZXingScannerView scanner:
                    // The text reaches the view directly as a QR result with no raw bytes or
                    // points, instead of coming from the camera's decoder.
                    scanner.RaiseScanResult(new Result(string.Join(" ", touch.Skip(1)), null, null, BarcodeFormat.QR_CODE));
                    return true;
            }
            return false;
        }
    }
}
