// Stand-in for the TRACES PDF converter jars (TRACES-PDF-CONVERTERV1.4L.jar,
// TRACES-PDF-CONVERTER-27D-V1.1.jar, TRACES-PDF-Converter_Form16PartB.jar), which the Print
// module (Print.GenerateTracesForm) starts as
//     javaw -jar "<app>\<jar>" "<zip>" "<TAN as password>" "<dest>"
// It opens the zip downloaded from TRACES (Form 16 / 16A / 27D), copies the text files inside
// (caret-separated FH and SP records) to <dest>\temp\, and writes one PDF per certificate into
// <dest>, named <deductee PAN>_<certificate no>.pdf (Print takes the PAN from the name up to the
// first "_" to pair it with the first page, Part B and 12BA PDFs).
// Differences from the real converter: plain (unencrypted) zips only (java.util.zip reads no
// encrypted entries); the password is checked against the TAN in the FH record (field 15); on a
// mismatch the text files are left empty in temp\ and no PDF is written. The PDF is a plain
// one-page certificate with the fields Print itself reads (FH: form, deductor, PAN, TAN, AY,
// period, last updated; SP: PAN, name, certificate no.).
import java.io.ByteArrayOutputStream;
import java.io.File;
import java.io.FileOutputStream;
import java.io.IOException;
import java.io.InputStream;
import java.io.OutputStream;
import java.nio.charset.StandardCharsets;
import java.util.ArrayList;
import java.util.Enumeration;
import java.util.LinkedHashMap;
import java.util.List;
import java.util.Map;
import java.util.zip.ZipEntry;
import java.util.zip.ZipFile;

public class TracesPdfConverter {

    public static void main(String[] args) {
        if (args.length < 3) {
            System.err.println("usage: java -jar <converter>.jar <zip> <password> <destination folder>");
            System.exit(2);
        }
        try {
            System.exit(convert(localPath(args[0]), args[1].trim(), localPath(args[2])));
        } catch (Exception e) {
            System.err.println("TRACES PDF converter: " + e.getMessage());
            System.exit(1);
        }
    }

    /** The caller builds Windows paths; on Linux the backslashes are separators. */
    static String localPath(String path) {
        return File.separatorChar == '/' ? path.replace('\\', '/') : path;
    }

    static int convert(String zipPath, String password, String dest) throws IOException {
        List<String[]> texts = new ArrayList<>();   // {entry file name, content}
        try (ZipFile zip = new ZipFile(zipPath)) {
            Enumeration<? extends ZipEntry> entries = zip.entries();
            while (entries.hasMoreElements()) {
                ZipEntry entry = entries.nextElement();
                if (entry.isDirectory() || !entry.getName().toLowerCase().endsWith(".txt"))
                    continue;
                try (InputStream in = zip.getInputStream(entry)) {
                    texts.add(new String[] { new File(entry.getName()).getName(), new String(readAll(in), StandardCharsets.UTF_8) });
                }
            }
        }
        File temp = new File(dest, "temp");
        temp.mkdirs();
        boolean passwordOk = true;
        for (String[] text : texts) {
            String[] fh = firstRecord(text[1], "FH");
            if (fh == null || fh.length <= 14 || !fh[14].trim().equalsIgnoreCase(password))
                passwordOk = false;
        }
        for (String[] text : texts)
            write(new File(temp, text[0]), passwordOk ? text[1].getBytes(StandardCharsets.UTF_8) : new byte[0]);
        if (texts.isEmpty()) {
            System.err.println("TRACES PDF converter: the zip holds no text file.");
            return 1;
        }
        if (!passwordOk) {
            System.err.println("TRACES PDF converter: the password does not match the file.");
            return 1;
        }
        int count = 0;
        for (String[] text : texts)
            count += writeCertificates(text[1], new File(dest));
        System.out.println(count + " certificate(s) written to " + dest);
        return 0;
    }

    static String[] firstRecord(String text, String type) {
        for (String line : text.split("\n")) {
            String[] fields = line.replace("\r", "").split("\\^", -1);
            if (fields[0].equals(type))
                return fields;
        }
        return null;
    }

