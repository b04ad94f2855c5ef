using System;

namespace CoreLib.Helpers
{
    public static class UriExtensions
    {
        // The article's AMP edition: the same address with "amp/" appended to its path.
        public static Uri AmpIt(this Uri uri) =>
            new UriBuilder(uri) { Path = uri.AbsolutePath.TrimEnd('/') + "/amp/" }.Uri;
    }
}
