// Stands in for the TELREBEX client's backend (a server on an Oracle schema, not available here): files built from the request and the database —
// the order's boxes as .xlsx (ClosedXML), SKU and packing labels as PDF (PDFsharp, Code 39 bars from ZXing.Net), and the price rule run in Jint.
using System.Globalization;
using System.Text.Json.Nodes;
using ClosedXML.Excel;
using Jint;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using ZXing;
using ZXing.OneD;

namespace StubServer;

public static class Documents
{
    // /client/priceJsTest {rule, weight}: the rule is JavaScript that sees `weight`; its value (or, if it is a function, its value for weight)
    // is the price. The client reads data as int?, so data holds the price rounded to a whole number and message holds it exactly.
    public static object PriceJsTest(JsonObject o)
    {
        string rule = Db.Str(Db.Get(o, "rule"));
        decimal weight = Db.Dec(Db.Get(o, "weight")) ?? throw new BadRequest("bad body: weight missing");
        if (string.IsNullOrWhiteSpace(rule)) throw new BadRequest("bad body: rule missing");
        var engine = new Engine();
        engine.SetValue("weight", (double)weight);
        double price;
        try
        {
            Jint.Native.JsValue v;
            try { v = engine.Evaluate(rule); }
            catch (Exception first)  // a bare function expression, "function (w) {...}", parses only in parentheses
            { try { v = engine.Evaluate("(" + rule + ")"); } catch (Exception) { throw first; } }
            if (v is Jint.Native.Function.Function) v = engine.Invoke(v, (double)weight);
            price = v.IsNumber() ? v.AsNumber() : double.Parse(v.ToString(), CultureInfo.InvariantCulture);
        }
        catch (Exception e) when (e is not BadRequest) { throw new BadRequest("rule failed: " + e.Message); }
        if (!double.IsFinite(price) || Math.Abs(price) > int.MaxValue) throw new BadRequest("rule gave no number: " + price);
        return new Reply((int)Math.Round(price, MidpointRounding.AwayFromZero), price.ToString(CultureInfo.InvariantCulture));
    }

