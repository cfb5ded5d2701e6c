// Stand-in for the NSDL File Validation Utility (FVU) jar that the wizard runs on the eTDS text
// file (CreateeTDSFile.ValidateWithJAR, through ValidateFVU.bat). It takes the same command
// line:
//   java -jar FVU.jar <text file> <error file> <.fvu file> "0" <version> "1" <CSI file> <original TDS file or "">
// and checks the record structure of the caret-separated eTDS file: line numbers, record types
// and their order, the counts the headers carry (batches, challans, deductees), the challan
// totals against their deductee records, and the CSI file when a challan needs one.
// Valid file: writes the .fvu (the text plus a stamp line with its SHA-256), Form 27A as a
// one-page PDF (27A_<TAN>_<Form>_<Quarter>_<FY>.pdf) and the response page <base>.html.
// Invalid file: writes the error file and <base>err.html, one row per error with its line.
// Everything is computed from the input; nothing is sent anywhere. Exit code 0 valid, 1 invalid,
// 2 when it cannot run.
import java.io.File;
import java.io.IOException;
import java.math.BigDecimal;
import java.nio.charset.StandardCharsets;
import java.nio.file.Files;
import java.security.MessageDigest;
import java.text.SimpleDateFormat;
import java.util.ArrayList;
import java.util.Date;
import java.util.HashMap;
import java.util.LinkedHashMap;
import java.util.List;
import java.util.Map;

public class FVU {
    // Field positions (1-based, as in the NSDL file format) that are checked.
    static final int FH_UPLOAD_TYPE = 4, FH_TAN = 8, FH_BATCHES = 9;
    static final int BH_BATCH_NO = 3, BH_CHALLANS = 4, BH_FORM = 5, BH_TRANSACTION = 6, BH_TAN = 13, BH_PAN = 15,
            BH_AY = 16, BH_FY = 17, BH_PERIOD = 18, BH_NAME = 19, BH_DEPOSIT_TOTAL = 47;
    static final int CD_BATCH_NO = 3, CD_NO = 4, CD_DEDUCTEES = 5, CD_NIL = 6, CD_SERIAL = 12,
            CD_BSR = 16, CD_DATE = 18, CD_DEPOSIT = 27, CD_DEPOSITED_AS_DD = 29, CD_TDS = 30,
            CD_SC = 31, CD_CESS = 32, CD_TOTAL_TDS = 33, CD_BOOK_ENTRY = 37;
    static final int DD_BATCH_NO = 3, DD_CHALLAN_NO = 4, DD_NO = 5, DD_TDS = 14, DD_SC = 15,
            DD_CESS = 16, DD_TOTAL_TDS = 17, DD_DEPOSITED = 19, DD_AMOUNT_PAID = 22;

    static final String[] KNOWN_TYPES = {"FH", "BH", "CD", "DD", "SD", "S16", "C6A"};

    final List<String[]> errors = new ArrayList<>();
    final Map<String, Integer> counts = new LinkedHashMap<>();
    String tan = "", name = "", form = "", period = "", fy = "", ay = "", pan = "", uploadType = "";
    BigDecimal totalDeposit = BigDecimal.ZERO, totalTds = BigDecimal.ZERO, totalPaid = BigDecimal.ZERO;
    int challans, deductees, batches;

