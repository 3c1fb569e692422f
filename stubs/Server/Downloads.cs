// Stand-in server: the files the app downloads: GET /app/{name}.apk, the new version's
// package that UpdateAppVersion fetches through IDownloader, and GET /avatars/{name}.png, the
// default avatars a player keeps as the picture and the pictures players uploaded. The package is
// made from its name: a header line naming it, then filler up to a fixed size, sent with its length
// so the download can show its progress. A default avatar is a small PNG filled with its colour; an
// uploaded one is sent as it came.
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
            if (ctx.Request.HttpMethod == "GET" && segments.Length == 2 && segments[0] == "avatars")
                return ServeAvatar(ctx, state, segments[1]);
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

        static readonly (string Name, byte R, byte G, byte B)[] AvatarColours =
        {
            ("AvatarPurple", 128, 0, 128), ("AvatarSeaGreen", 46, 139, 87), ("AvatarBlue", 30, 90, 200), ("AvatarRed", 200, 30, 30),
            ("AvatarYellow", 230, 200, 0), ("AvatarGreen", 0, 160, 0), ("AvatarBlack", 20, 20, 20),
        };

        /// <summary>A default avatar's picture or an uploaded one; an unknown name is not found.</summary>
        static bool ServeAvatar(HttpListenerContext ctx, ServerState state, string file)
        {
            var colour = Array.Find(AvatarColours, c => c.Name + ".png" == file);
            byte[] upload;
            lock (state.Sync) TableProfileApi.UploadedImages.TryGetValue(file, out upload);
            bool found = colour.Name != null || upload != null;
            byte[] body = upload ?? (colour.Name == null ? Encoding.UTF8.GetBytes("Not found") : Png(32, 32, colour.R, colour.G, colour.B));
            ServerHost.Log?.Invoke("HTTP GET " + ctx.Request.Url.AbsolutePath + " -> " + (found ? 200 : 404));
            try
            {
                ctx.Response.StatusCode = found ? 200 : 404;
                ctx.Response.ContentType = found ? "image/png" : "text/plain";
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception) { }
            return true;
        }

        /// <summary>A PNG of one colour (8-bit RGB, no filter).</summary>
        static byte[] Png(int width, int height, byte r, byte g, byte b)
        {
            var raw = new System.IO.MemoryStream();
            for (int y = 0; y < height; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++) { raw.WriteByte(r); raw.WriteByte(g); raw.WriteByte(b); }
            }
            var packed = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Optimal, true))
                raw.WriteTo(z);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8; header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(System.IO.Stream png, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
            png.Write(head);
            png.Write(data);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, ~crc);
            png.Write(tail);
        }

        static void BigEndian(byte[] buffer, int at, uint value)
        {
            buffer[at] = (byte)(value >> 24); buffer[at + 1] = (byte)(value >> 16); buffer[at + 2] = (byte)(value >> 8); buffer[at + 3] = (byte)value;
        }
    }
}
