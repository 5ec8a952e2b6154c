/*
 * Runs each test against its own GameServer, points UserService at it and disposes it afterwards.
 * Requests are answered asynchronously, so Until steps frames with short sleeps until a callback
 * has fired. Console output is captured to read the URLs the game opens, and HOME is redirected
 * for desktop saves. A small GIF reader decodes the written files so their frame counts and
 * palette colours can be compared with the source frames.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Server;
using Steamworks;
using UnityEngine;
using Xunit;
using ZenriVik.Server.Auth;

/// <summary>
/// The game's server through its loopback stand-in (UserService's requests, the noticeboard picture
/// streamed into a texture), the Twitter share and the GIF written from frames.
/// </summary>
public class ServerTests : EngineTest, IDisposable
{
    readonly GameServer m_server = new GameServer();

    public ServerTests()
    {
        // Every UserService request in these tests goes to this test's own server.
        UserService.ApiHost = m_server.Address;
        // UserService keeps its instance in a static with `??`, which sees an earlier test's destroyed one as set.
        typeof(UserService).GetField("_instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>Starts the game as the player does with a signed-in test user; returns the scene's UserService.</summary>
    UserService Connect()
    {
        // Signs in a test user and registers the Steam authentication service before the boot;
        // forty frames let the scene's UserService come up.
        SteamAPI.TestSignIn("Tester");
        Remote.Services.Register(new SteamAuthenticationService());
        Program.Start(Program.BootScene);
        Frames(40);
        return UnityEngine.Object.FindObjectOfType<UserService>();
    }

    static void Keys(params KeyCode[] keys)
    {
        // Steps two frames after each press so the menus react before the next key.
        foreach (var key in keys) { Input.Press(key); Frames(2); }
    }

    /// <summary>Runs frames until the condition holds (at most 5 s of real time).</summary>
    static void Until(Func<bool> done)
    {
        var clock = Stopwatch.StartNew();
        // The wait is bounded by five seconds of wall time rather than a frame count, sleeping
        // briefly between frames, and it fails if the condition never holds.
        while (!done() && clock.ElapsedMilliseconds < 5000) { Frames(1); System.Threading.Thread.Sleep(2); }
        Assert.True(done());
    }

    static Texture2D Picture(Color color, int w = 3, int h = 2)
    {
        var texture = new Texture2D(w, h);
        // Fills all w times h pixels with one colour through the texture's pixel array.
        for (int i = 0; i < w * h; i++) texture.m_pixels[i] = color;
        return texture;
    }

    [Fact]
    public void AnUploadLinkIsHandedOutForTheSteamTicketAndRefusalsReachOnlyCallersThatAskForThem()
    {
        var users = Connect();
        string ticket = Remote.Services.Get<SteamAuthenticationService>().getHexTicket();
        JObject answer = null;
        // With the hex ticket, the server hands out a PNG key, that key's image URL on this
        // server, and a signed upload request on loopback.
        users.DoGet("/image/auth/get_upload_url?contentType=image/png&auth_ticket=" + ticket, (text, code) => answer = JObject.Parse(text));
        Until(() => answer != null);
        Assert.EndsWith(".png", (string)answer["key"]);
        Assert.Equal(m_server.Address + "images/" + answer["key"], (string)answer["url"]);
        Assert.StartsWith("http://127.0.0.1:", (string)answer["signed_request"]);

        int refused = 0, withheld = 0;
        // Without a ticket the request is refused. The call passing false gets 403, while the one
        // passing true is still not called back ten frames after the refusal arrived.
        users.DoGet("/image/auth/get_upload_url?contentType=image/png", (text, code) => refused = code, false);
        users.DoGet("/image/auth/get_upload_url?contentType=image/png", (text, code) => withheld = code, true);
        Until(() => refused != 0);
        Frames(10);
        Assert.Equal(403, refused);
        Assert.Equal(0, withheld);

        int unreachable = -1;
        // Given this host instead of the server's, the test expects the callback to receive code 0
        // rather than an HTTP status.
        users.DoGet("http://127.0.0.1/", "noticeboard/latest", (text, code) => unreachable = code, false);
        Until(() => unreachable == 0);
    }

    [Fact]
    public void TheMenusNoticeboardShowsTheServersLatestPictureOnItsMaterial()
    {
        // Posted before the boot, with the game started, so that the menu's noticeboard can load
        // it.
        m_server.PostNotice("news.png", Picture(Color.blue, 4, 3).EncodeToPNG(), "image/png");
        LTCore.IsLoaded = false;
        Connect();
        var material = UnityEngine.Object.FindObjectOfType<NoticeboardImageLoader>().GetComponent<MeshRenderer>().material;
        Until(() => material.m_textures.ContainsKey("_PhotoTex"));
        // Pixel (3, 2) exists only in the 4 by 3 picture, so blue there shows the full image
        // arrived.
        Assert.Equal(Color.blue, ((Texture2D)material.m_textures["_PhotoTex"]).GetPixel(3, 2));
    }

    [Fact]
    public void TheNoticeboardsLatestPictureIsStreamedIntoATextureAndOtherContentIsRefused()
    {
        var users = Connect();
        var streamer = new GameObject("Streamer").AddComponent<ImageStreamer>();
        m_server.PostNotice("old.png", Picture(Color.red).EncodeToPNG(), "image/png");
        // A short pause so the blue picture is posted later than the red one and is the one
        // /noticeboard/latest returns.
        System.Threading.Thread.Sleep(20);
        m_server.PostNotice("news.png", Picture(Color.blue, 4, 3).EncodeToPNG(), "image/png");
        string url = null;
        users.DoGet("/noticeboard/latest", (text, code) => url = (string)JObject.Parse(text)["url"]);
        Until(() => url != null);

        var texture = new Texture2D(2048, 2048, TextureFormat.RGB24, true);
        Texture2D loaded = null;
        // Streams into the given 2048 texture: the same instance comes back, resized to the
        // picture's 4 by 3.
        streamer.FromUrl(url, texture, t => loaded = t);
        Until(() => loaded != null);
        Assert.Same(texture, loaded);
        Assert.Equal(new[] { 4, 3 }, new[] { texture.width, texture.height });
        Assert.Equal(Color.blue, texture.GetPixel(3, 2));

        m_server.PostNotice("anim.gif", Picture(Color.red).EncodeToPNG(), "image/gif");
        url = null;
        users.DoGet("/noticeboard/latest", (text, code) => url = (string)JObject.Parse(text)["url"]);
        Until(() => url != null);
        bool failed = false;
        // Content posted as a GIF goes to the failure callback and leaves the texture at its
        // previous width.
        streamer.FromUrl(url, texture, t => loaded = null, () => failed = true);
        Until(() => failed);
        Assert.Equal(4, texture.width);

        failed = false;
        // A loopback URL without the server's port fails the same way.
        streamer.FromUrl("http://127.0.0.1/news.png", texture, t => loaded = null, () => failed = true);
        Until(() => failed);
    }

    [Fact]
    public void ATwitterShareOpensTheTweetPageCarryingTheLink()
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Console output is captured because the share appears there as an "OpenURL:" line. The
        // text and link are URL-encoded, with @ as %40, # as %23 and a space as +.
        Console.SetOut(output);
        TwitterService.ShareLink(m_server.Address + "images/k.png", "@SampleTitleFeed #ZenriVik");
        Console.SetOut(console);
        Assert.Equal("OpenURL: http://twitter.com/intent/tweet?text=%40SampleTitleFeed+%23ZenriVik&url=http%3A%2F%2F127.0.0.1%3A"
            + m_server.Port + "%2Fimages%2Fk.png&lang=en", output.ToString().Trim());
    }

    [Fact]
    public void PressingGWritesTheFramesAsAGif()
    {
        var generator = new GameObject("gif-" + Guid.NewGuid().ToString("N")).AddComponent<ManualGifGen>();
        generator.Frames = new List<Texture2D> { Picture(Color.red, 40, 30), Picture(Color.green, 40, 30), Picture(Color.blue, 40, 30) };
        // The generator reacts to G, and six frames later its GIF sits in the temp folder under
        // the object's unique name.
        Input.Press(KeyCode.G);
        Frames(6);
        string path = Path.Combine(Path.GetTempPath(), generator.name + ".gif");
        byte[] gif = File.ReadAllBytes(path);
        File.Delete(path);
        var frames = GifFrames(gif);
        Assert.Equal(3, frames.Count);
        // Each of the three frames holds 40 times 30 indices. The first pixel maps to red and the
        // last pixel of the third frame maps to blue.
        Assert.All(frames, f => Assert.Equal(40 * 30, f.Length));
        Assert.Equal(new[] { 255, 0, 0 }, Palette(gif, frames[0][0]));
        Assert.Equal(new[] { 0, 0, 255 }, Palette(gif, frames[2][40 * 30 - 1]));
    }

    [Fact]
    public void TwitterOnTheSharingPageStoresTheSnapshotUnderTheHandedOutKeyAndOpensTheTweetPageWithItsLink()
    {
        SteamAPI.TestSignIn("Tester");
        Remote.Services.Register(new SteamAuthenticationService());
        LTCore.IsLoaded = false;
        Program.Start("Story_Kitchen");
        Frames(60);
        Input.Press(KeyCode.F12);
        Frames(30);
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try
        {
            // Escape, three downs and Return reach the sharing page, as the later test also does;
            // then Down and Return pick the share whose tweet link is awaited.
            Keys(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
            Until(() => output.ToString().Contains("&url="));
        }
        finally { Console.SetOut(console); }
        // Takes the url parameter out of the printed tweet link and decodes it into the image's
        // address on this server.
        string url = Uri.UnescapeDataString(output.ToString().Split("&url=")[1].Split('&')[0]);
        Assert.StartsWith(m_server.Address + "images/", url);
        var snapshot = ZenriVik.LTGame.Instance.SnapshotController.SnapshotCache.CurrentSnapshot();
        // The stored image is fetched by its key, the part after "images/", and compared with the
        // current snapshot.
        var stored = Texture(m_server.Image(url.Substring((m_server.Address + "images/").Length)));
        Assert.Equal(snapshot.width, stored.width);
        Assert.Equal(snapshot.GetPixel(2, 1), stored.GetPixel(2, 1));
    }

    static Texture2D Texture(byte[] png)
    {
        // LoadImage replaces the 1 by 1 placeholder with the PNG's size and pixels.
        var texture = new Texture2D(1, 1);
        texture.LoadImage(png);
        return texture;
    }

    [Fact]
    public void AStoryWinSendsTheLevelCompleteEventWithTheVenueAndGrade()
    {
        LTCore.IsLoaded = false;
        SteamAPI.TestSignIn("Tester");
        Program.Start("Story_Kitchen");
        Frames(60);
        // The pause menu's Restart, twice, each counted.
        for (int i = 0; i < 2; i++)
        {
            Keys(KeyCode.Escape, KeyCode.DownArrow, KeyCode.Return);
            // 300 frames after each round let the restart complete before the next one, so the
            // event should count two restarts.
            Frames(300);
        }
        GameManager.Instance.breadHealth.coverage = 100f;
        Frames(2);
        // The grade is computed after two frames at full coverage and before the goal is touched,
        // then compared with the event's grade.
        var grade = LTScore.GetGradeFromScore(ZenriVik.LTGame.Instance.Score.CalculateFinalScore());
        UnityEngine.Object.FindObjectOfType<GoalPlate>().SendMessage("OnTriggerEnter", ZenriVik.LTGame.Instance.Bread.sections[0].collider);
        Frames(10);
        // The last level-complete event recorded carries the level, grade and restart count as
        // strings.
        var won = Bossalytics.Recorded.Last(e => e.Key == "level-complete-story").Value;
        Assert.Equal("kitchen", won["level_id"]);
        Assert.Equal(grade.ToString(), won["grade"]);
        Assert.Equal("2", won["restarts"]);
    }

    [Fact]
    public void AnF12SnapshotSavesAsAPngAndTheRecordedFramesAsAGifInTheDesktopFolderOfTheRunsHome()
    {
        string home = Path.Combine(DataPath, "home"), desktop = Path.Combine(home, "Desktop");
        Directory.CreateDirectory(desktop);
        string oldHome = Environment.GetEnvironmentVariable("HOME");
        // HOME points into the test's data folder so saves land in its Desktop, and the finally
        // block restores it.
        Environment.SetEnvironmentVariable("HOME", home);
        try
        {
            LTCore.IsLoaded = false;
            Program.Start("Story_Kitchen");
            Frames(60);
            // The pause overlay's sharing page: Record GIFs on, then play on.
            Keys(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Escape);
            Assert.True(GameServices.Get<SnapshotService>().GifRecording);
            Input.Press(KeyCode.F12);
            Frames(30);
            var cache = ZenriVik.LTGame.Instance.SnapshotController.SnapshotCache;
            GameServices.Get<ISharingService>().SavePngToDisk(cache.CurrentSnapshot(), null);
            // The PNG save must create exactly one folder on the desktop; Single fails otherwise.
            string folder = Directory.GetDirectories(desktop).Single();
            Assert.Equal(1280, Texture(File.ReadAllBytes(Path.Combine(folder, "ZenriVik.png"))).width);
            // Back on the sharing page: the GIF toggle instead of the screenshot, then Save to disk.
            Keys(KeyCode.Escape, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            int recorded = cache.GifFramesList().Count;
            Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
            Keys(KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.Return);
            // The save is awaited through the shown text. The GIF must then hold as many frames as
            // the cache recorded, which is at least three.
            Until(() => Program.Screen().Any(text => text.EndsWith("Gif saved to " + folder)));
            Assert.True(recorded >= 3);
            Assert.Equal(recorded, GifFrames(File.ReadAllBytes(Path.Combine(folder, "ZenriVikGif.gif"))).Count);
        }
        finally { Environment.SetEnvironmentVariable("HOME", oldHome); }
    }

    static int[] Palette(byte[] gif, int index)
    {
        // Reads a global colour table entry. The table starts at byte 13, after the 6-byte
        // signature and the 7-byte screen descriptor, with three bytes per colour, so index 0
        // reads bytes 13 to 15.
        return new int[] { gif[13 + index * 3], gif[14 + index * 3], gif[15 + index * 3] };
    }

    /// <summary>A GIF reader: each frame's colour indices, decoded from its LZW data.</summary>
    static List<int[]> GifFrames(byte[] gif)
    {
        Assert.Equal("GIF89a", System.Text.Encoding.ASCII.GetString(gif, 0, 6));
        var frames = new List<int[]>();
        // Skips the global colour table when flag 0x80 of the packed byte is set. Its size is 3 <<
        // (N + 1) bytes for size bits N, so N = 7 gives 768.
        int pos = 13 + ((gif[10] & 0x80) != 0 ? 3 << ((gif[10] & 7) + 1) : 0);
        while (gif[pos] != 0x3B)
        {
            // For an extension block, skips its introducer and label, then each length-prefixed
            // sub-block up to the zero terminator.
            if (gif[pos] == 0x21) { pos += 2; while (gif[pos] != 0) pos += gif[pos] + 1; pos++; continue; }
            Assert.Equal(0x2C, gif[pos]);
            // After the ten-byte image descriptor comes the LZW minimum code size; the data
            // sub-blocks that follow are joined before decoding.
            int minSize = gif[pos + 10];
            pos += 11;
            var data = new List<byte>();
            while (gif[pos] != 0) { data.AddRange(gif.Skip(pos + 1).Take(gif[pos])); pos += gif[pos] + 1; }
            pos++;
            frames.Add(Lzw(data.ToArray(), minSize));
        }
        return frames;
    }

    static int[] Lzw(byte[] data, int minSize)
    {
        // The clear code is 2 to the power minSize and the end code is one more, with codes
        // starting minSize + 1 bits wide. For example, minSize 2 gives clear 4, end 5 and 3-bit
        // codes.
        int clear = 1 << minSize, size = minSize + 1, bit = 0;
        var table = new List<int[]>();
        var output = new List<int>();
        int[] previous = null;
        while (true)
        {
            int code = 0;
            // Codes are packed least significant bit first, running across byte boundaries.
            for (int i = 0; i < size; i++, bit++) code |= ((data[bit >> 3] >> (bit & 7)) & 1) << i;
            // A clear code rebuilds the table as single values from 0 up to the end code and
            // resets the width and previous. The stream must start with one, since the table is
            // empty before it.
            if (code == clear) { table = Enumerable.Range(0, clear + 2).Select(c => new[] { c }).ToList(); size = minSize + 1; previous = null; continue; }
            if (code == clear + 1) return output.ToArray();
            // A code one past the table decodes as previous followed by previous's first value.
            int[] entry = code < table.Count ? table[code] : previous.Concat(new[] { previous[0] }).ToArray();
            output.AddRange(entry);
            if (previous != null) table.Add(previous.Concat(new[] { entry[0] }).ToArray());
            // The width grows when the table fills its current width, up to a cap of 12 bits.
            if (table.Count == 1 << size && size < 12) size++;
            previous = entry;
        }
    }

    /// <summary>
    /// Listing IDisposable again on the class maps the interface to this method, so the base
    /// cleanup runs and then the server is disposed.
    /// </summary>
    public new void Dispose()
    {
        base.Dispose();
        m_server.Dispose();
    }
}