    public static void main(String[] args) {
        if (args.length < 3) {
            System.err.println("usage: java -jar FVU.jar <text file> <error file> <fvu file> 0 <version> 1 <csi file> [<tds file>]");
            System.exit(2);
        }
        File text = file(args[0]), err = file(args[1]), fvu = file(args[2]);
        String version = arg(args, 4), csi = arg(args, 6), tds = arg(args, 7);
        String base = text.getName().replaceFirst("\\.[^.]*$", "");
        File folder = fvu.getAbsoluteFile().getParentFile();
        FVU v = new FVU();
        try {
            byte[] data = Files.readAllBytes(text.toPath());
            String content = new String(data, StandardCharsets.ISO_8859_1);
            v.validate(content, csi, tds);
            File response = new File(folder, base + ".html"), errHtml = new File(folder, base + "err.html");
            if (v.errors.isEmpty()) {
                String nl = content.contains("\r\n") ? "\r\n" : "\n";
                String body = content.endsWith("\n") ? content : content + nl;
                String stamp = "FVU stand-in " + version + " SHA-256 " + sha256(data) + " "
                        + new SimpleDateFormat("ddMMyyyy HH:mm:ss").format(new Date());
                write(fvu, body + stamp + nl);
                File pdf = new File(folder, "27A_" + v.tan + "_" + v.form + "_" + v.period + "_" + v.fy + ".pdf");
                write(pdf, v.form27A(text.getName(), version, sha256(data)));
                write(response, v.responseHtml(text, fvu, pdf, version));
                err.delete();
                errHtml.delete();
                System.out.println("File validation successful: " + fvu);
                System.exit(0);
            }
            fvu.delete();
            v.errors.sort((a, b) -> Integer.compare(Integer.parseInt(a[0]), Integer.parseInt(b[0])));
            StringBuilder e = new StringBuilder("LineNo^RecordType^FieldNo^Error\r\n");
            for (String[] r : v.errors) e.append(String.join("^", r)).append("\r\n");
            write(err, e.toString());
            write(errHtml, v.errorHtml(text, version));
            System.out.println("File validation failed with " + v.errors.size() + " error(s): " + err);
            System.exit(1);
        } catch (Exception ex) {
            try {
                write(err, "LineNo^RecordType^FieldNo^Error\r\n0^^^" + ex + "\r\n");
            } catch (IOException ignored) {
            }
            System.err.println(ex);
            System.exit(2);
        }
    }

