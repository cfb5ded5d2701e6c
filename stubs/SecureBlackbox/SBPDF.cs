// Stand-in for the SecureBlackbox unit SBPDF: only the members eTdsWizard calls. A document is
// read from its stream and written back unchanged on Close(true); it cannot apply a signature, so
// Close(true) after AddSignature refuses with an error instead of reporting a signed file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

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
        pbsNoBackground,
        pbsCustom
    }

    /// <summary>
    /// Base of the security handlers that a signature uses.
    /// </summary>
    public class TElPDFSecurityHandler
    {
    }

    /// <summary>
    /// Look of the visible signature box.
    /// </summary>
    public class TElPDFSignatureWidgetProps
    {
        public TSBPDFWidgetBackgroundStyle BackgroundStyle { get; set; }
        public bool AutoText { get; set; }
        public string Header { get; set; } = "";
        public string SignerCaption { get; set; } = "";
        public string SignerInfo { get; set; } = "";
        public string AlgorithmCaption { get; set; } = "";
        public bool AutoPos { get; set; }
        public bool ShowOnAllPages { get; set; }
        public int OffsetX { get; set; }
        public int OffsetY { get; set; }
        public bool ShowTimestamp { get; set; }
        public bool AutoFontSize { get; set; }
        public double TitleFontSize { get; set; }
        public double SectionTitleFontSize { get; set; }
        public double SectionTextFontSize { get; set; }
        public double TimestampFontSize { get; set; }
        public bool AutoSize { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class TElPDFSignature
    {
        public int Page { get; set; }
        public TElPDFSecurityHandler Handler { get; set; }
        public DateTime SigningTime { get; set; }
        public bool Invisible { get; set; }
        public string Reason { get; set; } = "";
        public TElPDFSignatureWidgetProps WidgetProps { get; } = new TElPDFSignatureWidgetProps();
    }

    public class TElPDFDocument : IDisposable
    {
        private Stream stream;
        private byte[] content;
        private readonly List<TElPDFSignature> signatures = new List<TElPDFSignature>();

        /// <summary>
        /// Reads the whole PDF from the stream; the stream stays open for Close(true).
        /// </summary>
        public void Open(Stream pdfStream)
        {
            if (pdfStream == null) throw new ArgumentNullException(nameof(pdfStream));
            if (pdfStream.CanSeek) pdfStream.Position = 0;
            using (MemoryStream ms = new MemoryStream())
            {
                pdfStream.CopyTo(ms);
                content = ms.ToArray();
            }
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(content);
            if (!text.StartsWith("%PDF-", StringComparison.Ordinal))
                throw new InvalidDataException("The file is not a PDF document.");
            Encrypted = text.Contains("/Encrypt");
            PageInfoCount = Regex.Matches(text, @"/Type\s*/Page(?![A-Za-z])").Count;
            stream = pdfStream;
            signatures.Clear();
        }

        public bool Encrypted { get; private set; }

        /// <summary>
        /// Number of page objects found in the file (0 before Open).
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
        /// Closes the document; with save, writes it back to the stream it was opened from.
        /// </summary>
        public void Close(bool save)
        {
            try
            {
                if (save && stream != null)
                {
                    if (signatures.Count > 0)
                        throw new NotSupportedException("PDF signing is not available in this build.");
                    stream.Position = 0;
                    stream.Write(content, 0, content.Length);
                    stream.SetLength(content.Length);
                    stream.Flush();
                }
            }
            finally
            {
                stream = null;
                content = null;
                signatures.Clear();
            }
        }

        public void Dispose()
        {
            stream = null;
            content = null;
            signatures.Clear();
        }
    }
}
