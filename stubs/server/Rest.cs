// Stands in for the TELREBEX client's backend (a server on an Oracle schema, not available here): the REST paths the client posts to, each doing its real insert/update/delete.
// Every reply is Result<T> {status, data, message}; each request runs in one transaction, rolled back on any error.
// /tracking/waybillNum: fetching a carrier's tracking feed is work no served package does; here it does the plain database part only
// (finds the orders by waybill or transfer number and logs a 'Pending' request in t_tracking_log, which stays unanswered).
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using Npgsql;

namespace StubServer;

public record Req(NpgsqlConnection Db, string User, JsonNode Body, RouteValueDictionary Route);
/// <summary>A success reply that also carries a message.</summary>
public record Reply(object Data, string Message);

public static class Rest
{
    static void P(WebApplication app, string path, Func<Req, Task<object>> h) => app.MapPost(path, async (HttpContext ctx) =>
    {
        try
        {
            string text = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
            JsonNode body;
            try { body = string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text); }
            catch (Exception) { throw new BadRequest("bad body: not JSON"); }
            await using var conn = await Db.Source.OpenConnectionAsync();
            await using var tx = await conn.BeginTransactionAsync();
            object data = await h(new Req(conn, (string)ctx.Items["account"], body, ctx.Request.RouteValues));
            await tx.CommitAsync();
            return Results.Json(data is Reply rp ? new Dictionary<string, object> { ["status"] = "success", ["data"] = rp.Data, ["message"] = rp.Message } : Res.Ok(data));
        }
        catch (PostgresException e) { return Results.Json(Res.Error(e.MessageText)); }
        catch (Exception e) { return Results.Json(Res.Error(e.Message)); }
    });

    static string Md5(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));
    static readonly Dictionary<string, string> CountryAlias = new() { ["cnname"] = "cname", ["enname"] = "ename" };
    static readonly HashSet<string> KeepFile = ["template_file"];

    static async Task<int> EachRow(Req r, string table, bool insert)
    {
        int n = 0;
        foreach (var o in Db.Arr(r.Body).Select(Db.Obj))
        {
            if (insert) await Db.Insert(r.Db, table, o, r.User); else await Db.Update(r.Db, table, Db.NeedId(o), o, r.User);
            n++;
        }
        return n == 0 ? throw new BadRequest("bad body: empty array") : n;
    }

    static void Crud(WebApplication app, string path, string table, string add = "/add", string update = "/update", string delete = "/delete",
        IDictionary<string, string> alias = null, ISet<string> keep = null)
    {
        if (add != null) P(app, path + add, async r => (int)await Db.Insert(r.Db, table, Db.Obj(r.Body), r.User, alias));
        if (update != null) P(app, path + update, async r => { var o = Db.Obj(r.Body); return await Db.Update(r.Db, table, Db.NeedId(o), o, r.User, alias, null, keep); });
        if (delete != null) P(app, path + delete, async r => await Db.Delete(r.Db, table, Db.Ids(r.Body)));
    }

    static async Task<long> OrderId(Req r, JsonNode id)
    {
        long oid = Db.Long(id is JsonObject o ? Db.Get(o, "orderId") : id) ?? throw new BadRequest("bad body: order id expected");
        if (await Db.Scalar(r.Db, "select id from t_order where id = $1", oid) == null) throw new BadRequest($"no order {oid}");
        return oid;
    }

    public static void Map(WebApplication app)
    {
        // --- system ---------------------------------------------------------------------------------------------------
        Crud(app, "/country", "t_country", alias: CountryAlias);
        Crud(app, "/organization", "t_organization");
        Crud(app, "/role", "t_role");
        P(app, "/role/updateRolePermission", async r =>
        {
            var o = Db.Obj(r.Body);
            if (!Db.Has(o, "permission")) throw new BadRequest("bad body: permission missing");
            return await Db.Update(r.Db, "t_role", Db.NeedId(o), new JsonObject { ["permission"] = Db.Get(o, "permission")?.DeepClone() }, r.User);
        });
        Crud(app, "/label", "t_label", keep: KeepFile);
        Crud(app, "/tracking", "t_tracking_config", "/addTrackingConfig", "/updateTrackingConfig", "/deleteTrackingConfig");
        P(app, "/warehouse/add", async r => await EachRow(r, "t_warehouse", true));
        P(app, "/warehouse/update", async r => await EachRow(r, "t_warehouse", false));
        P(app, "/amazonWarehouse/add", async r => await EachRow(r, "t_amazon_warehouse", true));
        P(app, "/amazonWarehouse/update", async r => await EachRow(r, "t_amazon_warehouse", false));

        // admin reset: {ID, PASSWORD (MD5 hex of the old password the dialog asks for), NEW_PASSWORD (plain)}
        P(app, "/user/updatePasswd", async r =>
        {
            var o = Db.Obj(r.Body);
            long id = Db.NeedId(o);
            string old = Db.Str(Db.Get(o, "PASSWORD")), newPassword = Db.Str(Db.Get(o, "NEW_PASSWORD"));
            if (string.IsNullOrEmpty(newPassword)) throw new BadRequest("bad body: NEW_PASSWORD missing");
            int n = await Db.Exec(r.Db, "update t_user set password = $1, modify_user = $2, modify_date = now() where id = $3 and lower(password) = lower($4)",
                Md5(newPassword), r.User, id, old ?? "");
            return n == 0 ? throw new BadRequest($"no user {id} with that password") : n;
        });
        // own password: {id, oldPasswd (MD5 hex), newPasswd (plain)} from the page
        P(app, "/user/updateOwnPasswd", async r =>
        {
            var o = Db.Obj(r.Body);
            long id = Db.NeedId(o);
            string old = Db.Str(Db.Get(o, "oldPasswd")), newPassword = Db.Str(Db.Get(o, "newPasswd"));
            if (string.IsNullOrEmpty(old) || string.IsNullOrEmpty(newPassword)) throw new BadRequest("bad body: old and new password expected");
            int n = await Db.Exec(r.Db, "update t_user set password = $1, modify_user = $2, modify_date = now() where id = $3 and account = $2 and lower(password) = lower($4)",
                Md5(newPassword), r.User, id, old);
            return n == 0 ? throw new BadRequest("the old password is wrong, or the id is not the signed-in user") : n;
        });

        // --- settings: t_config rows as {"key":..., "value":...} ---------------------------------------------------------
        static (string k, object v) KV(JsonNode n)
        {
            var o = Db.Obj(n);
            string k = Db.Str(Db.Get(o, "key"));
            return string.IsNullOrEmpty(k) ? throw new BadRequest("bad body: key missing") : (k, Db.Str(Db.Get(o, "value")));
        }
        P(app, "/config/add", async r =>
        {
            var (k, v) = KV(r.Body);
            if (await Db.Scalar(r.Db, "select id from t_config where key = $1", k) != null) throw new BadRequest($"config {k} exists");
            return (int)(long)await Db.Scalar(r.Db, "insert into t_config (key, value, create_user) values ($1, $2, $3) returning id", k, v, r.User);
        });
        P(app, "/config/update", async r =>
        {
            var (k, v) = KV(r.Body);
            int n = await Db.Exec(r.Db, "update t_config set value = $2, modify_user = $3, modify_date = now() where key = $1", k, v, r.User);
            return n == 0 ? throw new BadRequest($"no config {k}") : n;
        });
        P(app, "/config/batchAdd", async r =>
        {
            int n = 0;
            foreach (var item in Db.Arr(r.Body))
            {
                var (k, v) = KV(item);
                n += await Db.Exec(r.Db, @"insert into t_config (key, value, create_user) values ($1, $2, $3)
                    on conflict (key) do update set value = excluded.value, modify_user = $3, modify_date = now()", k, v, r.User);
            }
            return n == 0 ? throw new BadRequest("bad body: empty array") : n;
        });
        P(app, "/currency/update", async r =>
        {
            int n = 0;
            foreach (var o in Db.Arr(r.Body).Select(Db.Obj))
            {
                string name = Db.Str(Db.Get(o, "name"));
                int updated = await Db.Exec(r.Db, "update t_currency set exchange_rate = $2, modify_user = $3, modify_date = now() where name = $1",
                    name, (object)Db.Dec(Db.Get(o, "exchangeRate")) ?? DBNull.Value, r.User);
                n += updated == 0 ? throw new BadRequest($"no currency {name}") : updated;
            }
            return n;
        });

        // --- customers ----------------------------------------------------------------------------------------------------
        async Task SavePayment(Req r, long clientId, JsonObject o)
        {
            if (!Db.Has(o, "AUTO_PAY")) return;
            object autoPay = Db.ToDb(Db.Get(o, "AUTO_PAY"), "integer", "AUTO_PAY");
            if (await Db.Exec(r.Db, "update t_client_payment set auto_pay = $2, modify_user = $3, modify_date = now() where client_id = $1", clientId, autoPay, r.User) == 0)
                await Db.Exec(r.Db, "insert into t_client_payment (client_id, auto_pay, create_user) values ($1, $2, $3)", clientId, autoPay, r.User);
        }
        P(app, "/client/add", async r =>
        {
            var o = Db.Obj(r.Body);
            long id = await Db.Insert(r.Db, "t_client", o, r.User);
            await SavePayment(r, id, o);
            return (int)id;
        });
        P(app, "/client/update", async r =>
        {
            var o = Db.Obj(r.Body);
            long id = Db.NeedId(o);
            int n = await Db.Update(r.Db, "t_client", id, o, r.User);
            await SavePayment(r, id, o);
            return n;
        });
        P(app, "/client/updateSettler", async r =>
        {
            var o = Db.Obj(r.Body);
            var ids = Db.Ids(Db.Get(o, "clientIdList") ?? new JsonArray());
            int n = await Db.Exec(r.Db, "update t_client set settler_name = $1, modify_user = $2, modify_date = now() where id = any($3)",
                Db.Str(Db.Get(o, "settler")), r.User, ids.ToArray());
            return n < ids.Distinct().Count() ? throw new BadRequest("no client " + string.Join(",", ids)) : n;
        });
        P(app, "/client/priceJsTest", r => Task.FromResult(Documents.PriceJsTest(Db.Obj(r.Body))));

        // --- service ------------------------------------------------------------------------------------------------------
        P(app, "/pickup/addOrUpdate", async r =>
        {
            var o = Db.Obj(r.Body);
            long? id = Db.Long(Db.Get(o, "id"));
            return id is > 0 ? await Db.Update(r.Db, "t_pickup", id.Value, o, r.User) : (int)await Db.Insert(r.Db, "t_pickup", o, r.User);
        });
        Crud(app, "/serviceProvider", "t_service_provider");
        Crud(app, "/serviceProvider/transaction", "t_service_provider_transaction", update: null, delete: null);
        // {order_id, time, location, info, local_info, status, memo} from the tracking page, or
        // {orderId, trackingAlias, trackingName, status} from the automatic step of an order action (AutoAddTraceRoute).
        P(app, "/tracking/add", async r =>
        {
            var o = Db.Obj(r.Body);
            long oid = await OrderId(r, Db.Get(o, "order_id"));
            bool auto = Db.Has(o, "trackingName");
            var extra = new Dictionary<string, object> { ["order_id"] = oid };
            if (Db.Get(o, "time") == null) extra["time"] = DateTime.Now;
            if (!Db.Has(o, "source")) extra["source"] = auto ? "SYSTEM" : "MANUAL";
            var alias = new Dictionary<string, string> { ["trackingname"] = "info", ["trackingalias"] = "local_info" };
            return (int)await Db.Insert(r.Db, "t_tracking_item", o, r.User, alias, extra);
        });
        P(app, "/tracking/update", async r => { var o = Db.Obj(r.Body); return await Db.Update(r.Db, "t_tracking_item", Db.NeedId(o), o, r.User); });
        P(app, "/tracking/delete", async r => await Db.Delete(r.Db, "t_tracking_item", Db.Ids(r.Body)));
        P(app, "/tracking/waybillNum", async r =>
        {
            int n = 0;
            foreach (var item in Db.Arr(r.Body))
            {
                string w = (Db.Str(item is JsonObject o ? Db.Get(o, "id") : item) ?? "").Trim().ToUpperInvariant();
                var orders = await Db.Rows(r.Db, "select id, waybill_num from t_order where upper(waybill_num) = $1 or upper(tracking_num) = $1", w);
                if (orders.Count == 0) throw new BadRequest($"no order with waybill {w}");
                foreach (var ord in orders)
                    n += await Db.Exec(r.Db, "insert into t_tracking_log (order_id, waybill_num, request_time, result, create_user) values ($1, $2, now(), 'Pending', $3)",
                        ord["id"], ord["waybill_num"], r.User);
            }
            return n == 0 ? throw new BadRequest("bad body: [{\"id\": waybill}] expected") : n;
        });

        // --- orders -------------------------------------------------------------------------------------------------------
        P(app, "/order/weightConfirmation", async r =>
        {
            long oid = await OrderId(r, r.Body);
            if (await Db.Scalar(r.Db, "select count(*) from t_packing_list where order_id = $1 and status <> 0", oid) is 0L)
                throw new BadRequest($"order {oid} has no box");
            return await Db.Exec(r.Db, @"update t_order set actual_weight = (select sum(coalesce(actual_weight, 0)) from t_packing_list where order_id = $1 and status <> 0),
                weight_confirm_user = $2, weight_confirm_date = now(), modify_user = $2, modify_date = now() where id = $1", oid, r.User);
        });
        P(app, "/order/clearanceConfirmation", async r =>
        {
            long oid = await OrderId(r, r.Body);
            return await Db.Exec(r.Db, "update t_order set clearance_confirm_user = $2, clearance_confirm_date = now(), modify_user = $2, modify_date = now() where id = $1", oid, r.User);
        });
        P(app, "/order/batchUpdateOrderFee", async r =>
        {
            int n = 0;
            foreach (var o in Db.Arr(r.Body).Select(Db.Obj))
            {
                string w = Db.Str(Db.Get(o, "waybillNum"));
                long id = (long?)await Db.Scalar(r.Db, "select id from t_order where waybill_num = $1", w ?? "") ?? throw new BadRequest($"no order with waybill {w}");
                var fees = new JsonObject(o.Where(p => Db.Norm(p.Key) != "waybillnum").Select(p => KeyValuePair.Create(p.Key, p.Value?.DeepClone())));
                n += await Db.Update(r.Db, "t_order", id, fees, r.User);
            }
            return n == 0 ? throw new BadRequest("bad body: empty array") : n;
        });
        // the real boxes of one order and their SKUs; boxes (and SKUs) left out of the array are deleted
        P(app, "/order/supplierList/update", async r =>
        {
            var boxes = Db.Arr(r.Body).Select(Db.Obj).ToList();
            if (boxes.Count == 0) throw new BadRequest("bad body: empty array");
            long oid = await OrderId(r, boxes[0]);
            var keepBoxes = new List<long>();
            foreach (var b in boxes)
            {
                if (Db.Long(Db.Get(b, "orderId")) != oid) throw new BadRequest("all boxes must belong to one order");
                if (string.IsNullOrWhiteSpace(Db.Str(Db.Get(b, "packingNo")))) throw new BadRequest("bad body: packingNo missing");
                var fields = new JsonObject(b.Where(p => Db.Norm(p.Key) is not ("skus" or "id")).Select(p => KeyValuePair.Create(p.Key, p.Value?.DeepClone())));
                long? bid = Db.Long(Db.Get(b, "id"));
                if (bid is > 0) await Db.Update(r.Db, "t_real_packing_list", bid.Value, fields, r.User);
                else bid = await Db.Insert(r.Db, "t_real_packing_list", fields, r.User);
                keepBoxes.Add(bid.Value);
                var keepSkus = new List<long>();
                foreach (var s in (Db.Get(b, "skus") as JsonArray ?? []).Select(Db.Obj))
                {
                    var sf = new JsonObject { ["sku"] = Db.Get(s, "sku")?.DeepClone(), ["actual_quantity"] = Db.Get(s, "actualQuantity")?.DeepClone() };
                    long? sid = Db.Long(Db.Get(s, "id"));
                    var extra = new Dictionary<string, object> { ["packing_list_id"] = bid.Value };
                    if (sid is > 0) await Db.Update(r.Db, "t_cargo", sid.Value, sf, r.User, null, extra);
                    else sid = await Db.Insert(r.Db, "t_cargo", sf, r.User, null, extra);
                    keepSkus.Add(sid.Value);
                }
                await Db.Exec(r.Db, "delete from t_cargo where packing_list_id = $1 and not (id = any($2))", bid.Value, keepSkus.ToArray());
            }
            await Db.Exec(r.Db, "delete from t_cargo where packing_list_id in (select id from t_real_packing_list where order_id = $1 and not (id = any($2)))", oid, keepBoxes.ToArray());
            await Db.Exec(r.Db, "delete from t_real_packing_list where order_id = $1 and not (id = any($2))", oid, keepBoxes.ToArray());
            return keepBoxes.Count;
        });
        P(app, "/order/downloadExecl/{orderId}", async r => await Documents.BoxesXlsx(r, await OrderId(r, JsonValue.Create(r.Route["orderId"]?.ToString()))));
        P(app, "/good/pushSkuWeight", async r =>
        {
            var o = Db.Obj(r.Body);
            string sku = Db.Str(Db.Get(o, "sku"))?.Trim().ToUpperInvariant();
            decimal w = Db.Dec(Db.Get(o, "weight")) ?? 0;
            if (string.IsNullOrEmpty(sku) || w <= 0) throw new BadRequest("bad body: sku and a positive weight expected");
            return await Db.Exec(r.Db, @"insert into t_good (sku, weight, create_user) values ($1, $2, $3)
                on conflict (sku) do update set weight = excluded.weight, modify_user = $3, modify_date = now()", sku, w, r.User);
        });
        P(app, "/label/barcode/generator", async r => await Documents.SkuLabels(r, Db.Obj(r.Body)));
        P(app, "/label/wlms/packing", async r => await Documents.PackingLabels(r, Db.Obj(r.Body), await OrderId(r, Db.Get(Db.Obj(r.Body), "order_id"))));
    }
}
