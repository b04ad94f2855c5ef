// Console host: starts the real App on the stub platform and turns typed gestures into the events
// a phone sends: scroll, refresh, open N, back, logo; anything else, or the end of input, quits.
using CoreLib;
using MelnoRel;
using System;
using System.Collections;
using System.Linq;
using System.Threading;
using Xamarin.Forms;

// Installs the stub platform first, since Xamarin.Forms reads these services while the App and its
// pages are built.
Stubs.Platform.Init();
var shell = (Shell)new App().MainPage;
var page = shell.CurrentPage;
var list = page.FindByName<ListView>("listView");
// Assumes the title view is a ContentView holding a StackLayout whose first child is the logo
// button; any other shape throws InvalidCastException.
var logo = (IButtonController)((StackLayout)((ContentView)Shell.GetTitleView(page)).Content).Children[0];
list.ScrollToRequested += (sender, e) =>
    Console.WriteLine("scroll to: " + ((Article)((ITemplatedItemsListScrollToRequestedEventArgs)e).Item).Title);
((IPageController)page).SendAppearing();
Show();
// At the end of input ReadLine returns null, so the pattern fails and the loop ends.
while (Console.ReadLine()?.Split(' ') is string[] words)
{
    switch (words[0])
    {
        case "scroll":
            foreach (var cell in list.TemplatedItems.ToList())
                ((IListViewController)list).SendCellAppearing(cell);
            break;
        case "refresh": ((IListViewController)list).SendRefreshing(); break;
        // Numbers are 1-based: "open 2" selects the second article.
        case "open": list.SelectedItem = ((IList)list.ItemsSource)[int.Parse(words[1]) - 1]; break;
        case "back": await shell.Navigation.PopAsync(); break;
        // The list must count as shown on a platform for the logo's scroll request to reach
        // ScrollToRequested.
        case "logo": list.IsPlatformEnabled = true; logo.SendClicked(); break;
        default: return;
    }
    Show();
}

void Show()
{
    // A fixed pause lets asynchronous loads and navigation finish before anything is printed.
    Thread.Sleep(500);
    if (shell.CurrentPage is ContentPage { Content: WebView web } webPage)
    {
        Console.WriteLine($"== {webPage.Title}\n{((UrlWebViewSource)web.Source).Url}");
        return;
    }
    Console.WriteLine($"== {list.TemplatedItems.Count} articles");
    foreach (ViewCell cell in list.TemplatedItems.ToList())
    {
        var grid = (Grid)cell.View;
        var text = (StackLayout)((Frame)grid.Children[1]).Content;
        Console.WriteLine($"{((UriImageSource)((Image)grid.Children[0]).Source).Uri} | "
            + $"{((Label)text.Children[0]).Text} | {((Label)text.Children[1]).FormattedText}");
    }
}
