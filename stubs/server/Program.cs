// Stands in for the TELREBEX client's backend (a server on an Oracle schema, not available here): POST /data runs the client's SQL on PostgreSQL 15 + orafce, Rest.cs holds the REST paths.
// Settings: --urls (default http://127.0.0.1:8099) and ConnectionStrings:Freight (appsettings.json, or --ConnectionStrings:Freight="...").
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace StubServer;

public static class Program
{
    public static void Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (string.IsNullOrEmpty(builder.Configuration["urls"]) && string.IsNullOrEmpty(builder.Configuration["ASPNETCORE_URLS"]))
            builder.WebHost.UseUrls("http://127.0.0.1:8099");
        Db.Source = NpgsqlDataSource.Create(builder.Configuration.GetConnectionString("Freight")
            ?? "Host=127.0.0.1;Port=5432;Database=freight;Username=freight;Password=freight");
        Fonts.Use();
        var app = builder.Build();

        // Every request carries key (account) and secret (MD5 hex password), URL-encoded UTF-8; both must match t_user.
        app.Use(async (ctx, next) =>
        {
            string key = WebUtility.UrlDecode(ctx.Request.Headers["key"].ToString());
            string secret = WebUtility.UrlDecode(ctx.Request.Headers["secret"].ToString());
            long? uid = null;
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(secret))
            {
                await using var cmd = Db.Source.CreateCommand(
                    "select id from t_user where account = $1 and lower(password) = lower($2) and coalesce(status, 1) <> 0");
                cmd.Parameters.Add(new NpgsqlParameter { Value = key });
                cmd.Parameters.Add(new NpgsqlParameter { Value = secret });
                try { uid = (long?)await cmd.ExecuteScalarAsync(); }
                catch (Exception e) { await ctx.Response.WriteAsJsonAsync(Res.Error("database: " + e.Message)); return; }
            }
            if (uid == null) { await ctx.Response.WriteAsJsonAsync(Res.Error("authentication failed: key/secret do not match a user")); return; }
            ctx.Items["account"] = key;
            await next();
        });

        app.MapPost("/data", async (HttpContext ctx) =>
        {
            try
            {
                var body = JsonNode.Parse(await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync()) as JsonObject;
                string sql = body?["sql"]?.GetValue<string>();
                if (string.IsNullOrWhiteSpace(sql)) return Results.Json(Res.Error("bad body: {\"sql\":..., \"args\":[...]} expected"));
                return Results.Json(await Data.Run(sql, body["args"] as JsonArray));
            }
            catch (PostgresException e) { return Results.Json(Res.Error(e.MessageText)); }
            catch (Exception e) { return Results.Json(Res.Error(e.Message)); }
        });

        Rest.Map(app);
        app.Run();
    }
}

/// <summary>The reply shape Result&lt;T&gt; / DataRequestResult&lt;T&gt;.</summary>
public static class Res
{
    public static object Ok(object data) => new Dictionary<string, object> { ["status"] = "success", ["data"] = data, ["message"] = null };
    public static object Error(string msg) => new Dictionary<string, object> { ["status"] = "error", ["data"] = null, ["message"] = msg };
}

/// <summary>POST /data: binds each ? in order and rewrites only what PostgreSQL 15 + orafce lacks.</summary>
public static class Data
{
    // LISTAGG(x, sep) WITHIN GROUP (ORDER BY y)  ->  listagg(x, sep ORDER BY y)   (orafce's listagg aggregate)
    static readonly Regex ListAgg = new(
        @"\bLISTAGG\s*\((?<a>(?:[^()]|\((?<d>)|\)(?<-d>))*(?(d)(?!)))\)\s*WITHIN\s+GROUP\s*\(\s*ORDER\s+BY\s+(?<o>(?:[^()]|\((?<e>)|\)(?<-e>))*(?(e)(?!)))\)",
        RegexOptions.IgnoreCase);
    // an Oracle rownum filter over an unaliased subquery at the end: "(...) where rownum <= N"  ->  "(...) rownum_q limit N"
    static readonly Regex RowNum = new(@"\)\s*where\s+rownum\s*(?<op><=|<|=)\s*(?<n>\d+)\s*;?\s*$", RegexOptions.IgnoreCase);

