/*
 * Shows the view model's articles in a list and opens a tapped article on the web view route with
 * its URL and title. The first load runs when the page appears with nothing loaded, and more pages
 * load as the list nears its end. Both paths are gated by the view model's CanLoadMore, IsBusy and
 * IsPullToRefreshBusy flags. A button scrolls back to the first item.
 */
using CoreLib;
using CoreLib.Helpers;
using MelnoRel.ViewModels;
using System;
using System.Collections;
using System.Net;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelnoRel.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SectionPage : ContentPage
    {
        private SectionPageViewModel ViewModel => BindingContext as SectionPageViewModel;

        public SectionPage ()
        {
            InitializeComponent ();

            BindingContext = new SectionPageViewModel();

            listView.ItemSelected += async (sender, args) =>
            {
                // Clearing the selection below raises ItemSelected again with a null item, and
                // this return ends that second call.
                if (listView.SelectedItem == null)
                    return;
                if (listView.SelectedItem is Article article)
                {
                    // Both values are URL-encoded so characters such as ampersands cannot break
                    // the query string.
                    var encodedUrl = WebUtility.UrlEncode(new Uri(article.Url).AmpIt().ToString());
                    var encodedTitle = WebUtility.UrlEncode(article.Title);
                    await Shell.Current.GoToAsync($"webviewpage?url={encodedUrl}&webtitle={encodedTitle}&vip=false", true);
                }            
                listView.SelectedItem = null;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (ViewModel == null || !ViewModel.CanLoadMore || ViewModel.IsBusy || ViewModel.IsPullToRefreshBusy || ViewModel.Articles.Count > 0)
                return;
            // Cleared before loading so that a repeat OnAppearing returns at the check above.
            ViewModel.CanLoadMore = false;
            ViewModel.LoadCommand.Execute(null);
        }

        private void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var item = e.Item as Article;
            var articles = listView.ItemsSource as IList;
            if (articles == null || articles.Count < 2)
                return;
            // The next page is requested when the second-to-last item appears. With 20 items, that
            // is the item at index 18.
            if (item.Equals(articles[articles.Count - 2]) && ViewModel.CanLoadMore && !ViewModel.IsBusy && !ViewModel.IsPullToRefreshBusy)
            {
                this.ViewModel.PageIndex++;
                ViewModel.LoadMoreCommand.Execute(null);
            }
        }

        void ImageButton_Clicked(object sender, EventArgs e)
        {     
            var articles = listView.ItemsSource as IList;
            // An empty list would make articles[0] throw.
            if (articles == null || articles.Count == 0)
                return;
            listView.ScrollTo(item: articles[0], position: ScrollToPosition.Start, animated: true);
        }

    }
}