    /** One PDF per (PAN, certificate no.) of the SP records, headed by the FH record before them. */
    static int writeCertificates(String text, File dest) throws IOException {
        String[] fh = null;
        Map<String, List<String[]>> certificates = new LinkedHashMap<>();
        Map<String, String[]> headers = new LinkedHashMap<>();
        for (String line : text.split("\n")) {
            String[] f = line.replace("\r", "").split("\\^", -1);
            if (f[0].equals("FH"))
                fh = f;
            else if (f[0].equals("SP") && f.length > 2) {
                String key = f[1].trim() + (f.length > 30 && !f[30].trim().isEmpty() ? "_" + f[30].trim() : "");
                certificates.computeIfAbsent(key, k -> new ArrayList<>()).add(f);
                headers.putIfAbsent(key, fh);
            }
        }
        for (Map.Entry<String, List<String[]>> certificate : certificates.entrySet()) {
            String[] h = headers.get(certificate.getKey());
            String[] sp = certificate.getValue().get(0);
            List<String[]> lines = new ArrayList<>();
            lines.add(new String[] { "Name of the deductor", field(h, 3) });
            lines.add(new String[] { "TAN of the deductor", field(h, 14) });
            lines.add(new String[] { "PAN of the deductor", field(h, 13) });
            lines.add(new String[] { "Assessment year", field(h, 15) });
            lines.add(new String[] { "Period", field(h, 26) + " to " + field(h, 27) });
            lines.add(new String[] { "Name of the deductee", field(sp, 2) });
            lines.add(new String[] { "PAN of the deductee", field(sp, 1) });
            lines.add(new String[] { "Certificate no.", field(sp, 30) });
            lines.add(new String[] { "Entries in the TRACES file", String.valueOf(certificate.getValue().size()) });
            lines.add(new String[] { "Last updated on", field(h, 28) });
            String form = field(h, 2).isEmpty() ? "CERTIFICATE" : "FORM No. " + field(h, 2);
            write(new File(dest, certificate.getKey() + ".pdf"), pdf(form, "Certificate of tax deducted / collected at source (TRACES)", lines));
        }
        return certificates.size();
    }

    static String field(String[] fields, int index) {
        return fields != null && fields.length > index ? fields[index].trim() : "";
    }

    /** A one-page A4 PDF with a title and label/value lines, in the standard Helvetica fonts. */
    static byte[] pdf(String title, String subTitle, List<String[]> lines) {
        StringBuilder content = new StringBuilder();
        content.append("BT /F2 16 Tf 60 780 Td (").append(escape(title)).append(") Tj ET\n");
        content.append("BT /F1 9 Tf 60 762 Td (").append(escape(subTitle)).append(") Tj ET\n");
        content.append("60 752 m 535 752 l S\n");
        int y = 730;
        for (String[] line : lines) {
            content.append("BT /F2 10 Tf 60 ").append(y).append(" Td (").append(escape(line[0] + ":")).append(") Tj ET\n");
            content.append("BT /F1 10 Tf 240 ").append(y).append(" Td (").append(escape(line[1])).append(") Tj ET\n");
            y -= 18;
        }
        byte[] stream = content.toString().getBytes(StandardCharsets.ISO_8859_1);
        String[] objects = {
            "<< /Type /Catalog /Pages 2 0 R >>",
            "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
            "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R /F2 5 0 R >> >> /Contents 6 0 R >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>",
            "<< /Length " + stream.length + " >>\nstream\n" + new String(stream, StandardCharsets.ISO_8859_1) + "\nendstream"
        };
        StringBuilder out = new StringBuilder("%PDF-1.4\n");
        int[] offsets = new int[objects.length];
        for (int i = 0; i < objects.length; i++) {
            offsets[i] = out.length();
            out.append(i + 1).append(" 0 obj\n").append(objects[i]).append("\nendobj\n");
        }
        int xref = out.length();
        out.append("xref\n0 ").append(objects.length + 1).append("\n0000000000 65535 f \n");
        for (int offset : offsets)
            out.append(String.format("%010d 00000 n \n", offset));
        out.append("trailer\n<< /Size ").append(objects.length + 1).append(" /Root 1 0 R >>\nstartxref\n").append(xref).append("\n%%EOF\n");
        return out.toString().getBytes(StandardCharsets.ISO_8859_1);
    }

    static String escape(String s) {
        StringBuilder b = new StringBuilder();
        for (char c : s.toCharArray()) {
            if (c == '(' || c == ')' || c == '\\')
                b.append('\\').append(c);
            else
                b.append(c < 256 && c >= 32 ? c : '?');
        }
        return b.toString();
    }

    static byte[] readAll(InputStream in) throws IOException {
        ByteArrayOutputStream buffer = new ByteArrayOutputStream();
        byte[] chunk = new byte[8192];
        for (int n; (n = in.read(chunk)) > 0; )
            buffer.write(chunk, 0, n);
        return buffer.toByteArray();
    }

    static void write(File file, byte[] data) throws IOException {
        try (OutputStream out = new FileOutputStream(file)) {
            out.write(data);
        }
    }
}
