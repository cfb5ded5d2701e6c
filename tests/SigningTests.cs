/*
 * Exercises the main window's Digital Sign and SMTP tabs on real files. Each signing test makes
 * PDFs with PdfSharp in its own temp folder pair and, where a certificate is needed, puts a
 * throwaway one in the user's store. It then presses Sign through the Sign helper and checks the
 * message boxes and the output folder. For each signed file it also checks the PKCS#7 signature
 * and where the signature box was placed. The settings tests save through one window and load into
 * a second, both pointed at the same strApplicationPath. Private members of frmMainForm are
 * reached through Field, SetField and Call, and Folders and StoreCertificate undo their side
 * effects on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using eTDSWizard.WinForm;
using PdfSharp.Pdf;
using Xunit;

// Digital Sign tab: the main window signs every PDF of a folder with a certificate of the
// user's "My" store (btnSign_Click -> DigitalSig), and keeps the signature position and SMTP settings.
public class SigningTests
{
    [Fact]
    public void SignsThePdfsOfTheFolderWithTheChosenCertificate()
    {
        using (var cert = new StoreCertificate("eTdsWizard Test Signer " + Guid.NewGuid().ToString("N").Substring(0, 8)))
        using (var dirs = new Folders())
        {
            // Two files with different page counts, so the last page is page 2 for one file and
            // page 1 for the other.
            MakePdf(Path.Combine(dirs.In, "Form16A_1.pdf"), 2, false);
            MakePdf(Path.Combine(dirs.In, "Form16A_2.pdf"), 1, false);

            // Sign sets first page by default; the callback switches to last page before Sign is
            // pressed.
            List<string> messages = Sign(dirs, cert.CommonName, f => Field<RadioButton>(f, "obtLastPage").Checked = true);

            // Exactly two boxes, in this order: the summary with both counts, then the question
            // about opening the folder, which Sign answers No.
            Assert.Equal(new[] { "Signing process completed successfully" + Environment.NewLine + " Signed Files: 2" + Environment.NewLine + " Failed to sign: 0", "Do you want to open folder ?" }, messages);
            foreach (string name in new[] { "Form16A_1.pdf", "Form16A_2.pdf" })
            {
                byte[] signedPdf = File.ReadAllBytes(Path.Combine(dirs.Out, name));
                // VerifiedSignature throws when the signature does not match the bytes it covers,
                // so reaching the next line means the file verified.
                SignedCms cms = VerifiedSignature(signedPdf);
                Assert.Equal(cert.Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
                Assert.Contains(cert.CommonName, cms.SignerInfos[0].Certificate.Subject);
                // The signature box is on the last page at the chosen offsets.
                using (PdfDocument doc = PdfSharp.Pdf.IO.PdfReader.Open(new MemoryStream(signedPdf), PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
                {
                    PdfPage last = doc.Pages[doc.PageCount - 1];
                    // The /Rect array starts with the lower-left corner. The x and y offsets 325
                    // and 165 entered in Sign are expected there, compared at zero decimal places.
                    PdfArray rect = last.Annotations[0].Elements.GetArray("/Rect");
                    Assert.Equal(325, rect.Elements.GetReal(0), 0);
                    Assert.Equal(165, rect.Elements.GetReal(1), 0);
                }
            }
        }
    }

    [Fact]
    public void AnEncryptedPdfIsNotSigned()
    {
        using (var cert = new StoreCertificate("eTdsWizard Test Signer " + Guid.NewGuid().ToString("N").Substring(0, 8)))
        using (var dirs = new Folders())
        {
            // Setting the passwords makes PdfSharp save the file encrypted.
            MakePdf(Path.Combine(dirs.In, "Locked.pdf"), 1, true);

            List<string> messages = Sign(dirs, cert.CommonName, null);

            Assert.Equal(new[] { "The document is encrypted and cannot be signed" }, messages);
            // Besides the single message, no output file may appear.
            Assert.Empty(Directory.GetFiles(dirs.Out));
        }
    }

    [Fact]
    public void ADamagedPdfIsReportedAndNotCopied()
    {
        using (var cert = new StoreCertificate("eTdsWizard Test Signer " + Guid.NewGuid().ToString("N").Substring(0, 8)))
        using (var dirs = new Folders())
        {
            // Text content under a .pdf name cannot be read as a PDF. Only the "Error: " prefix of
            // the message is checked.
            File.WriteAllText(Path.Combine(dirs.In, "Broken.pdf"), "not a PDF");

            List<string> messages = Sign(dirs, cert.CommonName, null);

            Assert.Single(messages);
            Assert.StartsWith("Error: ", messages[0]);
            Assert.Empty(Directory.GetFiles(dirs.Out));
        }
    }

    [Fact]
    public void WithoutAnUnsignedPdfFolderNothingIsSigned()
    {
        using (var dirs = new Folders())
        {
            MakePdf(Path.Combine(dirs.In, "Form16A_1.pdf"), 1, false);

            // With certificateName null the certificate combo is left alone; the cleared folder
            // box must give the only message.
            List<string> messages = Sign(dirs, null, f => Field<TextBox>(f, "txtUnsignedPDFfolder").Text = "");

            Assert.Equal(new[] { "Please select Unsigned PDF folder..." }, messages);
            Assert.Empty(Directory.GetFiles(dirs.Out));
        }
    }

    [Fact]
    public void TheSignaturePositionIsKeptForTheNextStart()
    {
        using (var dirs = new Folders())
        {
            using (var form = new frmMainForm())
            {
                // Both windows use the same temp root, so the second can only get the values back
                // from what the first saved there.
                SetField(form, "strApplicationPath", dirs.Root);
                Field<ComboBox>(form, "cmbSignatureAt").Text = "Top Left";
                Field<TextBox>(form, "txtHorizontal").Text = "40";
                Field<TextBox>(form, "txtVertical").Text = "700";
                Field<RadioButton>(form, "optAllPages").Checked = true;
                // The first window is disposed before the second is built, so nothing carries over
                // in memory.
                Call(form, "CreatPositionPath");
            }
            using (var form = new frmMainForm())
            {
                SetField(form, "strApplicationPath", dirs.Root);
                Call(form, "LoadPostionDetails");
                Assert.Equal("Top Left", Field<ComboBox>(form, "cmbSignatureAt").Text);
                Assert.Equal("40", Field<TextBox>(form, "txtHorizontal").Text);
                Assert.Equal("700", Field<TextBox>(form, "txtVertical").Text);
                Assert.True(Field<RadioButton>(form, "optAllPages").Checked);
            }
        }
    }

    [Fact]
    public void TheSmtpTabSavesItsSettingsForTheNextStart()
    {
        using (var dirs = new Folders())
        {
            var values = new Dictionary<string, string>
            {
                { "txtSMTPServer", "smtp.example.com" }, { "txtPortNumber", "587" }, { "txtUserName", "tds@example.com" }, { "txtPasswordSMTP", "secret" },
                { "txtSenderName", "Accounts" }, { "txtSenderMailID", "tds@example.com" }, { "txtCCTo", "cc@example.com" }
            };
            // OpenMainWindow shows the window and pumps events, unlike the bare constructor used
            // in the other tests.
            using (var form = Ui.OpenMainWindow(demo: false))
            {
                SetField(form, "strApplicationPath", dirs.Root);
                foreach (var value in values)
                    Field<TextBox>(form, value.Key).Text = value.Value;
                Field<CheckBox>(form, "chkSSL").Checked = true;
                // Ui.Click closes and records each message box; exactly one box is expected, and
                // it must report the update.
                Assert.Contains("Updated successfully!!!", Assert.Single(Ui.Click(form, "btnSaveSMTP_Click")));
            }
            using (var form = Ui.OpenMainWindow(demo: false))
            {
                SetField(form, "strApplicationPath", dirs.Root);
                // chkSSL is checked separately because it is a CheckBox, not one of the text boxes
                // in values.
                Call(form, "loadSMTPDetails");
                foreach (var value in values)
                    Assert.Equal(value.Value, Field<TextBox>(form, value.Key).Text);
                Assert.True(Field<CheckBox>(form, "chkSSL").Checked);
            }
        }
    }

    // Fills the Digital Sign tab as a user would, presses Sign and answers every message box
    // ("No" to opening the folder); returns the messages in order. Mono shows a message box as a
    // MessageBoxForm that keeps its text in msgbox_text.
    private static List<string> Sign(Folders dirs, string certificateName, Action<frmMainForm> change)
    {
        using (var form = new frmMainForm())
        {
            SetField(form, "strApplicationPath", dirs.Root);
            Field<TextBox>(form, "txtUnsignedPDFfolder").Text = dirs.In;
            Field<TextBox>(form, "txtSavedSignedPDFfolder").Text = dirs.Out;
            Field<ComboBox>(form, "cmbSignatureAt").Text = "Bottom Right";
            Field<TextBox>(form, "txtHorizontal").Text = "325";
            Field<TextBox>(form, "txtVertical").Text = "165";
            Field<RadioButton>(form, "obtFirstPage").Checked = true;
            ComboBox certificates = Field<ComboBox>(form, "cmbSelectCertificate");
            // IndexOf returns -1 for a name that is not listed, and SelectedIndex -1 leaves no
            // certificate selected.
            if (certificateName != null)
                certificates.SelectedIndex = certificates.Items.IndexOf(certificateName);
            change?.Invoke(form);

            var messages = new List<string>();
            // btnSign_Click runs on this thread, so the timer only ticks while a modal message box
            // pumps messages. Setting DialogResult on a modal box closes it and lets the handler
            // continue.
            using (var closer = new Timer { Interval = 100 })
            {
                closer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        // The text is read before DialogResult is set, while the box is still
                        // open.
                        messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box));
                        box.DialogResult = DialogResult.No;
                    }
                };
                closer.Start();
                // The handler runs synchronously, so every box has been recorded by the time
                // Invoke returns and the timer is disposed.
                typeof(frmMainForm).GetMethod("btnSign_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
            }
            return messages;
        }
    }

    // Checks the PKCS#7 detached signature over the bytes that /ByteRange names.
    private static SignedCms VerifiedSignature(byte[] pdf)
    {
        // ISO-8859-1 maps each byte to exactly one char, so string offsets equal byte offsets in
        // pdf.
        string text = Encoding.GetEncoding("ISO-8859-1").GetString(pdf);
        // If several /ByteRange entries exist, the last one in the file is used.
        Match range = Regex.Matches(text, @"/ByteRange\s*\[\s*(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s*\]").Cast<Match>().Last();
        int[] r = Enumerable.Range(1, 4).Select(i => int.Parse(range.Groups[i].Value)).ToArray();
        // The signed bytes are [r0, r0+r1) and [r2, r2+r3). For example, [0 1000 3000 500] covers
        // bytes 0–999 and 3000–3499.
        byte[] signedBytes = pdf.Skip(r[0]).Take(r[1]).Concat(pdf.Skip(r[2]).Take(r[3])).ToArray();
        // The gap between the two ranges holds the hex /Contents. The angle brackets and
        // whitespace are trimmed first, then the zero padding at the end.
        string hex = text.Substring(r[0] + r[1], r[2] - r[0] - r[1]).Trim('<', '>', ' ', '\r', '\n').TrimEnd('0');
        // Trimming zeros can also cut the low digit of the last byte: "A0" becomes "A". One zero
        // is put back so that the digits pair up again.
        if (hex.Length % 2 == 1) hex += "0";
        byte[] contents = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();

        // detached is true, so the covered bytes are supplied here. CheckSignature(true) verifies
        // the signature only and skips certificate chain validation.
        var cms = new SignedCms(new ContentInfo(signedBytes), true);
        cms.Decode(contents);
        cms.CheckSignature(true);
        return cms;
    }

    /// <summary>
    /// The pages are blank. Setting the user and owner passwords is what turns on encryption at
    /// Save.
    /// </summary>
    private static void MakePdf(string path, int pages, bool encrypted)
    {
        using (var doc = new PdfDocument())
        {
            for (int i = 0; i < pages; i++)
                doc.AddPage();
            if (encrypted)
            {
                doc.SecuritySettings.UserPassword = "user";
                doc.SecuritySettings.OwnerPassword = "owner";
            }
            doc.Save(path);
        }
    }

    /// <summary>
    /// Public is included so public fields are found too. An unknown name makes GetField return
    /// null, and GetValue then throws a NullReferenceException.
    /// </summary>
    private static T Field<T>(object form, string name)
    {
        return (T)typeof(frmMainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
    }

    private static void SetField(object form, string name, object value)
    {
        // Only non-public fields are searched here, unlike Field.
        typeof(frmMainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, value);
    }

    private static void Call(object form, string method)
    {
        typeof(frmMainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
    }

    /// <summary>
    /// Each instance has its own GUID-named root, so tests never share files. Dispose removes the
    /// whole tree, including the signed output.
    /// </summary>
    private sealed class Folders : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "signing_" + Guid.NewGuid().ToString("N"));
        public string In => Path.Combine(Root, "Unsigned");
        public string Out => Path.Combine(Root, "Signed");

        public Folders()
        {
            Directory.CreateDirectory(In);
            Directory.CreateDirectory(Out);
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }
    }

    // A self-signed certificate with its private key in the current user's "My" store, removed
    // again on Dispose. Mono's store keeps a certificate's private key in a key container named by
    // the certificate's hash as Mono.Security computes it; the certificate is made with
    // Mono.Security, which Mono ships.
    // Now and then (a few in a hundred) Mono's store gives the new certificate back without its key
    // or with a key that the CMS signer cannot read; such a one is made again.
    private sealed class StoreCertificate : IDisposable
    {
        public readonly string CommonName;
        private X509Certificate2 certificate;
        private string keyContainer;

        public string Thumbprint => certificate.Thumbprint;

        public StoreCertificate(string commonName)
        {
            CommonName = commonName;
            // At most five certificates are made. The fifth is kept even if it cannot sign, and
            // the test's own assertions then fail. Dispose between tries removes the rejected
            // certificate and its key before Create overwrites both fields.
            for (int attempt = 1; ; attempt++)
            {
                Create();
                if (attempt == 5 || SignsFromStore())
                    break;
                Dispose();
            }
        }

        private bool SignsFromStore()
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadOnly);
                // The lookup uses the copy the store returns, not the in-memory certificate. If
                // none is found or its key cannot be used, the exception lands in the catch below.
                X509Certificate2 stored = store.Certificates.Find(X509FindType.FindByThumbprint, Thumbprint, false).Cast<X509Certificate2>().FirstOrDefault();
                try
                {
                    // A one-byte detached signature is enough to show that the stored certificate
                    // reaches a usable private key.
                    new SignedCms(new ContentInfo(new byte[] { 1 }), true).ComputeSignature(new CmsSigner(stored));
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        private void Create()
        {
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                Assembly monoSecurity = Assembly.Load("Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
                // The byte 3 passed to the builder is the X.509 version.
                dynamic builder = Activator.CreateInstance(monoSecurity.GetType("Mono.Security.X509.X509CertificateBuilder"), (byte)3);
                builder.SerialNumber = Guid.NewGuid().ToByteArray().Take(16).ToArray();
                // Issuer equals subject, and the builder signs with the certificate's own key, so
                // the certificate is self-signed.
                builder.IssuerName = "CN=" + CommonName;
                builder.SubjectName = "CN=" + CommonName;
                // Backdating NotBefore by a day keeps a small clock difference from making the
                // certificate not yet valid.
                builder.NotBefore = DateTime.UtcNow.AddDays(-1);
                builder.NotAfter = DateTime.UtcNow.AddDays(30);
                builder.SubjectPublicKey = rsa;
                builder.Hash = "SHA256";
                byte[] raw = builder.Sign(rsa);
                certificate = new X509Certificate2(raw);

                dynamic stored = Activator.CreateInstance(monoSecurity.GetType("Mono.Security.X509.X509Certificate"), raw);
                // X2 writes each hash byte as two uppercase hex digits, which form the container
                // name.
                keyContainer = string.Concat(((byte[])stored.Hash).Select(b => b.ToString("X2")));
                var key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = keyContainer });
                // The generated key, private part included, is copied into the named container and
                // persisted. rsa itself is released when the using block ends.
                key.ImportParameters(rsa.ExportParameters(true));
                key.PersistKeyInCsp = true;
                key.Dispose();
            }
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                // By this point the key container already exists when the certificate enters the
                // store.
                store.Add(certificate);
            }
        }

        public void Dispose()
        {
            using (var store = new X509Store(StoreName.My, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Remove(certificate);
            }
            // The container is reopened by its name. Clear with PersistKeyInCsp false then deletes
            // the persisted key.
            var key = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = keyContainer });
            key.PersistKeyInCsp = false;
            key.Clear();
        }
    }
}
