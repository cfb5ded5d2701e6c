// Stand-in for the SecureBlackbox unit SBPDF: only the members eTdsWizard calls, done with
// PDFsharp 6.2.4. Open reads the PDF (Encrypted tells an encrypted one), AddSignature adds a
// signature, and Close(true) writes the signed PDF back to the stream it was opened from: a
// PKCS#7 detached signature (adbe.pkcs7.detached) made with the certificate and private key of
// the handler's certificate storage, over the whole file but the signature itself (ByteRange),
// and unless Invisible a visible box on the chosen page (or drawn on every page with
// ShowOnAllPages) at OffsetX/OffsetY (points from the page's lower left corner), Width x Height,
// with the widget texts. PDFsharp rewrites the file when it saves: no incremental update.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Annotations;
using PdfSharp.Pdf.IO;
using PdfSharp.Pdf.Signatures;

namespace SBPDF
{
    public static class Unit
    {
        public static void Initialize()
        {
        }
    }

    public enum TSBPDFWidgetBackgroundStyle
    {
        pbsDefault,
        pbsNoBackground
    }

    /// <summary>
    /// Base of the security handlers that a signature uses.
    /// </summary>
    public class TElPDFSecurityHandler
    {
    }

    /// <summary>
    /// Look of the visible signature box. With AutoText the box shows the header, the signer
    /// caption with the signer (SignerInfo, else the certificate's name) and the algorithm
    /// caption with the algorithm; sizes are in points.
    /// </summary>
    public class TElPDFSignatureWidgetProps
    {
        public TSBPDFWidgetBackgroundStyle BackgroundStyle { get; set; }
        public bool AutoText { get; set; } = true;
        public string Header { get; set; } = "Digital signature";
        public string SignerCaption { get; set; } = "Signer:";
        public string SignerInfo { get; set; } = "";
        public string AlgorithmCaption { get; set; } = "Algorithm:";
        /// <summary>
        /// Kept as set; the box is always placed at OffsetX/OffsetY.
        /// </summary>
        public bool AutoPos { get; set; }
        public bool ShowOnAllPages { get; set; }
        public int OffsetX { get; set; }
        public int OffsetY { get; set; }
        public bool ShowTimestamp { get; set; }
        /// <summary>
        /// Kept as set; the font sizes below are always used.
        /// </summary>
        public bool AutoFontSize { get; set; }
        public double TitleFontSize { get; set; } = 8;
        public double SectionTitleFontSize { get; set; } = 7;
        public double SectionTextFontSize { get; set; } = 7;
        public double TimestampFontSize { get; set; } = 5;
        /// <summary>
        /// With AutoSize the box fits its text; without, it is Width x Height.
        /// </summary>
        public bool AutoSize { get; set; } = true;
        public int Width { get; set; } = 100;
        public int Height { get; set; } = 50;
    }

    public class TElPDFSignature
    {
        public int Page { get; set; }
        public TElPDFSecurityHandler Handler { get; set; }
        public DateTime SigningTime { get; set; } = DateTime.UtcNow;
        public bool Invisible { get; set; }
        public string Reason { get; set; } = "";
        public TElPDFSignatureWidgetProps WidgetProps { get; } = new TElPDFSignatureWidgetProps();
    }

    public class TElPDFDocument : IDisposable
    {
        private Stream stream;
        private byte[] content;
        private PdfDocument pdf;
        private readonly List<TElPDFSignature> signatures = new List<TElPDFSignature>();

        /// <summary>
        /// Reads the whole PDF from the stream; the stream stays open for Close(true). An
        /// encrypted PDF opens with Encrypted set and cannot be saved; anything that is not a
        /// readable PDF throws.
        /// </summary>
        public void Open(Stream pdfStream)
        {
            if (pdfStream == null) throw new ArgumentNullException(nameof(pdfStream));
            Release();
            if (pdfStream.CanSeek) pdfStream.Position = 0;
            using (MemoryStream ms = new MemoryStream())
            {
                pdfStream.CopyTo(ms);
                content = ms.ToArray();
            }
            stream = pdfStream;
            Encrypted = false;
            PageInfoCount = 0;

            bool passwordAsked = false;
            try
            {
                pdf = PdfReader.Open(new MemoryStream(content, false), PdfDocumentOpenMode.Modify,
                    args => { passwordAsked = true; args.Abort = true; });
            }
            catch (Exception)
            {
                pdf = null;
                // A password-protected file, or one whose trailer names an encryption dictionary.
                if (passwordAsked || Encoding.GetEncoding("ISO-8859-1").GetString(content).Contains("/Encrypt"))
                {
                    Encrypted = true;
                    return;
                }
                throw;
            }
            if (pdf == null)
            {
                if (!passwordAsked) throw new InvalidDataException("The file is not a PDF document.");
                Encrypted = true;
                return;
            }
            Encrypted = passwordAsked || pdf.SecuritySettings.IsEncrypted;
            PageInfoCount = pdf.PageCount;
        }

