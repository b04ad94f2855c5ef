/*
 * Runs the real App on the stub platform, sends the events a phone would, and checks the section
 * page against a local feed. It covers one load on first appearance, paging until an empty page,
 * refresh restarting at page one, the logo scrolling to the first article, and a tap opening the
 * article's AMP page. Each test builds a fresh App in its constructor, and Until polls because
 * loads finish asynchronously.
 */
using MelnoRel;
using MelnoRel.ViewModels;
using MelnoRel.Views;
using System;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using Xunit;

// Needs the feed: python3 stubs/news.py
public class AppTests
{
    private static readonly string[] PageOne = { "Bridge reopens", "Rates & rents rise", "Snow closes schools" };
    private readonly Shell shell;
    private readonly ListView list;

    public AppTests()
    {
        Stubs.Platform.Init();
        shell = (Shell)new App().MainPage;
        list = shell.CurrentPage.FindByName<ListView>("listView");
    }

    private SectionPageViewModel ViewModel => (SectionPageViewModel)list.BindingContext;

    private string[] Titles() => ViewModel.Articles.Select(article => article.Title).ToArray();

    private static void Until(Func<bool> done)
    {
        // Polls every 50 ms up to 100 times, about five seconds, then asserts so that a timeout
        // fails the test.
        for (var i = 0; i < 100 && !done(); i++)
            Thread.Sleep(50);
        Assert.True(done());
    }

    private void Appear()
    {
        ((IPageController)shell.CurrentPage).SendAppearing();
        Until(() => ViewModel.Articles.Count == 3 && !list.IsRefreshing);
    }

    private void Scroll(int count)
    {
        foreach (var cell in list.TemplatedItems.ToList())
            ((IListViewController)list).SendCellAppearing(cell);
        // Example: with page one's three articles loaded, Scroll(5) waits for two more from the
        // next page.
        Until(() => ViewModel.Articles.Count == count);
    }

    [Fact]
    public void FirstAppearanceLoadsPageOneOnce()
    {
        Appear();
        Assert.Equal(PageOne, Titles());
        ((IPageController)shell.CurrentPage).SendAppearing();
        Assert.False(list.IsRefreshing);
    }

    [Fact]
    public void LogoScrollsToFirstArticleOnlyWhenThereIsOne()
    {
        // Needed before the logo click, as in the console host, for the scroll request to be
        // raised.
        list.IsPlatformEnabled = true;
        ScrollToRequestedEventArgs request = null;
        list.ScrollToRequested += (sender, e) => request = e;
        var logo = (IButtonController)((StackLayout)((ContentView)Shell.GetTitleView(shell.CurrentPage)).Content).Children[0];
        Appear();
        logo.SendClicked();
        Assert.Equal(ViewModel.Articles[0], ((ITemplatedItemsListScrollToRequestedEventArgs)request).Item);
        Assert.Equal(ScrollToPosition.Start, request.Position);
        request = null;
        ViewModel.Articles.Clear();
        logo.SendClicked();
        Assert.Null(request);
    }

    [Fact]
    public void PagingStopsAtTheEndOfTheFeed()
    {
        Appear();
        ((IListViewController)list).SendCellAppearing(list.TemplatedItems[1]);
        Scroll(5);
        Assert.Equal(2, ViewModel.PageIndex);
        Assert.Equal("Market opens early", Titles()[3]);
        // The next page is empty, so the count stays at five and loading stops; a further scroll
        // must not set IsBusy.
        Scroll(5);
        Until(() => !ViewModel.CanLoadMore && !ViewModel.IsBusy);
        Scroll(5);
        Assert.False(ViewModel.IsBusy);
    }

    [Fact]
    public void RefreshStartsAgainFromPageOne()
    {
        Appear();
        Scroll(5);
        ((IListViewController)list).SendRefreshing();
        Assert.True(list.IsRefreshing);
        ((IListViewController)list).SendCellAppearing(list.TemplatedItems[3]);
        Until(() => !list.IsRefreshing);
        Assert.Equal(PageOne, Titles());
        Scroll(5);
        Assert.Equal(2, ViewModel.PageIndex);
    }

    [Fact]
    public void TappingAnArticleOpensItsAmpPage()
    {
        Appear();
        list.SelectedItem = ViewModel.Articles[1];
        Until(() => list.SelectedItem == null);
        var page = Assert.IsType<WebViewPage>(shell.CurrentPage);
        Assert.Equal("Rates & rents rise", page.Title);
        // AmpIt rebuilds only the path, so the article's query stays after the added amp/ segment.
        Assert.Equal("http://localhost:5080/news/story/amp/?id=4&s=1", ((UrlWebViewSource)((WebView)page.Content).Source).Url);
    }
}
