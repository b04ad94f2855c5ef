/*
 * Full-page WebView for an article; Shell navigation fills it from the url and webtitle query
 * values through these write-only setters.
 */
using Xamarin.Forms;

namespace MelnoRel.Views
{
    [QueryProperty(nameof(Url), "url")]
    [QueryProperty(nameof(WebTitle), "webtitle")]
    public class WebViewPage : ContentPage
    {
        private readonly WebView webView = new WebView();

        public WebViewPage() => Content = webView;

        public string Url { set => webView.Source = value; }
        public string WebTitle { set => Title = value; }
    }
}
