// Stand-in for the plant's web service TELROTRA_WebSvr.asmx (an ASMX service over the plant's database, not here).
// Serves, on 127.0.0.1 only, what the app uses: the SOAP 1.1 document/literal web method ExecuteWebService_PDA as the
// proxy in TELROTRA.Droid/WebReference sends it (runs the MariaDB procedure procName, each value going to the
// procedure parameter of the same name, and answers every result set as one DataSet: schema + diffgram, or a SOAP
// fault when the database fails), a GET of the .asmx (reachability check) and the files under wwwroot/AutoUpgrader.
using System.Data;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.AspNetCore.StaticFiles;
using MySqlConnector;

string Env(string name, string dflt) => Environment.GetEnvironmentVariable(name) is { Length: > 0 } v ? v : dflt;
var db = Env("TELROTRA_DB", "Server=127.0.0.1;Port=" + Env("TELROTRA_DB_PORT", "3307") + ";Database=telrotra;User ID=telrotra;Password=telrotra;TreatTinyAsBoolean=false;GuidFormat=None");
const string Asmx = "/GUI/TELROTRA_WebSvr.asmx", Svc = "TELROTRA_WebSvr", SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
XNamespace ns = Svc, xsi = "http://www.w3.org/2001/XMLSchema-instance";

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls("http://" + Env("TELROTRA_HOST", "127.0.0.1") + ":" + Env("TELROTRA_WEB_PORT", "9292"));
builder.Logging.AddFilter("Microsoft", LogLevel.Warning);
var app = builder.Build();
var types = new FileExtensionContentTypeProvider();
types.Mappings[".apk"] = "application/vnd.android.package-archive";
app.UseStaticFiles(new StaticFileOptions { ContentTypeProvider = types });

app.MapGet(Asmx, () => Results.Content("<html><body><h1>TELROTRA_WebSvr</h1><p>ExecuteWebService_PDA</p></body></html>", "text/html"));
app.MapPost(Asmx, async (HttpContext ctx) =>
{
    string proc = "";
    try
    {
        var doc = await XDocument.LoadAsync(ctx.Request.Body, LoadOptions.None, ctx.RequestAborted);
        var call = doc.Descendants(ns + "ExecuteWebService_PDA").FirstOrDefault()
            ?? throw new InvalidOperationException("Server did not recognize the value of HTTP Header SOAPAction: " + ctx.Request.Headers["SOAPAction"] + ".");
        proc = (string)call.Element(ns + "procName") ?? "";
        var names = call.Element(ns + "paramName")?.Elements().Select(e => (string)e).ToList() ?? new();
        var values = call.Element(ns + "paramValue")?.Elements().Select(Value).ToList() ?? new();
        var sent = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < names.Count; i++)
            if (names[i] != null) sent.TryAdd(names[i], i < values.Count ? values[i] : DBNull.Value);
        var ds = await Run(proc, sent);
        app.Logger.LogInformation("{Proc}: {Tables} table(s)", proc, ds.Tables.Count);
        await Answer(ctx, 200, w =>
        {
            w.WriteStartElement("ExecuteWebService_PDAResponse", Svc);
            w.WriteStartElement("ExecuteWebService_PDAResult", Svc);
            ds.WriteXmlSchema(w);
            ds.WriteXml(w, XmlWriteMode.DiffGram);
            w.WriteEndElement();
            w.WriteEndElement();
        });
    }
    catch (Exception ex)
    {
        app.Logger.LogWarning("{Proc}: {Error}", proc, ex.Message);
        await Answer(ctx, 500, w =>
        {
            w.WriteStartElement("soap", "Fault", SoapNs);
            w.WriteElementString("faultcode", "soap:Server");
            w.WriteElementString("faultstring", ex.Message);
            w.WriteElementString("detail", "");
            w.WriteEndElement();
        });
    }
});
app.Run();

