// Part of the stand-in for the report renderer eTdsWizardReport.exe.
// PDFsharp finds no fonts by itself off Windows; this resolver hands it TrueType files from disk:
// DejaVu Sans (Debian's fonts-dejavu-core) on Linux, Arial from the Windows font folder, or any
// .ttf of those names in a Fonts folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Fonts;

namespace eTdsWizardReport
{
    internal sealed class FileFontResolver : IFontResolver
    {
        public const string Family = "ReportSans";

        private static readonly string[][] Candidates =
        {
            new[] { "DejaVuSans.ttf", "arial.ttf", "LiberationSans-Regular.ttf" },
            new[] { "DejaVuSans-Bold.ttf", "arialbd.ttf", "LiberationSans-Bold.ttf" }
        };

        private static readonly string[] Folders =
        {
            Path.Combine(Program.ProgramDir, "Fonts"),
            "/usr/share/fonts/truetype/dejavu",
            "/usr/share/fonts/truetype/liberation",
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts)
        };

        private readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(isBold ? "ReportSans-Bold" : "ReportSans-Regular");
        }

        public byte[] GetFont(string faceName)
        {
            if (cache.TryGetValue(faceName, out byte[] data))
                return data;
            foreach (string name in Candidates[faceName.EndsWith("-Bold") ? 1 : 0])
                foreach (string folder in Folders)
                {
                    if (string.IsNullOrEmpty(folder))
                        continue;
                    string path = Path.Combine(folder, name);
                    if (File.Exists(path))
                        return cache[faceName] = File.ReadAllBytes(path);
                }
            throw new FileNotFoundException("No TrueType font found for the report (install Debian's fonts-dejavu-core).");
        }
    }
}