    /** Checks the file and fills errors, counts and the figures for Form 27A. */
    void validate(String content, String csiPath, String tdsPath) throws IOException {
        String[] lines = content.split("\r?\n", -1);
        int n = lines.length;
        while (n > 0 && lines[n - 1].trim().isEmpty()) n--;
        if (n == 0) {
            error(0, "", 0, "The file is empty");
            return;
        }
        List<String[]> challansNeedingCsi = new ArrayList<>();
        List<Integer> challanLines = new ArrayList<>();
        String previous = "";
        String[] fh = null, bh = null, cd = null;
        int bhLine = 0, cdLine = 0, batchNo = 0, challanNo = 0, deducteeNo = 0, challansInBatch = 0;
        BigDecimal batchDeposit = BigDecimal.ZERO;
        BigDecimal[] ddSums = null;
        for (int i = 0; i < n; i++) {
            int line = i + 1;
            if (lines[i].trim().isEmpty()) {
                error(line, "", 0, "Blank line in the file");
                continue;
            }
            String[] f = lines[i].split("\\^", -1);
            String type = f.length > 1 ? f[1] : "";
            count(type);
            if (!field(f, 1).equals(String.valueOf(line)))
                error(line, type, 1, "Line number is '" + field(f, 1) + "', expected " + line);
            if (!known(type)) {
                error(line, type, 2, "Invalid record type '" + type + "'");
                continue;
            }
            if (line == 1 && !type.equals("FH")) error(line, type, 2, "The first record must be the file header (FH)");
            switch (type) {
                case "FH":
                    if (fh != null) error(line, type, 2, "Only one file header (FH) is allowed");
                    fh = f;
                    uploadType = field(f, FH_UPLOAD_TYPE);
                    break;
                case "BH":
                    if (fh == null) error(line, type, 2, "Batch header (BH) before the file header");
                    closeChallan(cd, cdLine, deducteeNo, ddSums);
                    closeBatch(bh, bhLine, challansInBatch, batchDeposit);
                    bh = f;
                    bhLine = line;
                    cd = null;
                    batchNo++;
                    batches++;
                    challanNo = 0;
                    challansInBatch = 0;
                    batchDeposit = BigDecimal.ZERO;
                    expectNumber(f, line, BH_BATCH_NO, batchNo, "Batch number");
                    if (batchNo == 1) {
                        form = field(f, BH_FORM);
                        tan = field(f, BH_TAN);
                        pan = field(f, BH_PAN);
                        ay = field(f, BH_AY);
                        fy = field(f, BH_FY);
                        period = field(f, BH_PERIOD);
                        name = field(f, BH_NAME);
                    }
                    if (fh != null && !field(fh, FH_TAN).isEmpty() && !field(fh, FH_TAN).equals(field(f, BH_TAN)))
                        error(line, type, BH_TAN, "TAN '" + field(f, BH_TAN) + "' differs from the file header TAN '" + field(fh, FH_TAN) + "'");
                    break;
                case "CD":
                    if (bh == null || previous.equals("SD") || previous.equals("S16") || previous.equals("C6A")) {
                        error(line, type, 2, "Challan record (CD) out of order: it must follow a batch header, a challan or a deductee record");
                        if (bh == null) break;
                    }
                    closeChallan(cd, cdLine, deducteeNo, ddSums);
                    cd = f;
                    cdLine = line;
                    challanNo++;
                    challansInBatch++;
                    challans++;
                    deducteeNo = 0;
                    ddSums = new BigDecimal[]{BigDecimal.ZERO, BigDecimal.ZERO, BigDecimal.ZERO, BigDecimal.ZERO, BigDecimal.ZERO};
                    if (!isCorrection()) expectNumber(f, line, CD_BATCH_NO, batchNo, "Batch number");
                    if (!isCorrection()) expectNumber(f, line, CD_NO, challanNo, "Challan record number");
                    BigDecimal deposit = amount(f, line, CD_DEPOSIT);
                    batchDeposit = batchDeposit.add(deposit);
                    totalDeposit = totalDeposit.add(deposit);
                    if (!"Y".equalsIgnoreCase(field(f, CD_NIL)) && !"Y".equalsIgnoreCase(field(f, CD_BOOK_ENTRY))) {
                        challansNeedingCsi.add(f);
                        challanLines.add(line);
                    }
                    break;
                case "DD":
                    if (cd == null || !(previous.equals("CD") || previous.equals("DD"))) {
                        error(line, type, 2, "Deductee record (DD) out of order: it must follow a challan or a deductee record");
                        if (cd == null) break;
                    }
                    deducteeNo++;
                    deductees++;
                    if (!isCorrection()) expectNumber(f, line, DD_BATCH_NO, batchNo, "Batch number");
                    if (!isCorrection()) expectNumber(f, line, DD_CHALLAN_NO, challanNo, "Challan record number");
                    if (!isCorrection()) expectNumber(f, line, DD_NO, deducteeNo, "Deductee record number");
                    BigDecimal tds = amount(f, line, DD_TDS), sc = amount(f, line, DD_SC), cess = amount(f, line, DD_CESS);
                    BigDecimal total = amount(f, line, DD_TOTAL_TDS);
                    if (!isCorrection() && total.compareTo(tds.add(sc).add(cess)) != 0)
                        error(line, type, DD_TOTAL_TDS, "Total tax deducted " + total + " is not the sum of tax, surcharge and cess (" + tds.add(sc).add(cess) + ")");
                    ddSums[0] = ddSums[0].add(tds);
                    ddSums[1] = ddSums[1].add(sc);
                    ddSums[2] = ddSums[2].add(cess);
                    ddSums[3] = ddSums[3].add(total);
                    ddSums[4] = ddSums[4].add(amount(f, line, DD_DEPOSITED));
                    totalTds = totalTds.add(total);
                    totalPaid = totalPaid.add(amount(f, line, DD_AMOUNT_PAID));
                    break;
                case "SD":
                    // A correction batch of salary records (C4) holds no challans: its SD records follow the BH.
                    boolean salaryBatch = bh != null && isCorrection() && "C4".equals(field(bh, BH_TRANSACTION));
                    if (bh == null || previous.equals("FH") || previous.equals("BH") && !salaryBatch)
                        error(line, type, 2, "Salary record (SD) out of order: it must follow the batch's challan and deductee records");
                    break;
                default: // S16, C6A
                    if (!(previous.equals("SD") || previous.equals("S16") || previous.equals("C6A")))
                        error(line, type, 2, "Record " + type + " out of order: it must follow a salary record (SD)");
                    break;
            }
            previous = type;
        }
        closeChallan(cd, cdLine, deducteeNo, ddSums);
        closeBatch(bh, bhLine, challansInBatch, batchDeposit);
        if (fh == null) error(1, "", 2, "File header (FH) missing");
        else expectNumber(fh, 1, FH_BATCHES, batches, "Total number of batches");
        if (batches == 0) error(n, "", 2, "No batch header (BH) in the file");
        checkCsi(csiPath, challansNeedingCsi, challanLines);
        if (isCorrection() && tdsPath != null && !tdsPath.isEmpty() && !file(tdsPath).isFile())
            error(0, "", 0, "Original TDS file not found: " + tdsPath);
    }