// A value as the proxy's serialiser writes an object[] item: xsi:type names its type, xsi:nil="true" a null.
object Value(XElement e)
{
    if ((string)e.Attribute(xsi + "nil") == "true") return DBNull.Value;
    var type = ((string)e.Attribute(xsi + "type") ?? "").Split(':').Last();
    return type switch
    {
        "int" or "short" or "long" or "byte" or "unsignedByte" or "unsignedShort" or "unsignedInt" => long.Parse(e.Value),
        "decimal" or "double" or "float" => decimal.Parse(e.Value, System.Globalization.CultureInfo.InvariantCulture),
        "boolean" => XmlConvert.ToBoolean(e.Value),
        _ => e.Value,
    };
}

// Calls the procedure with its parameters in declared order, each taking the sent value of the same name (any case)
// or NULL; every result set becomes one table (Table, Table1, ...).
async Task<DataSet> Run(string proc, Dictionary<string, object> sent)
{
    await using var con = new MySqlConnection(db);
    await con.OpenAsync();
    var look = new MySqlCommand("SELECT ROUTINE_NAME FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = DATABASE() AND ROUTINE_TYPE = 'PROCEDURE' AND ROUTINE_NAME = @p", con);
    look.Parameters.AddWithValue("@p", proc);
    var name = await look.ExecuteScalarAsync() as string ?? throw new InvalidOperationException("PROCEDURE " + con.Database + "." + proc + " does not exist");
    look.CommandText = "SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND ROUTINE_TYPE = 'PROCEDURE' AND SPECIFIC_NAME = @p AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION";
    look.Parameters["@p"].Value = name;
    var pars = new List<string>();
    await using (var r = await look.ExecuteReaderAsync())
        while (await r.ReadAsync()) pars.Add(r.GetString(0));
    var cmd = new MySqlCommand("CALL `" + name + "`(" + string.Join(", ", pars.Select((_, i) => "@p" + i)) + ")", con);
    for (int i = 0; i < pars.Count; i++)
        cmd.Parameters.AddWithValue("@p" + i, sent.TryGetValue(pars[i], out var v) ? v : DBNull.Value);
    var filled = new DataSet();
    new MySqlDataAdapter(cmd).Fill(filled);
    var ds = new DataSet("NewDataSet");
    foreach (var t in filled.Tables.Cast<DataTable>().ToList())
    {
        filled.Tables.Remove(t);
        ds.Tables.Add(Plain(t));
    }
    return ds;
}

// A column of a type the client cannot read back from the schema (an all-NULL column is System.Object,
// TIME a TimeSpan) becomes a string column holding the value's text.
static DataTable Plain(DataTable t)
{
    Type[] plain = { typeof(string), typeof(int), typeof(long), typeof(short), typeof(byte), typeof(sbyte), typeof(uint),
        typeof(ulong), typeof(ushort), typeof(decimal), typeof(double), typeof(float), typeof(bool), typeof(DateTime), typeof(byte[]) };
    if (t.Columns.Cast<DataColumn>().All(c => plain.Contains(c.DataType))) return t;
    var copy = new DataTable(t.TableName);
    foreach (DataColumn c in t.Columns) copy.Columns.Add(c.ColumnName, plain.Contains(c.DataType) ? c.DataType : typeof(string));
    foreach (DataRow r in t.Rows)
        copy.Rows.Add(r.ItemArray.Select((v, i) => v is DBNull || copy.Columns[i].DataType == t.Columns[i].DataType ? v
            : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
    copy.AcceptChanges();
    return copy;
}

static async Task Answer(HttpContext ctx, int status, Action<XmlWriter> body)
{
    var sb = new StringBuilder();
    using (var w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
    {
        w.WriteStartElement("soap", "Envelope", SoapNs);
        w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
        w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
        w.WriteStartElement("soap", "Body", SoapNs);
        body(w);
        w.WriteEndElement();
        w.WriteEndElement();
    }
    ctx.Response.StatusCode = status;
    ctx.Response.ContentType = "text/xml; charset=utf-8";
    await ctx.Response.WriteAsync("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + sb, Encoding.UTF8);
}
