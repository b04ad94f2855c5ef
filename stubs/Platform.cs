// Stand-in for the phone platform (Android or iOS): answers, by member name, what Xamarin.Forms asks
// of a platform without renderers. Members that nothing reaches throw NotImplementedException.
using System;
using System.Reflection;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Stubs
{
    public class Platform : DispatchProxy
    {
        public static void Init()
        {
            Device.PlatformServices = Create<IPlatformServices, Platform>();
            DependencyService.RegisterSingleton(Create<ISystemResourcesProvider, Platform>());
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            switch (method.Name)
            {
                case "get_IsInvokeRequired": return false;
                case "get_RuntimePlatform": return "Stub";
                case "get_RequestedTheme": return OSAppTheme.Light;
                case "GetNamedSize": return 14.0;
                case "GetAssemblies": return AppDomain.CurrentDomain.GetAssemblies();
                // Runs the action at once on the calling thread, whereas the phone platforms queue
                // it to run later on the UI thread.
                case "BeginInvokeOnMainThread": ((Action)args[0])(); return null;
                case "GetUserStoreForApplication": return Create<IIsolatedStorageFile, Platform>();
                case "GetDirectoryExistsAsync": return Task.FromResult(true);
                case "GetSystemResources": return new ResourceDictionary();
                default: throw new NotImplementedException(method.Name);
            }
        }
    }
}
