// Stands in for the TELREBEX client's backend (a server on an Oracle schema, not available here): database helpers that bind the client's JSON bodies to table columns.
// A body field names a column when both match after dropping '_' and case (CnName needs an alias; ZipCode, track_status, SETTLER_NAME do not).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;
using Npgsql;

namespace StubServer;

public class BadRequest(string message) : Exception(message);

public static class Db
{
    public static NpgsqlDataSource Source;
    static Dictionary<string, Dictionary<string, string>> _cols;
    static readonly HashSet<string> Audit = ["id", "create_user", "create_date", "modify_user", "modify_date"];

    public static string Norm(string k) => k.Replace("_", "").ToLowerInvariant();

    static async Task<Dictionary<string, string>> Columns(NpgsqlConnection c, string table)
    {
        if (_cols == null)
        {
            var all = new Dictionary<string, Dictionary<string, string>>();
            await using var cmd = new NpgsqlCommand(
                "select table_name, column_name, data_type from information_schema.columns where table_schema = 'public'", c);
            await using var r = await cmd.ExecuteReaderAsync();
            while (await r.ReadAsync())
            {
                if (!all.TryGetValue(r.GetString(0), out var t)) all[r.GetString(0)] = t = new();
                t[r.GetString(1)] = r.GetString(2);
            }
            _cols = all;
        }
        return _cols[table];
    }

    /// <summary>The body's field with this name, matched without '_' and case.</summary>
    public static JsonNode Get(JsonObject o, string name)
    {
        foreach (var p in o) if (Norm(p.Key) == Norm(name)) return p.Value;
        return null;
    }
    public static bool Has(JsonObject o, string name) => o.Any(p => Norm(p.Key) == Norm(name));
    public static string Str(JsonNode v) => v == null ? null : v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
    public static long? Long(JsonNode v) => ToDb(v, "bigint", "id") as long?;
    public static decimal? Dec(JsonNode v) => ToDb(v, "numeric", "value") as decimal?;

    public static JsonObject Obj(JsonNode n) => n as JsonObject ?? throw new BadRequest("bad body: a JSON object is expected");
    public static JsonArray Arr(JsonNode n) => n as JsonArray ?? throw new BadRequest("bad body: a JSON array is expected");

    /// <summary>Ids from [1,2], [{"id":1}, …] or {"id":1}.</summary>
    public static List<long> Ids(JsonNode body)
    {
        var list = (body is JsonArray a ? a.ToList() : [body])
            .Select(n => n is JsonObject o ? Long(Get(o, "id")) : Long(n)).ToList();
        if (list.Count == 0 || list.Any(i => i == null)) throw new BadRequest("bad body: ids expected, as [1,2] or [{\"id\":1}]");
        return list.Select(i => i.Value).ToList();
    }

    /// <summary>A JSON value converted to what the column's type takes.</summary>
    public static object ToDb(JsonNode v, string type, string col)
    {
        if (v == null) return DBNull.Value;
        var kind = v.GetValueKind();
        bool isText = type is "character varying" or "text" or "character";
        try
        {
            // A JSON empty string is stored as an empty string in text columns, which PostgreSQL
            // keeps apart from NULL. Oracle, under the real backend, stores it as NULL.
            if (isText) return kind switch
            {
                JsonValueKind.String => v.GetValue<string>(),
                JsonValueKind.True => "1",
                JsonValueKind.False => "0",
                JsonValueKind.Null => DBNull.Value,
                _ => v.ToJsonString()
            };
            string s = kind switch
            {
                JsonValueKind.String => v.GetValue<string>().Trim(),
                JsonValueKind.Number => v.ToJsonString(),
                JsonValueKind.True => "1",
                JsonValueKind.False => "0",
                JsonValueKind.Null => "",
                _ => throw new FormatException()
            };
            if (s == "") return DBNull.Value;
            if (type is "bigint" or "integer" or "smallint")
            {
                if (s.Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                if (s.Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                decimal d = decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
                if (d != decimal.Truncate(d)) throw new FormatException();
                return (long)d;
            }
            if (type is "numeric" or "real" or "double precision") return decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (type.StartsWith("timestamp") || type == "date")
            {
                // a number is milliseconds since 1970-01-01 UTC (PickUpUpdateWindowViewModel), stored as local time: client and stand-in share the machine
                if (long.TryParse(s, out long ms)) return DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime;
                return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces);
            }
            return s;
        }
        catch (Exception e) when (e is FormatException or OverflowException or InvalidOperationException)
        {
            throw new BadRequest($"bad value for {col}: {v.ToJsonString()}");
        }
    }

