// Stand-in for the phone: launches MainActivity as Android does, shows the pages as text, takes taps and keys as typed commands, and delivers Firebase's events.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Firebase.Iid;
using Firebase.Messaging;
using QUAVERIA.App.Android;
using QUAVERIA.App.Portable.Api;
using Telerik.XamarinForms.Chart;
using Xamarin.Forms;

namespace AndroidHost
{
    static class Program
    {
        static readonly BlockingCollection<string> lines = new BlockingCollection<string>();
        static List<Entry> entries = new List<Entry>();
        static List<Button> buttons = new List<Button>();
        static List<ToolbarItem> toolbar = new List<ToolbarItem>();
        static ListView list;
        static TabbedPage tabs;

        static void Main(string[] args)
        {
            ApiCall.BASE_URL = new Uri(Environment.GetEnvironmentVariable("QUAVERIA_API") ?? "http://127.0.0.1:5080/api/v1/");
            var looper = Looper.Prepare();
            var intent = new Intent(null, typeof(MainActivity));
            // The device id from the command line becomes a launch extra, which a launch from
            // Android's home screen never carries.
            if (args.Length > 0)
                intent.PutExtra("DeviceID", args[0]);
            ActivityThread.Launch<MainActivity>(intent);

            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            string shown = null;
            while (true)
            {
                looper.RunUntilQuiet(TimeSpan.FromSeconds(1));
                var screen = Screen();
                if (screen != shown)
                    Console.Write(shown = screen);
                if (lines.TryTake(out var line))
                {
                    if (line.Trim() == "quit")
                        break;
                    // Input reaches the app as a message on the main looper, as on Android.
                    looper.Post(_ =>
                    {
                        try
                        {
                            Do(line.Trim().Split(' ', 2));
                        }
                        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException || e is NullReferenceException)
                        {
                            Console.WriteLine("? " + line);
                        }
                    }, null);
                }
                else if (lines.IsCompleted)
                    break;
            }
            // Quitting only pauses the activity here; on Android, leaving the app also stops the
            // activity after pausing it.
            ActivityThread.Pause();
            looper.RunUntilQuiet(TimeSpan.FromSeconds(1));
        }

        static void Do(string[] command)
        {
            var rest = command.Length > 1 ? command[1] : "";
            switch (command[0])
            {
                case "type":
                    var typed = rest.Split(' ', 2);
                    entries[int.Parse(typed[0]) - 1].Text = typed.Length > 1 ? typed[1] : "";
                    break;
                case "enter":
                    entries[int.Parse(rest) - 1].SendCompleted();
                    break;
                case "press":
                    var button = buttons.FirstOrDefault(b => b.Text == rest);
                    if (button != null)
                        button.SendClicked();
                    else
                        ((IMenuItemController)toolbar.First(t => Name(t) == rest)).Activate();
                    break;
                case "tap":
                    list.NotifyRowTapped(int.Parse(rest) - 1, null);
                    break;
                case "refresh":
                    list.SendRefreshing();
                    break;
                case "tab":
                    tabs.CurrentPage = tabs.Children[int.Parse(rest) - 1];
                    break;
                case "back":
                    Application.Current.MainPage.SendBackButtonPressed();
                    break;
                case "token":
                    // The token is set by hand and the refresh service called at once, where
                    // Firebase itself issues the token and starts the service.
                    FirebaseInstanceId.Instance.Token = rest;
                    ActivityThread.StartService<FirebaseIIDService>(service => service.OnTokenRefresh());
                    break;
                case "push":
                    var push = rest.Split(' ', 3);
                    // Every push here carries one DeviceID data entry and always reaches
                    // OnMessageReceived, whereas Firebase shows notification messages for a
                    // backgrounded app in the tray without calling the service.
                    var message = new RemoteMessage(new Dictionary<string, string> { ["DeviceID"] = push[0] }, push[1], push.Length > 2 ? push[2] : "");
                    ActivityThread.StartService<MD2FirebaseMessagingService>(service => service.OnMessageReceived(message));
                    break;
                case "open":
                    // Only the newest notification can be opened here; on Android the user can tap
                    // any notification in the shade.
                    ActivityThread.Tap(NotificationManager.FromContext(null).Newest ?? throw new InvalidOperationException());
                    break;
                default:
                    throw new ArgumentException(command[0]);
            }
        }

        static string Name(ToolbarItem item) => string.IsNullOrEmpty(item.Text) ? (item.IconImageSource as FileImageSource)?.File : item.Text;

        static string File(ImageSource source) => (source as FileImageSource)?.File;

        /// <summary>
        /// The shown page as text; what it lists numbered is what the commands refer to.
        /// </summary>
        static string Screen()
        {
            entries = new List<Entry>();
            buttons = new List<Button>();
            toolbar = new List<ToolbarItem>();
            list = null;
            tabs = null;
            var text = new StringBuilder();
            Page page = Application.Current?.MainPage;
            if (page == null)
                return "";
            while (page is IPageContainer<Page> container && container.CurrentPage != null)
            {
                toolbar.AddRange(page.ToolbarItems);
                if (page is TabbedPage tabbed)
                {
                    tabs = tabbed;
                    text.AppendLine("== " + page.Title + " ==");
                    text.AppendLine("tabs: " + string.Join(" ", tabbed.Children.Select(c => c == tabbed.CurrentPage ? "[" + c.Title + "]" : c.Title)));
                }
                page = container.CurrentPage;
            }
            toolbar.AddRange(page.ToolbarItems);
            if (tabs == null)
                text.AppendLine("== " + page.Title + " ==");
            if (toolbar.Count > 0)
                text.AppendLine("toolbar: " + string.Join(" | ", toolbar.Select(Name)));
            Show(page, text);
            return text.ToString();
        }

        static void Show(Element element, StringBuilder text)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label:
                    text.AppendLine(label.Text);
                    break;
                case Entry entry:
                    entries.Add(entry);
                    text.AppendLine($"[{entries.Count}] {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}" + (entry.IsEnabled ? "" : " (disabled)"));
                    break;
                case Button button:
                    buttons.Add(button);
                    text.AppendLine($"({button.Text})" + (button.IsEnabled ? "" : " (disabled)"));
                    break;
                case ListView listView:
                    list = listView;
                    var row = 0;
                    foreach (var item in listView.ItemsSource ?? new object[0])
                    {
                        var cell = (Cell)listView.ItemTemplate.CreateContent();
                        cell.BindingContext = item;
                        if (cell is ImageCell imageCell)
                            text.AppendLine($"{++row}. {imageCell.Text} | {imageCell.Detail} [{File(imageCell.ImageSource)}]");
                        else
                        {
                            var view = ((ViewCell)cell).View;
                            var labels = new StringBuilder();
                            Show(view, labels);
                            var image = ((IElementController)view).Descendants().OfType<Image>().FirstOrDefault();
                            text.AppendLine($"{++row}. {string.Join(" | ", labels.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries))} [{File(image?.Source)}]");
                        }
                    }
                    break;
                case RadCartesianChart chart:
                    foreach (var series in chart.Series)
                        text.AppendLine($"chart {series.DisplayName}: {series.ItemsSource?.Cast<object>().Count() ?? 0} points");
                    if (chart.HorizontalAxis is DateTimeContinuousAxis axis)
                        text.AppendLine($"time axis: {axis.LabelFormat}, every {axis.MajorStep} {axis.MajorStepUnit}");
                    break;
                default:
                    foreach (var child in ((IElementController)element).LogicalChildren)
                        Show(child, text);
                    break;
            }
        }
    }
}
