/*
 * Command-line tool that reads a tab-separated asset list and generates content for two games in
 * one of two modes. Sources writes PNGs, font descriptions and a content-pipeline project file
 * into each game's Content folder. Build writes .xnb binaries (via XnbWriter, Effects.For and
 * Models.Write), silent Ogg songs, XACT engine and bank files, and tutorial XML into a given
 * output folder. Texture names that begin with "/" are skipped by Sources and produced by Build,
 * rooted at the output folder instead of Content.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ContentGen
{
    /// <summary>
    /// Placeholder content for both games, listed in assets.txt.
    ///   ContentGen sources &lt;repo&gt;            : writes each game's Content/ PNGs, .spritefont files and Content.mgcb
    ///   ContentGen build &lt;game&gt; &lt;outdir&gt;   : writes the .xnb files mgcb can't build here (models, effects, cube
    ///                                         textures, songs + .ogg), the XACT files and the tutorial playlists
    ///                                         (game: jig or pool; outdir: the game's output folder)
    /// </summary>
    static class Program
    {
        /// <summary>
        /// One manifest line; Args is empty when the line has no fourth column.
        /// </summary>
        class Asset { public string Game, Kind, Name; public string[] Args; }

        static int Main(string[] args)
        {
            // build reads the manifest copied beside the executable, while sources reads the one
            // in the repository.
            string manifest = Path.Combine(AppContext.BaseDirectory, "assets.txt");
            if (args.Length == 2 && args[0] == "sources") { Sources(Load(Path.Combine(args[1], "tools/ContentGen/assets.txt")), args[1]); return 0; }
            if (args.Length == 3 && args[0] == "build") { Build(Load(manifest), args[1], args[2]); return 0; }
            Console.Error.WriteLine("usage: ContentGen sources <repo> | ContentGen build <jig|pool> <outdir>");
            return 1;
        }

        /// <summary>
        /// Skips blank lines and lines whose first character is "#". Every other line needs at
        /// least three tab-separated fields, or the indexing throws. Arguments split on single
        /// spaces.
        /// </summary>
        static List<Asset> Load(string path) =>
            File.ReadAllLines(path).Where(l => l.Trim().Length > 0 && !l.StartsWith("#"))
                .Select(l => l.Split('\t')).Select(p => new Asset { Game = p[0], Kind = p[1], Name = p[2], Args = p.Length > 3 ? p[3].Split(' ') : new string[0] }).ToList();

        /// <summary>
        /// Any game other than "jig", unknown names included, maps to the second folder.
        /// </summary>
        static string GameDir(string game) => game == "jig" ? "002_ExtreameJigsawMadness" : "001_NormalMappingEffect";

        // ---------------- sources: PNG + spritefont + mgcb ----------------

        static void Sources(List<Asset> assets, string repo)
        {
            // Each game gets its own Content.mgcb, rebuilt from scratch on every run.
            foreach (var game in new[] { "jig", "pool" })
            {
                string dir = Path.Combine(repo, GameDir(game), "Content");
                var mgcb = new StringBuilder();
                mgcb.Append("# Placeholder content, written by tools/ContentGen (\"dotnet run --project tools/ContentGen -- sources .\").\n");
                mgcb.Append("#----------------------------- Global Properties ----------------------------#\n\n");
                mgcb.Append("/outputDir:bin/$(Platform)\n/intermediateDir:obj/$(Platform)\n/platform:DesktopGL\n/config:\n/profile:HiDef\n/compress:False\n\n");
                mgcb.Append("#-------------------------------- References --------------------------------#\n\n\n");
                mgcb.Append("#---------------------------------- Content ---------------------------------#\n\n");
                int picture = 0;
                var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var a in assets.Where(a => a.Game == game))
                {
                    // mgcb treats paths without regard to case: a second name differing only in case (Fonts/ and fonts/)
                    // gets its own source file and the asked-for name as its link.
                    string src = seen.Add(a.Name) ? a.Name : a.Name + "-" + seen.Count;
                    if (a.Kind == "tex")
                    {
                        // Args[0] is "WxH" and Args[1] the style name.
                        var wh = a.Args[0].Split('x');
                        int w = int.Parse(wh[0]), h = int.Parse(wh[1]);
                        string style = a.Args[1];
                        string file = a.Name.TrimStart('/') + ".png";
                        // The size is parsed before this skip, so a malformed size throws even for
                        // a texture Build will write.
                        if (a.Name.StartsWith("/")) continue; // written by "build"
                        Png.Write(Path.Combine(dir, file), w, h, Pixels(style, w, h, a.Name, ref picture));
                        // Every texture gets the same processor settings: premultiplied alpha, no
                        // mipmaps, no resizing, Color format.
                        mgcb.Append($"#begin {file}\n/importer:TextureImporter\n/processor:TextureProcessor\n");
                        mgcb.Append("/processorParam:ColorKeyColor=255,0,255,255\n/processorParam:ColorKeyEnabled=False\n/processorParam:GenerateMipmaps=False\n");
                        mgcb.Append("/processorParam:PremultiplyAlpha=True\n/processorParam:ResizeToPowerOfTwo=False\n/processorParam:MakeSquare=False\n/processorParam:TextureFormat=Color\n");
                        mgcb.Append($"/build:{file}\n\n");
                    }
                    else if (a.Kind == "font")
                    {
                        string file = src + ".spritefont";
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(dir, file)));
                        // Args[0] is the point size and Args[1] the font file name under a fixed
                        // system font folder.
                        File.WriteAllText(Path.Combine(dir, file), SpriteFont("/usr/share/fonts/truetype/dejavu/" + a.Args[1], a.Args[0]));
                        mgcb.Append($"#begin {file}\n/importer:FontDescriptionImporter\n/processor:FontDescriptionProcessor\n");
                        mgcb.Append("/processorParam:PremultiplyAlpha=True\n/processorParam:TextureFormat=Color\n");
                        // For a renamed source, the ";link" form keeps the built asset under the
                        // requested name.
                        mgcb.Append(src == a.Name ? $"/build:{file}\n\n" : $"/build:{file};{a.Name}.spritefont\n\n");
                    }
                }
                File.WriteAllText(Path.Combine(dir, "Content.mgcb"), mgcb.ToString());
            }
        }

        /// <summary>
        /// Packs into 0xRRGGBBAA, the order Png.Write takes apart; each part should be 0 to 255, as
        /// larger values spill into the neighbouring byte.
        /// </summary>
        static uint Rgba(int r, int g, int b, int a) => (uint)((r << 24) | (g << 16) | (b << 8) | a);

        /// <summary>
        /// Returns one colour function per style; an unknown style throws.
        /// </summary>
        static Func<int, int, uint> Pixels(string style, int w, int h, string name, ref int picture)
        {
            switch (style)
            {
                case "picture":
                    {
                        // Flat colour; each picture (and its thumbnail) its own shade.
                        string b = name.Substring(name.LastIndexOf('/') + 1);
                        if (b.EndsWith("thumb")) b = b.Substring(0, b.Length - 5);
                        // Example: base name "a" hashes to 7*31+97 = 314 = 0x13A, giving
                        // Rgba(64+58, 64+1, 64+0) = (122, 65, 64). Each channel stays in 64 to
                        // 191.
                        int hsh = b.Aggregate(7, (s, c) => s * 31 + c) & 0xffffff;
                        uint c = Rgba(64 + (hsh & 0x7f), 64 + ((hsh >> 8) & 0x7f), 64 + ((hsh >> 16) & 0x7f), 255);
                        return (x, y) => c;
                    }
                case "screen": return (x, y) => Rgba(32, 32, 40, 255);
                case "white": return (x, y) => Rgba(255, 255, 255, 255);
                case "ui": return (x, y) => Rgba(200, 200, 200, 160);
                case "ball":
                    {
                        string b = name.Substring(name.LastIndexOf('/') + 1);
                        // A name starting with digit d gets (40+20d, 90, 200-15d). Example: "3"
                        // gives (100, 90, 155).
                        uint c = b == "white" ? Rgba(240, 240, 240, 255) : b.StartsWith("red") ? Rgba(200, 30, 30, 255) : b.StartsWith("yellow") ? Rgba(230, 200, 30, 255)
                            : b == "8ball" ? Rgba(20, 20, 20, 255) : Rgba(40 + (b[0] - '0') * 20, 90, 200 - (b[0] - '0') * 15, 255);
                        return (x, y) => c;
                    }
                case "hand":
                    // Opaque in a centred square (the part that picks pieces up), clear around it.
                    return (x, y) => (Math.Abs(x - w / 2 + 0.5) < w / 4.0 && Math.Abs(y - h / 2 + 0.5) < h / 4.0) ? Rgba(255, 255, 255, 255) : 0u;
                case "frame":
                    // A glow frame: white at the edges fading to clear an eighth of the way in, clear in the middle.
                    return (x, y) =>
                    {
                        int edge = Math.Min(Math.Min(x, w - 1 - x), Math.Min(y, h - 1 - y));
                        // Alpha drops by 255/(w/8) per pixel inward. Example: w = 64, edge 4 gives
                        // 255-127 = 128, and edge 8 or more gives 0. Max(1, …) avoids dividing by
                        // zero below width 8, and the fade uses w on both axes.
                        int a = Math.Max(0, 255 - edge * 255 / Math.Max(1, w / 8));
                        return Rgba(255, 255, 255, a);
                    };
                case "dot":
                    // A particle: a round spot fading to clear at its rim, white (red for names ending in "red").
                    {
                        bool red = name.EndsWith("red");
                        return (x, y) =>
                        {
                            // Normalised distance from the centre: 0 at the middle, 1 at the
                            // middle of each edge, above 1 in the corners, which therefore stay
                            // clear.
                            double d = Math.Sqrt(Math.Pow((x + 0.5) / w * 2 - 1, 2) + Math.Pow((y + 0.5) / h * 2 - 1, 2));
                            int a = (int)(255 * Math.Max(0, 1 - d));
                            return red ? Rgba(255, 40, 40, a) : Rgba(255, 255, 255, a);
                        };
                    }
                case "mask-main":
                    // Square pieces: the quadrant meeting the grid vertex belongs to the corner whose piece lies there
                    // (top-left quadrant = corner 2 of the piece above-left, top-right = corner 3, bottom-left = corner 1,
                    // bottom-right = corner 0); key colours as getmainpixilalpha compares them (G,B).
                    return (x, y) =>
                    {
                        // For odd sizes the right and bottom halves get the extra pixel; example:
                        // w = 5 puts x 0 to 1 left and 2 to 4 right.
                        bool right = x >= w / 2, bottom = y >= h / 2;
                        if (!right && !bottom) return Rgba(30, 255, 199, 255);
                        if (right && !bottom) return Rgba(224, 59, 26, 255);
                        if (!right && bottom) return Rgba(30, 255, 13, 255);
                        return Rgba(30, 35, 255, 255);
                    };
                case "mask-lr":
                    // x across the edge: right half belongs to the piece on the right (its left edge, blue 78),
                    // left half to the piece on the left (its right edge, blue 14).
                    return (x, y) => x >= w / 2 ? Rgba(49, 82, 78, 255) : Rgba(81, 14, 14, 255);
                case "mask-tb":
                    // y across the edge: bottom half = top edge of the piece below (blue 222), top half = bottom edge of the piece above (blue 14).
                    return (x, y) => y >= h / 2 ? Rgba(255, 0, 222, 255) : Rgba(22, 81, 14, 255);
            }
            throw new Exception("unknown style " + style);
        }

        /// <summary>
        /// The size string is inserted unchanged; glyphs cover characters 32 to 126, with "?"
        /// standing in for any other.
        /// </summary>
        static string SpriteFont(string ttf, string size) =>
$@"<?xml version=""1.0"" encoding=""utf-8""?>
<!-- Placeholder font over Debian's DejaVu (fonts-dejavu-core), written by tools/ContentGen. -->
<XnaContent xmlns:Graphics=""Microsoft.Xna.Framework.Content.Pipeline.Graphics"">
  <Asset Type=""Graphics:FontDescription"">
    <FontName>{ttf}</FontName>
    <Size>{size}</Size>
    <Spacing>0</Spacing>
    <UseKerning>true</UseKerning>
    <Style>Regular</Style>
    <DefaultCharacter>?</DefaultCharacter>
    <CharacterRegions>
      <CharacterRegion>
        <Start>&#32;</Start>
        <End>&#126;</End>
      </CharacterRegion>
    </CharacterRegions>
  </Asset>
</XnaContent>
";

        // ---------------- build: xnb + XACT + ogg + xml ----------------

        static void Build(List<Asset> assets, string game, string outDir)
        {
            string content = Path.Combine(outDir, "Content");
            // Only kinds in the switch are built here; fonts are left to the pipeline.
            foreach (var a in assets.Where(a => a.Game == game))
            {
                // A leading "/" roots the file at outDir rather than Content, matching the names
                // Sources skipped.
                string path = a.Name.StartsWith("/") ? Path.Combine(outDir, a.Name.Substring(1)) : Path.Combine(content, a.Name);
                switch (a.Kind)
                {
                    case "effect": WriteEffect(path + ".xnb", Effects.For(a.Name)); break;
                    case "model": Models.Write(path + ".xnb", a.Name); break;
                    case "cube": WriteCube(path + ".xnb", 16); break;
                    case "song":
                        Ogg.WriteSilence(path + ".ogg", 10);
                        // The song .xnb names its .ogg by bare file name, so both land in the same
                        // folder; 10000 ms matches the 10 seconds of silence.
                        WriteSong(path + ".xnb", Path.GetFileName(path) + ".ogg", 10000);
                        break;
                    case "tex":
                        if (a.Name.StartsWith("/")) { var wh = a.Args[0].Split('x'); WriteTexture(path + ".xnb", int.Parse(wh[0]), int.Parse(wh[1])); }
                        break;
                }
            }
            if (game == "jig")
            {
                string s = Path.Combine(content, "sounds");
                // The same bank name goes to the wave bank and into the sound bank so the sound
                // bank's reference matches it.
                Xact.WriteEngine(Path.Combine(s, "jigsounds.xgs"));
                Xact.WriteWaveBank(Path.Combine(s, "jigWave Bank.xwb"), "jigWave Bank");
                Xact.WriteSoundBank(Path.Combine(s, "jigSound Bank.xsb"), "jigWave Bank", Cues);
                foreach (var t in new[] { "Tutorial1", "bunkertut", "machineguntut", "artut" })
                {
                    Directory.CreateDirectory(Path.Combine(content, "tutorials"));
                    File.WriteAllText(Path.Combine(content, "tutorials", t + ".xml"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<!-- Placeholder tutorial playlist entry. -->\n<tutorial />\n");
                }
            }
            else
            {
                string s = Path.Combine(content, "poolsounds");
                Xact.WriteEngine(Path.Combine(s, "poolsounds.xgs"));
                Xact.WriteWaveBank(Path.Combine(s, "poolWave Bank.xwb"), "poolWave Bank");
                Xact.WriteSoundBank(Path.Combine(s, "poolSound Bank.xsb"), "poolWave Bank", Cues);
            }
        }

        /// <summary>Every cue name either game plays; both sound banks hold all of them.</summary>
        public static readonly string[] Cues = (
            "30secondsleft ARRP AdditivePulse BEEP1C Go Powerup Six addscore autolock ballimpact ballpocket barambient bleep boo boom_1 " +
            "chargesound cheer claps3 click clock cuestrike eight electrocute energydrain fadeready five four free getready glassshatter " +
            "hitcusion justintime lockready menuback menuselect menuwoosh nine notready one ping placekk pop rapidfire rotate scattershot " +
            "seven sixtyseconds smallwoosh smartbomb sonarping spooky suck ten three tilecantbeplacedhere two weapondrop").Split(' ');

        static void WriteEffect(string path, Mgfx fx)
        {
            var x = new XnbWriter();
            byte[] code = fx.Build();
            XnbWriter.Write7(x.W, x.Reader("EffectReader"));
            x.W.Write(code.Length); x.W.Write(code);
            x.Save(path);
        }

        /// <summary>
        /// Surface format 0, edge size and one level, then six faces, each a byte count and
        /// size*size four-byte pixels. Example: size 16 gives 1024 bytes per face.
        /// </summary>
        static void WriteCube(string path, int size)
        {
            var x = new XnbWriter();
            XnbWriter.Write7(x.W, x.Reader("TextureCubeReader"));
            x.W.Write(0); x.W.Write(size); x.W.Write(1);
            for (int f = 0; f < 6; f++)
            {
                x.W.Write(size * size * 4);
                for (int i = 0; i < size * size; i++) { x.W.Write((byte)40); x.W.Write((byte)40); x.W.Write((byte)60); x.W.Write((byte)255); }
            }
            x.Save(path);
        }

        static void WriteTexture(string path, int w, int h)
        {
            var x = new XnbWriter();
            XnbWriter.Write7(x.W, x.Reader("Texture2DReader"));
            // Format 0, width, height, one level, then the byte count and all-white pixels, since
            // 0xffffffff sets all four bytes to 255.
            x.W.Write(0); x.W.Write(w); x.W.Write(h); x.W.Write(1);
            x.W.Write(w * h * 4);
            for (int i = 0; i < w * h; i++) x.W.Write(0xffffffffu);
            x.Save(path);
        }

        static void WriteSong(string path, string oggName, int ms)
        {
            var x = new XnbWriter();
            XnbWriter.Write7(x.W, x.Reader("SongReader"));
            x.W.Write(oggName);
            // The duration is written as its own typed object, announced through the Int32 reader
            // before the value.
            XnbWriter.Write7(x.W, x.Reader("Int32Reader"));
            x.W.Write(ms);
            x.Save(path);
        }
    }
}