        public bool Encrypted { get; private set; }

        /// <summary>
        /// Number of pages (0 before Open).
        /// </summary>
        public int PageInfoCount { get; private set; }

        public int AddSignature()
        {
            signatures.Add(new TElPDFSignature());
            return signatures.Count - 1;
        }

        public TElPDFSignature get_Signatures(int index)
        {
            return signatures[index];
        }

        /// <summary>
        /// Closes the document; with save, writes it back to the stream it was opened from,
        /// signed when a signature was added.
        /// </summary>
        public void Close(bool save)
        {
            try
            {
                if (save && stream != null)
                {
                    byte[] output = signatures.Count == 0 ? content : Sign();
                    stream.Position = 0;
                    stream.Write(output, 0, output.Length);
                    stream.SetLength(output.Length);
                    stream.Flush();
                }
            }
            finally
            {
                Release();
                signatures.Clear();
            }
        }

        public void Dispose()
        {
            Release();
            signatures.Clear();
        }

        private void Release()
        {
            pdf?.Dispose();
            pdf = null;
            stream = null;
            content = null;
        }

        private byte[] Sign()
        {
            if (pdf == null)
                throw new InvalidOperationException(Encrypted ? "The document is encrypted and cannot be signed." : "No document is open.");
            if (signatures.Count > 1)
                throw new NotSupportedException("Only one signature can be added at a time.");

            TElPDFSignature sig = signatures[0];
            SBPDFSecurity.TElPDFPublicKeySecurityHandler handler = sig.Handler as SBPDFSecurity.TElPDFPublicKeySecurityHandler;
            if (handler == null || handler.CertStorage == null || handler.CertStorage.Count == 0 || handler.CertStorage.get_Certificates(0).Certificate == null)
                throw new InvalidOperationException("No signing certificate was given.");
            X509Certificate2 certificate = handler.CertStorage.get_Certificates(0).Certificate;
            if (!certificate.HasPrivateKey)
                throw new CryptographicException("The certificate " + certificate.GetNameInfo(X509NameType.SimpleName, false) + " has no private key.");
            if (sig.Page < 0 || sig.Page >= pdf.PageCount)
                throw new ArgumentOutOfRangeException("Page", "The document has no page " + (sig.Page + 1) + ".");

            SignatureFonts.Register();
            TElPDFSignatureWidgetProps props = sig.WidgetProps;
            SignatureBox box = new SignatureBox(props, certificate, sig.SigningTime);
            XRect rect = new XRect();
            if (!sig.Invisible)
            {
                rect = box.PageRect();
                if (props.ShowOnAllPages)
                {
                    for (int i = 0; i < pdf.PageCount; i++)
                    {
                        if (i == sig.Page) continue;
                        PdfPage other = pdf.Pages[i];
                        using (XGraphics gfx = XGraphics.FromPdfPage(other, XGraphicsPdfPageOptions.Append))
                        {
                            gfx.TranslateTransform(rect.X, other.Height.Point - rect.Y - rect.Height);
                            box.DrawAppearance(gfx, rect);
                        }
                    }
                }
            }
            DigitalSignatureOptions options = new DigitalSignatureOptions
            {
                Reason = sig.Reason,
                PageIndex = sig.Page,
                AppName = "eTdsWizard",
                Rectangle = rect,
                AppearanceHandler = sig.Invisible ? null : box
            };

            // pstPKCS7SHA1: PKCS#7 detached with a SHA-1 digest.
            DigitalSignatureHandler.ForDocument(pdf, new PdfSharpDefaultSigner(certificate, PdfMessageDigestType.SHA1, null), options);

            // PDFsharp saves through async code; without the window's synchronisation context it
            // cannot wait on itself.
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    pdf.Save(ms, false);
                    return ms.ToArray();
                }
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }
    }

    /// <summary>
    /// Draws the signature box: the widget's lines of text, in the widget's font sizes.
    /// </summary>
    internal sealed class SignatureBox : IAnnotationAppearanceHandler
    {
        private readonly TElPDFSignatureWidgetProps props;
        private readonly List<KeyValuePair<string, XFont>> lines = new List<KeyValuePair<string, XFont>>();

        public SignatureBox(TElPDFSignatureWidgetProps props, X509Certificate2 certificate, DateTime signingTime)
        {
            this.props = props;
            AddLine(props.Header, props.TitleFontSize, true);
            AddLine(props.SignerCaption, props.SectionTitleFontSize, true);
            string signer = props.SignerInfo;
            if (props.AutoText && string.IsNullOrEmpty(signer))
                signer = certificate.GetNameInfo(X509NameType.SimpleName, false);
            AddLine(signer, props.SectionTextFontSize, false);
            AddLine(props.AlgorithmCaption, props.SectionTitleFontSize, true);
            if (props.AutoText)
                AddLine("PKCS#7 / SHA-1", props.SectionTextFontSize, false);
            if (props.ShowTimestamp)
                AddLine(signingTime.ToLocalTime().ToString("dd-MM-yyyy HH:mm:ss"), props.TimestampFontSize, false);
        }

        private void AddLine(string text, double size, bool bold)
        {
            if (string.IsNullOrEmpty(text) || size <= 0) return;
            lines.Add(new KeyValuePair<string, XFont>(text, new XFont(SignatureFonts.Family, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular)));
        }

        /// <summary>
        /// The box on a page in PDFsharp's terms: OffsetX/OffsetY are points from the lower left
        /// corner of the page to the lower left corner of the box.
        /// </summary>
        public XRect PageRect()
        {
            double width = props.Width, height = props.Height;
            if (props.AutoSize)
            {
                width = 0;
                height = 4;
                XGraphics measure = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);
                foreach (KeyValuePair<string, XFont> line in lines)
                {
                    width = Math.Max(width, measure.MeasureString(line.Key, line.Value).Width + 4);
                    height += line.Value.GetHeight();
                }
            }
            return new XRect(props.OffsetX, props.OffsetY, Math.Max(width, 1), Math.Max(height, 1));
        }

        /// <summary>
        /// Draws into the box's own space: only the size of rect counts, its corner is (0, 0).
        /// </summary>
        public void DrawAppearance(XGraphics gfx, XRect rect)
        {
            rect = new XRect(0, 0, rect.Width, rect.Height);
            if (props.BackgroundStyle != TSBPDFWidgetBackgroundStyle.pbsNoBackground)
                gfx.DrawRectangle(XPens.Gray, new XSolidBrush(XColor.FromArgb(240, 240, 240)), rect);
            double y = rect.Y + 2;
            foreach (KeyValuePair<string, XFont> line in lines)
            {
                gfx.DrawString(line.Key, line.Value, XBrushes.Black, new XRect(rect.X + 2, y, rect.Width - 4, line.Value.GetHeight()), XStringFormats.TopLeft);
                y += line.Value.GetHeight();
            }
        }
    }

    /// <summary>
    /// PDFsharp finds no fonts by itself off Windows: the box text uses DejaVu Sans (Debian's
    /// fonts-dejavu-core) or Arial from the Windows font folder.
    /// </summary>
    internal sealed class SignatureFonts : IFontResolver
    {
        public const string Family = "Arial";

        private static readonly string[][] Candidates =
        {
            new[] { "DejaVuSans.ttf", "arial.ttf", "LiberationSans-Regular.ttf" },
            new[] { "DejaVuSans-Bold.ttf", "arialbd.ttf", "LiberationSans-Bold.ttf" }
        };

        private static readonly object sync = new object();
        private readonly Dictionary<string, byte[]> cache = new Dictionary<string, byte[]>();

        /// <summary>
        /// Installs this resolver unless the process already has one (then as the fallback).
        /// </summary>
        public static void Register()
        {
            lock (sync)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new SignatureFonts();
                else if (!(GlobalFontSettings.FontResolver is SignatureFonts) && GlobalFontSettings.FallbackFontResolver == null)
                    GlobalFontSettings.FallbackFontResolver = new SignatureFonts();
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(isBold ? "SignatureSans-Bold" : "SignatureSans");
        }

        public byte[] GetFont(string faceName)
        {
            lock (cache)
            {
                byte[] data;
                if (cache.TryGetValue(faceName, out data))
                    return data;
                string[] folders =
                {
                    Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fonts"),
                    "/usr/share/fonts/truetype/dejavu",
                    "/usr/share/fonts/truetype/liberation",
                    Environment.GetFolderPath(Environment.SpecialFolder.Fonts)
                };
                foreach (string name in Candidates[faceName.EndsWith("-Bold", StringComparison.Ordinal) ? 1 : 0])
                    foreach (string folder in folders)
                    {
                        if (string.IsNullOrEmpty(folder)) continue;
                        string path = Path.Combine(folder, name);
                        if (File.Exists(path))
                            return cache[faceName] = File.ReadAllBytes(path);
                    }
            }
            throw new FileNotFoundException("No TrueType font found for the signature box (install Debian's fonts-dejavu-core).");
        }
    }
}