    /// <summary>
    /// Only two Oracle forms are translated, and the rownum form only when it ends the statement.
    /// Any other Oracle-only syntax reaches PostgreSQL unchanged and runs only if PostgreSQL or
    /// orafce knows it, whereas the real backend runs all of it on Oracle.
    /// </summary>
    public static string Rewrite(string sql)
    {
        sql = ListAgg.Replace(sql, m => "listagg(" + m.Groups["a"].Value + " ORDER BY " + m.Groups["o"].Value + ")");
        sql = RowNum.Replace(sql, m =>
        {
            long n = long.Parse(m.Groups["n"].Value);
            if (m.Groups["op"].Value == "<") n = Math.Max(0, n - 1);
            if (m.Groups["op"].Value == "=") n = n == 1 ? 1 : 0;
            return ") rownum_q limit " + n;
        });
        return ToPositional(sql);
    }

    /// <summary>Turns each ? outside literals, quoted names and comments into $1, $2, ..., and each empty literal '' into NULL (as Oracle reads it).</summary>
    public static string ToPositional(string sql)
    {
        var sb = new StringBuilder(sql.Length + 16);
        int n = 0;
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'' || c == '"')
            {
                int j = i + 1;
                while (j < sql.Length) { if (sql[j] == c) { if (j + 1 < sql.Length && sql[j + 1] == c) { j += 2; continue; } break; } j++; }
                int end = Math.Min(j, sql.Length - 1);
                if (c == '\'' && end == i + 1) { sb.Append("NULL"); i = end; continue; }
                sb.Append(sql, i, end - i + 1); i = end; continue;
            }
            if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            { int j = sql.IndexOf('\n', i); if (j < 0) j = sql.Length - 1; sb.Append(sql, i, j - i + 1); i = j; continue; }
            if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
            { int j = sql.IndexOf("*/", i + 2, StringComparison.Ordinal); j = j < 0 ? sql.Length - 1 : j + 1; sb.Append(sql, i, j - i + 1); i = j; continue; }
            if (c == '?') { sb.Append('$').Append(++n); continue; }
            sb.Append(c);
        }
        return sb.ToString();
    }

    public static async Task<object> Run(string sql, JsonArray args)
    {
        await using var cmd = Db.Source.CreateCommand(Rewrite(sql));
        // Arguments go as untyped text, so PostgreSQL infers each one's type from where it stands (as Oracle converts implicitly).
        foreach (var a in args ?? new JsonArray())
        {
            object v = a == null ? DBNull.Value : a.GetValueKind() switch
            {
                JsonValueKind.True => "1",
                JsonValueKind.False => "0",
                JsonValueKind.String => a.GetValue<string>(),
                JsonValueKind.Number => a.ToJsonString(),
                _ => a.ToJsonString()
            };
            cmd.Parameters.Add(new NpgsqlParameter { Value = v, NpgsqlDbType = NpgsqlDbType.Unknown });
        }
        await using var r = await cmd.ExecuteReaderAsync();
        var meta = new List<object>();
        var kinds = new string[r.FieldCount];
        for (int i = 0; i < r.FieldCount; i++)
        {
            kinds[i] = JavaType(r.GetDataTypeName(i));
            // Every column name is upper-cased here. Oracle does this only for unquoted names and
            // returns a quoted alias such as "Abc" as written.
            meta.Add(new Dictionary<string, object> { ["name"] = r.GetName(i).ToUpperInvariant(), ["javaType"] = kinds[i], ["idx"] = i + 1 });
        }
        var rows = new List<object[]>();
        while (await r.ReadAsync())
        {
            var row = new object[r.FieldCount];
            for (int i = 0; i < r.FieldCount; i++) row[i] = Json(r.IsDBNull(i) ? null : r.GetValue(i));
            rows.Add(row);
        }
        return Res.Ok(new Dictionary<string, object> { ["columnMeta"] = meta, ["data"] = rows });
    }

    static string JavaType(string pg)
    {
        pg = pg.ToLowerInvariant();
        int p = pg.IndexOf('('); if (p > 0) pg = pg[..p];
        return pg.Trim() switch
        {
            "smallint" => "java.lang.Short",
            "integer" => "java.lang.Integer",
            "bigint" => "java.lang.Long",
            "numeric" or "real" or "double precision" or "money" => "java.math.BigDecimal",
            "date" or "timestamp without time zone" or "timestamp with time zone" => "java.sql.Timestamp",
            _ => "java.lang.String"
        };
    }

    /// <summary>A database value as the client reads it: timestamps as "yyyy-MM-dd HH:mm:ss", booleans as 1/0, numbers as numbers.</summary>
    public static object Json(object v) => v switch
    {
        null => null,
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        DateTimeOffset d => d.LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
        DateOnly d => d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " 00:00:00",
        bool b => b ? 1 : 0,
        short or int or long or decimal => v,
        float f => (decimal)f,
        double f => double.IsFinite(f) ? (decimal)f : null,
        byte[] b => Convert.ToBase64String(b),
        _ => v.ToString()
    };
}