    /** A challan ends at the next CD, BH or the end of the file: its counts and totals are checked. */
    void closeChallan(String[] cd, int line, int deducteesFound, BigDecimal[] sums) {
        if (cd == null || isCorrection()) return;
        expectNumber(cd, line, CD_DEDUCTEES, deducteesFound, "Count of deductee records");
        expectAmount(cd, line, CD_TDS, sums[0], "TDS as per deductee records");
        expectAmount(cd, line, CD_SC, sums[1], "Surcharge as per deductee records");
        expectAmount(cd, line, CD_CESS, sums[2], "Cess as per deductee records");
        expectAmount(cd, line, CD_TOTAL_TDS, sums[3], "Total tax deducted as per deductee records");
        expectAmount(cd, line, CD_DEPOSITED_AS_DD, sums[4], "Total tax deposited as per deductee records");
    }

    void closeBatch(String[] bh, int line, int challansFound, BigDecimal deposit) {
        if (bh == null || isCorrection()) return;
        expectNumber(bh, line, BH_CHALLANS, challansFound, "Count of challan records");
        expectAmount(bh, line, BH_DEPOSIT_TOTAL, deposit, "Batch total of deposit as per challans");
    }

    /** Challans not paid by book entry and not NIL must be found in the CSI file (BSR, date, serial). */
    void checkCsi(String csiPath, List<String[]> needing, List<Integer> lines) throws IOException {
        if (needing.isEmpty()) return;
        if (csiPath == null || csiPath.isEmpty()) {
            error(lines.get(0), "CD", 0, "CSI file is required for challans not paid by book entry, and none was given");
            return;
        }
        File csi = file(csiPath);
        if (!csi.isFile()) {
            error(lines.get(0), "CD", 0, "CSI file not found: " + csiPath);
            return;
        }
        Map<String, String> deposits = new HashMap<>();
        for (String l : new String(Files.readAllBytes(csi.toPath()), StandardCharsets.ISO_8859_1).split("\r?\n")) {
            String[] f = l.trim().split("\\^", -1);
            if (f.length >= 3 && f[0].trim().matches("\\d{7}"))
                deposits.put(key(f[0], f[1], f[2]), f.length >= 4 ? f[f.length - 1].trim() : "");
        }
        for (int i = 0; i < needing.size(); i++) {
            String[] cd = needing.get(i);
            String k = key(field(cd, CD_BSR), field(cd, CD_DATE), field(cd, CD_SERIAL));
            if (!deposits.containsKey(k)) {
                error(lines.get(i), "CD", CD_SERIAL, "Challan (BSR " + field(cd, CD_BSR) + ", date " + field(cd, CD_DATE)
                        + ", serial " + field(cd, CD_SERIAL) + ") not found in the CSI file");
                continue;
            }
            BigDecimal csiAmount = number(deposits.get(k));
            if (csiAmount != null && csiAmount.compareTo(amount(cd, lines.get(i), CD_DEPOSIT)) != 0)
                error(lines.get(i), "CD", CD_DEPOSIT, "Deposit " + amount(cd, lines.get(i), CD_DEPOSIT)
                        + " differs from the amount in the CSI file (" + csiAmount + ")");
        }
    }

