/*
 * Keeps the section's article list, filled page by page from a JSON HTTP API. LoadCommand goes
 * back to page 1 and replaces the list, while LoadMoreCommand appends whatever page PageIndex
 * names. Both set CanLoadMore from whether that page was empty. Only IsPullToRefreshBusy raises
 * PropertyChanged; the other flags change without notice.
 */
using CoreLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelnoRel.ViewModels
{
    public class SectionPageViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// One client serves all instances. The base comes from MELNOREL_API or falls back to
        /// localhost, and it needs a trailing slash for "articles?page=N" to resolve under it.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient
        {
            BaseAddress = new Uri(Environment.GetEnvironmentVariable("MELNOREL_API") ?? "http://localhost:5080/")
        };

        private bool isPullToRefreshBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title => "Latest";
        public ObservableCollection<Article> Articles { get; } = new ObservableCollection<Article>();
        public Command LoadCommand { get; }
        public Command LoadMoreCommand { get; }
        public bool IsBusy { get; set; }
        public bool CanLoadMore { get; set; } = true;
        public int PageIndex { get; set; } = 1;

        public bool IsPullToRefreshBusy
        {
            get => isPullToRefreshBusy;
            set
            {
                isPullToRefreshBusy = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsPullToRefreshBusy)));
            }
        }

        public SectionPageViewModel()
        {
            LoadCommand = new Command(async () =>
            {
                // Set before the load so the refresh flag is reported for as long as the load
                // runs.
                IsPullToRefreshBusy = true;
                PageIndex = 1;
                await LoadPage(replace: true);
                IsPullToRefreshBusy = false;
            });
            LoadMoreCommand = new Command(async () =>
            {
                IsBusy = true;
                await LoadPage(replace: false);
                IsBusy = false;
            });
        }

        private async Task LoadPage(bool replace)
        {
            var articles = await Http.GetFromJsonAsync<List<Article>>($"articles?page={PageIndex}");
            if (replace)
                Articles.Clear();
            foreach (var article in articles)
                Articles.Add(article);
            // Example: a page past the end returns an empty list, so CanLoadMore becomes false
            // and, with replace false, the list keeps its articles.
            CanLoadMore = articles.Count > 0;
        }
    }
}
