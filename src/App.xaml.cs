/*
 * Builds the app: registers the web page under the route "webviewpage" and makes a Shell holding
 * the section page its main page.
 */
using MelnoRel.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelnoRel
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            Routing.RegisterRoute("webviewpage", typeof(WebViewPage));
            MainPage = new Shell { Items = { new SectionPage() } };
        }
    }
}