    static String key(String bsr, String date, String serial) {
        String s = serial.trim().replaceFirst("^0+(?=.)", "");
        return bsr.trim() + "|" + date.trim() + "|" + s;
    }

    /** A correction file carries the batch, challan and deductee numbers as filed, not in sequence. */
    boolean isCorrection() {
        return "C".equalsIgnoreCase(uploadType);
    }

    void expectNumber(String[] f, int line, int pos, int expected, String what) {
        String v = field(f, pos);
        if (!v.matches("\\d+") || Integer.parseInt(v) != expected)
            error(line, field(f, 2), pos, what + " is '" + v + "', expected " + expected);
    }

    void expectAmount(String[] f, int line, int pos, BigDecimal expected, String what) {
        BigDecimal v = amount(f, line, pos);
        if (v.compareTo(expected) != 0)
            error(line, field(f, 2), pos, what + ": the record gives " + v + ", the records sum to " + expected);
    }

    /** An amount field; blank counts as zero, anything else that is not a number is an error. */
    BigDecimal amount(String[] f, int line, int pos) {
        String v = field(f, pos);
        if (v.isEmpty()) return BigDecimal.ZERO;
        BigDecimal d = number(v);
        if (d == null) {
            error(line, field(f, 2), pos, "Amount '" + v + "' is not a number");
            return BigDecimal.ZERO;
        }
        return d;
    }

    static BigDecimal number(String v) {
        try {
            return v == null || v.trim().isEmpty() ? null : new BigDecimal(v.trim());
        } catch (NumberFormatException e) {
            return null;
        }
    }

    void error(int line, String type, int pos, String message) {
        errors.add(new String[]{String.valueOf(line), type, pos == 0 ? "" : String.valueOf(pos), message});
    }

    void count(String type) {
        counts.merge(type.isEmpty() ? "?" : type, 1, Integer::sum);
    }

    static boolean known(String type) {
        for (String t : KNOWN_TYPES) if (t.equals(type)) return true;
        return false;
    }

    static String field(String[] f, int pos) {
        return pos - 1 < f.length ? f[pos - 1].trim() : "";
    }

    static String arg(String[] a, int i) {
        return i < a.length ? a[i] : "";
    }

    /** Paths may come in Windows form; on this system a backslash is read as a folder separator. */
    static File file(String path) {
        return new File(File.separatorChar == '/' ? path.replace('\\', '/') : path);
    }

    static void write(File f, String s) throws IOException {
        Files.write(f.toPath(), s.getBytes(StandardCharsets.ISO_8859_1));
    }

    static String sha256(byte[] data) throws Exception {
        StringBuilder s = new StringBuilder();
        for (byte b : MessageDigest.getInstance("SHA-256").digest(data)) s.append(String.format("%02X", b));
        return s.toString();
    }

    // ---- outputs --------------------------------------------------------------------------

    String[][] summary(String textName, String version) {
        return new String[][]{
                {"TAN of deductor", tan}, {"PAN of deductor", pan}, {"Name of deductor", name},
                {"Form No.", form}, {"Quarter", period}, {"Financial year", fy}, {"Assessment year", ay},
                {"Upload type", isCorrection() ? "Correction" : "Regular"}, {"File name", textName},
                {"Number of batches", String.valueOf(batches)}, {"Number of challan records", String.valueOf(challans)},
                {"Number of deductee records", String.valueOf(deductees)},
                {"Total amount deposited as per challans", totalDeposit.setScale(2, BigDecimal.ROUND_HALF_UP).toPlainString()},
                {"Total tax deducted as per deductee records", totalTds.setScale(2, BigDecimal.ROUND_HALF_UP).toPlainString()},
                {"Total amount paid / credited", totalPaid.setScale(2, BigDecimal.ROUND_HALF_UP).toPlainString()},
                {"FVU version", version}};
    }