    static NpgsqlCommand Cmd(NpgsqlConnection c, string sql, IEnumerable<object> args)
    {
        var cmd = new NpgsqlCommand(sql, c);
        foreach (var a in args) cmd.Parameters.Add(new NpgsqlParameter { Value = a ?? DBNull.Value });
        return cmd;
    }
    public static async Task<int> Exec(NpgsqlConnection c, string sql, params object[] args)
    { await using var cmd = Cmd(c, sql, args); return await cmd.ExecuteNonQueryAsync(); }
    public static async Task<object> Scalar(NpgsqlConnection c, string sql, params object[] args)
    { await using var cmd = Cmd(c, sql, args); var v = await cmd.ExecuteScalarAsync(); return v is DBNull ? null : v; }
    public static async Task<List<Dictionary<string, object>>> Rows(NpgsqlConnection c, string sql, params object[] args)
    {
        await using var cmd = Cmd(c, sql, args);
        await using var r = await cmd.ExecuteReaderAsync();
        var list = new List<Dictionary<string, object>>();
        while (await r.ReadAsync())
        {
            var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < r.FieldCount; i++) row[r.GetName(i)] = r.IsDBNull(i) ? null : r.GetValue(i);
            list.Add(row);
        }
        return list;
    }

    /// <summary>The body's fields that name columns of the table (aliases map a body name to a column), converted.</summary>
    static async Task<List<(string col, object val)>> Fields(NpgsqlConnection c, string table, JsonObject body, IDictionary<string, string> alias, ISet<string> keepIfNull)
    {
        var cols = await Columns(c, table);
        var byNorm = cols.Keys.Where(k => !Audit.Contains(k)).ToDictionary(Norm);
        var list = new List<(string, object)>();
        foreach (var p in body)
        {
            string n = Norm(p.Key);
            if (alias != null && alias.TryGetValue(n, out var a)) n = Norm(a);
            if (!byNorm.TryGetValue(n, out var col) || list.Any(f => f.Item1 == col)) continue;
            if (p.Value == null && keepIfNull != null && keepIfNull.Contains(col)) continue;
            list.Add((col, ToDb(p.Value, cols[col], p.Key)));
        }
        return list;
    }

    public static async Task<long> Insert(NpgsqlConnection c, string table, JsonObject body, string user,
        IDictionary<string, string> alias = null, IDictionary<string, object> extra = null)
    {
        var f = await Fields(c, table, body, alias, null);
        foreach (var e in extra ?? new Dictionary<string, object>()) { f.RemoveAll(x => x.col == e.Key); f.Add((e.Key, e.Value)); }
        if (f.Count == 0) throw new BadRequest($"bad body: no field of {table}");
        f.Add(("create_user", user));
        string sql = $"insert into {table} ({string.Join(", ", f.Select(x => x.col))}) values ({string.Join(", ", f.Select((x, i) => "$" + (i + 1)))}) returning id";
        return (long)await Scalar(c, sql, f.Select(x => x.val).ToArray());
    }

    public static async Task<int> Update(NpgsqlConnection c, string table, long id, JsonObject body, string user,
        IDictionary<string, string> alias = null, IDictionary<string, object> extra = null, ISet<string> keepIfNull = null)
    {
        var f = await Fields(c, table, body, alias, keepIfNull);
        foreach (var e in extra ?? new Dictionary<string, object>()) { f.RemoveAll(x => x.col == e.Key); f.Add((e.Key, e.Value)); }
        f.Add(("modify_user", user));
        string sql = $"update {table} set {string.Join(", ", f.Select((x, i) => x.col + " = $" + (i + 1)))}, modify_date = now() where id = ${f.Count + 1}";
        int n = await Exec(c, sql, f.Select(x => x.val).Append(id).ToArray());
        if (n == 0) throw new BadRequest($"no record {id} in {table}");
        return n;
    }

    public static async Task<int> Delete(NpgsqlConnection c, string table, List<long> ids)
    {
        int n = await Exec(c, $"delete from {table} where id = any($1)", ids.ToArray());
        if (n < ids.Distinct().Count()) throw new BadRequest($"no record {string.Join(",", ids)} in {table}");
        return n;
    }

    /// <summary>The id a body names: its "id" field (any case), which must be present for an update.</summary>
    public static long NeedId(JsonObject o) => Long(Get(o, "id")) is long id && id > 0 ? id : throw new BadRequest("bad body: id missing");
}