    // /order/downloadExecl/{orderId}: the order's real boxes (t_real_packing_list) and their SKUs, base64 .xlsx
    public static async Task<object> BoxesXlsx(Req r, long orderId)
    {
        var rows = await Db.Rows(r.Db, @"select o.waybill_num, o.tracking_num, pl.packing_no, pl.weight, pl.length, pl.width, pl.height, c.sku, c.actual_quantity
            from t_real_packing_list pl join t_order o on o.id = pl.order_id left join t_cargo c on c.packing_list_id = pl.id
            where pl.order_id = $1 order by pl.id, c.id", orderId);
        if (rows.Count == 0) throw new BadRequest($"order {orderId} has no box");
        using var wb = new XLWorkbook();
        var ws = wb.AddWorksheet("SupplierList");
        string[] head = ["运单号", "转单号", "箱号", "重量(KG)", "长(CM)", "宽(CM)", "高(CM)", "SKU", "实际数量"];
        for (int i = 0; i < head.Length; i++) ws.Cell(1, i + 1).Value = head[i];
        int n = 2;
        foreach (var row in rows)
        {
            int col = 1;
            foreach (var v in row.Values) ws.Cell(n, col++).Value = v switch { null => Blank.Value, decimal d => d, int i => i, long l => l, _ => v.ToString() };
            n++;
        }
        ws.Row(1).Style.Font.Bold = true;
        ws.Columns().AdjustToContents();
        using var ms = new MemoryStream();
        wb.SaveAs(ms);
        return Convert.ToBase64String(ms.ToArray());
    }

    // /label/barcode/generator {sku: "A,B,", label_memo, a4_per_label: "3*8" (columns*rows, or a count)}: one Code 39 label per SKU on A4
    public static async Task<object> SkuLabels(Req r, JsonObject o)
    {
        var skus = (Db.Str(Db.Get(o, "sku")) ?? "").Split([',', ' ', '\n', '\r', '\t'], StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim().ToUpperInvariant()).ToList();
        if (skus.Count == 0) throw new BadRequest("bad body: sku missing");
        string memo = Db.Str(Db.Get(o, "label_memo"));
        var nums = System.Text.RegularExpressions.Regex.Matches(Db.Str(Db.Get(o, "a4_per_label")) ?? "", @"\d+").Select(m => int.Parse(m.Value)).Where(x => x > 0).ToList();
        int cols = nums.Count >= 2 ? nums[0] : nums.Count == 1 ? (nums[0] <= 4 ? 1 : nums[0] <= 16 ? 2 : 3) : 3;
        int rowsN = nums.Count >= 2 ? nums[1] : nums.Count == 1 ? (nums[0] + cols - 1) / cols : 8;
        if (cols > 10 || rowsN > 30) throw new BadRequest("a4_per_label: at most 10 columns and 30 rows");
        var names = (await Db.Rows(r.Db, "select upper(sku) sku, max(name) as name from (select sku, name from t_good union all select sku, name from t_cargo) g where upper(sku) = any($1) group by upper(sku)", (object)skus.ToArray()))
            .ToDictionary(x => (string)x["sku"], x => x["name"] as string);
        var doc = new PdfDocument();
        XGraphics g = null;
        double w = 595.0 / cols, h = 842.0 / rowsN;
        for (int i = 0; i < skus.Count; i++)
        {
            int k = i % (cols * rowsN);
            if (k == 0) { g?.Dispose(); var page = doc.AddPage(); page.Width = XUnit.FromPoint(595); page.Height = XUnit.FromPoint(842); g = XGraphics.FromPdfPage(page); }
            double x = k % cols * w, y = k / cols * h;
            var lines = new List<string> { skus[i] };
            if (names.TryGetValue(skus[i], out var nm) && !string.IsNullOrEmpty(nm)) lines.Add(nm);
            if (!string.IsNullOrEmpty(memo)) lines.Add(memo);
            Code39(g, skus[i], x + 6, y + 4, w - 12, h * 0.5);
            Text(g, lines, x + 6, y + 6 + h * 0.5, w - 12, Math.Min(10, h * 0.12));
        }
        g?.Dispose();
        return Save(doc);
    }

    // /label/wlms/packing {order_id, print_count, attach_pic_name, receive_order_num_title_name, memo_name, p_tag_name}: one 100x100 mm label per box
    public static async Task<object> PackingLabels(Req r, JsonObject o, long orderId)
    {
        int copies = (int)(Db.Long(Db.Get(o, "print_count")) ?? 1);
        if (copies < 1 || copies > 100) throw new BadRequest("print_count: 1 to 100");
        var order = (await Db.Rows(r.Db, @"select o.waybill_num, o.tracking_num, o.des, c.name client_name, m.name express_name from t_order o
            left join t_client c on c.id = o.client_id left join t_product_channel m on m.code = o.express_model_code where o.id = $1", orderId))[0];
        var boxes = await Db.Rows(r.Db, "select id, packing_no, weight, length, width, height from t_packing_list where order_id = $1 and status <> 0 order by id", orderId);
        if (boxes.Count == 0) throw new BadRequest($"order {orderId} has no box");
        string waybill = (string)order["waybill_num"] ?? orderId.ToString();
        string title = Db.Str(Db.Get(o, "receive_order_num_title_name"));
        var doc = new PdfDocument();
        for (int c = 0; c < copies; c++)
            for (int b = 0; b < boxes.Count; b++)
            {
                var box = boxes[b];
                var skus = await Db.Rows(r.Db, "select sku, quantity from t_cargo where packing_list_id = $1 order by id", box["id"]);
                var page = doc.AddPage(); page.Width = XUnit.FromMillimeter(100); page.Height = XUnit.FromMillimeter(100);
                using var g = XGraphics.FromPdfPage(page);
                double W = page.Width.Point;
                var head = new List<string>();
                if (!string.IsNullOrEmpty(title)) head.Add(title);
                Text(g, head, 8, 6, W - 16, 12);
                Code39(g, waybill, 8, 24, W - 16, 50);
                var lines = new List<string>
                {
                    $"{waybill}    {b + 1}/{boxes.Count}",
                    $"箱号 {box["packing_no"]}   {box["weight"]} KG   {box["length"]}*{box["width"]}*{box["height"]} CM",
                    $"{order["client_name"]}  {order["express_name"]}  {order["des"]}  {order["tracking_num"]}",
                };
                foreach (var key in new[] { "memo_name", "p_tag_name", "attach_pic_name" })
                    if (!string.IsNullOrEmpty(Db.Str(Db.Get(o, key)))) lines.Add(Db.Str(Db.Get(o, key)));
                lines.AddRange(skus.Select(s => $"{s["sku"]} x {s["quantity"]}"));
                Text(g, lines, 8, 80, W - 16, 8.5);
            }
        return Save(doc);
    }

    static string Save(PdfDocument doc)
    {
        using var ms = new MemoryStream();
        doc.Save(ms);
        return Convert.ToBase64String(ms.ToArray());
    }

    static void Text(XGraphics g, List<string> lines, double x, double y, double w, double size)
    {
        var opt = new XPdfFontOptions(PdfFontEncoding.Unicode);
        XFont latin = new(Fonts.Latin, Math.Max(size, 4), XFontStyleEx.Regular, opt), cjk = new(Fonts.Cjk, Math.Max(size, 4), XFontStyleEx.Regular, opt);
        foreach (var l in lines)
        {
            // runs of CJK and other text, each in a font that has its glyphs
            double cx = x;
            foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(l ?? "", @"[\u2E80-\uFFEF]+|[^\u2E80-\uFFEF]+"))
            {
                var f = m.Value[0] >= '\u2E80' ? cjk : latin;
                if (cx < x + w) g.DrawString(m.Value, f, XBrushes.Black, new XRect(cx, y, x + w - cx, size * 1.3), XStringFormats.TopLeft);
                cx += g.MeasureString(m.Value, f).Width;
            }
            y += size * 1.3;
        }
    }

    // Code 39 bars as ZXing's Code39Writer gives them (one BitMatrix column a module, quiet zones included), stretched to the width w
    static void Code39(XGraphics g, string text, double x, double y, double w, double h)
    {
        var m = new Code39Writer().encode(text.ToUpperInvariant(), BarcodeFormat.CODE_39, 0, 1);
        double u = w / m.Width;
        for (int i = 0, j; i < m.Width; i = j)
        {
            for (j = i + 1; j < m.Width && m[j, 0] == m[i, 0]; j++) { }
            if (m[i, 0]) g.DrawRectangle(XBrushes.Black, x + i * u, y, (j - i) * u, h);
        }
    }
}

/// <summary>PDFsharp needs its fonts given on Linux: a Latin and a CJK TrueType file (the first found of each; STUB_FONT / STUB_CJK_FONT override).</summary>
public class Fonts : IFontResolver
{
    public const string Latin = "StubLatin", Cjk = "StubCjk";
    static readonly Lazy<List<string>> Files = new(() => new[] { "/usr/share/fonts", "/usr/local/share/fonts", @"C:\Windows\Fonts" }.Where(Directory.Exists)
        .SelectMany(d => Directory.EnumerateFiles(d, "*.ttf", SearchOption.AllDirectories)).ToList());
    static readonly Lazy<byte[]> LatinData = new(() => Load("STUB_FONT", ["DejaVuSans.ttf", "arial.ttf", "LiberationSans-Regular.ttf"]));
    static readonly Lazy<byte[]> CjkData = new(() => Load("STUB_CJK_FONT", ["simhei.ttf", "simkai.ttf", "DroidSansFallbackFull.ttf", "DroidSansFallback.ttf", "wqy-microhei.ttf"], LatinData.Value));
    public static void Use() { if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new Fonts(); }
    static byte[] Load(string env, string[] prefer, byte[] fallback = null)
    {
        var e = Environment.GetEnvironmentVariable(env);
        if (!string.IsNullOrEmpty(e) && File.Exists(e)) return File.ReadAllBytes(e);
        var file = prefer.Select(p => Files.Value.FirstOrDefault(f => Path.GetFileName(f).Equals(p, StringComparison.OrdinalIgnoreCase))).FirstOrDefault(f => f != null);
        if (file == null && fallback != null) return fallback;
        file ??= Files.Value.FirstOrDefault() ?? throw new BadRequest($"no TrueType font found: set {env} to a .ttf file");
        return File.ReadAllBytes(file);
    }
    public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) => new(familyName == Cjk ? Cjk : Latin);
    public byte[] GetFont(string faceName) => faceName == Cjk ? CjkData.Value : LatinData.Value;
}