    String form27A(String textName, String version, String hash) {
        List<String> lines = new ArrayList<>();
        lines.add("FORM No. 27A");
        lines.add("Control chart of quarterly statement of TDS/TCS (made by the FVU stand-in)");
        lines.add("");
        for (String[] r : summary(textName, version)) lines.add(r[0] + ": " + r[1]);
        lines.add("");
        lines.add("SHA-256 of the statement: " + hash.substring(0, 32));
        lines.add("                          " + hash.substring(32));
        lines.add("Date: " + new SimpleDateFormat("dd/MM/yyyy").format(new Date()));
        return pdf(lines);
    }

    /** A one-page PDF with the given lines in Helvetica, written by hand (text objects only). */
    static String pdf(List<String> lines) {
        StringBuilder c = new StringBuilder("BT\n/F1 16 Tf\n50 790 Td\n");
        for (int i = 0; i < lines.size(); i++) {
            String s = lines.get(i).replaceAll("[^\\x20-\\x7E]", "?").replace("\\", "\\\\").replace("(", "\\(").replace(")", "\\)");
            c.append("(").append(s).append(") Tj\n");
            if (i == 0) c.append("/F1 10 Tf\n0 -26 Td\n");
            else c.append("0 -16 Td\n");
        }
        c.append("ET\n");
        String[] objects = {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + c.length() + " >>\nstream\n" + c + "endstream"};
        StringBuilder p = new StringBuilder("%PDF-1.4\n");
        int[] offsets = new int[objects.length];
        for (int i = 0; i < objects.length; i++) {
            offsets[i] = p.length();
            p.append(i + 1).append(" 0 obj\n").append(objects[i]).append("\nendobj\n");
        }
        int xref = p.length();
        p.append("xref\n0 ").append(objects.length + 1).append("\n0000000000 65535 f \n");
        for (int o : offsets) p.append(String.format("%010d 00000 n \n", o));
        p.append("trailer\n<< /Size ").append(objects.length + 1).append(" /Root 1 0 R >>\nstartxref\n").append(xref).append("\n%%EOF\n");
        return p.toString();
    }

    String responseHtml(File text, File fvu, File pdf, String version) {
        StringBuilder h = page("File validation successful", text);
        h.append("<table border=\"1\" cellpadding=\"4\">\n");
        for (String[] r : summary(text.getName(), version)) row(h, "td", r[0], r[1]);
        h.append("</table>\n<h3>Records</h3>\n<table border=\"1\" cellpadding=\"4\">\n");
        row(h, "th", "Record type", "Count");
        for (Map.Entry<String, Integer> e : counts.entrySet()) row(h, "td", e.getKey(), String.valueOf(e.getValue()));
        h.append("</table>\n<p>Upload file: ").append(esc(fvu.getName())).append("<br>Form 27A: ").append(esc(pdf.getName())).append("</p>\n");
        return h.append("</body></html>\n").toString();
    }

    String errorHtml(File text, String version) {
        StringBuilder h = page("File validation failed: " + errors.size() + " error(s)", text);
        h.append("<table border=\"1\" cellpadding=\"4\">\n");
        row(h, "th", "Line No", "Record type", "Field No", "Error");
        for (String[] r : errors) row(h, "td", r);
        return h.append("</table>\n<p>FVU version ").append(esc(version)).append("</p>\n</body></html>\n").toString();
    }

    static StringBuilder page(String title, File text) {
        return new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"ISO-8859-1\"><title>")
                .append(esc(title)).append("</title></head><body>\n<h2>").append(esc(title)).append("</h2>\n<p>File: ")
                .append(esc(text.getPath())).append("</p>\n");
    }

    static void row(StringBuilder h, String cell, String... values) {
        h.append("<tr>");
        for (String v : values) h.append('<').append(cell).append('>').append(esc(v)).append("</").append(cell).append('>');
        h.append("</tr>\n");
    }

    static String esc(String s) {
        return s.replace("&", "&amp;").replace("<", "&lt;").replace(">", "&gt;").replace("\"", "&quot;");
    }
}
