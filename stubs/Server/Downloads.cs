// Stand-in server: the files the app downloads (issue 9): GET /app/{name}.apk, the new version's
// package that UpdateAppVersion fetches through IDownloader. The package is made from its name:
// a header line naming it, then filler up to a fixed size, sent with its length so the
// download can show its progress.
using System;
using System.Net;
using System.Text;

namespace StandInServer
{
    public static class Downloads
    {
        const int PackageSize = 512 * 1024;

        /// <summary>Serves the request when it asks for a package; false leaves it to the web API.</summary>
        public static bool TryServe(HttpListenerContext ctx, ServerState state)
        {
            string[] segments = ctx.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (ctx.Request.HttpMethod != "GET" || segments.Length != 2 || segments[0] != "app"
                || !segments[1].EndsWith(".apk", StringComparison.OrdinalIgnoreCase))
                return false;
            byte[] package = new byte[PackageSize];
            byte[] header = Encoding.ASCII.GetBytes("package " + segments[1] + "\n");
            Array.Copy(header, package, Math.Min(header.Length, package.Length));
            for (int i = header.Length; i < package.Length; i++) package[i] = (byte)(i % 251);
            ServerHost.Log?.Invoke("HTTP GET " + ctx.Request.Url.AbsolutePath + " -> 200");
            try
            {
                ctx.Response.StatusCode = 200;
                ctx.Response.ContentType = "application/vnd.android.package-archive";
                ctx.Response.ContentLength64 = package.Length;
                // Sent in pieces, so the downloader reports its progress more than once.
                for (int done = 0; done < package.Length; done += 64 * 1024)
                    ctx.Response.OutputStream.Write(package, done, Math.Min(64 * 1024, package.Length - done));
                ctx.Response.OutputStream.Close();
            }
            catch (Exception) { }
            return true;
        }
    }
}
