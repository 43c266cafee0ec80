// Stand-in for the insurer's REST server: the data set (data.json) held in memory, and the documents built from it.
using System.Globalization;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Row = System.Collections.Generic.Dictionary<string, string>;

namespace TelreRen.Server;

public class User { public string Email, Password, MemberNumber; public List<string[]> Answers = []; public Wallet Wallet; }
public class Wallet { public string State, Memberid, Accnum, LogoPic; public List<Trx> Transactions = []; }
public class Trx { public string Id, Type, Time, Description, Auth; public int DaysAgo; public double Amount; }
public class Member { public string MemberNumber, FirstName, LastName, BirthDate, Gender, Relation, Status; public string Name => $"{FirstName} {LastName}"; }
public class Contract
{
    public string ContractNumber, GroupNumber, GroupDescription, PlanName, ContractsType, Coverage, EffectiveDate, MedilineaMD, TeleCare;
    public double Deductible, DeductibleOut, OutOfPocket, OutOfPocketOut;
    public List<string> Favorites = [];
    public List<Member> Members = [];
}
public class Claim { public string Member, Type, Service, Provider; public int DaysAgo; public bool Out; public double Invoices, Rate, Deductible, Coinsurance, Copayment; }
public class Prov
{
    public string Id, Network, Category, Specialty, FirstName, LastName, Name, Town, Line1, Line2, Zip, Phone, Lang, Hospitals;
    public int ProviderID; public bool Accepting; public List<string> Hours = [], Flags = [];
    public string FullName => Name ?? $"{FirstName} {LastName}";
}
public class Data
{
    public int DirectoryUpdatedDaysAgo;
    public List<User> Users; public List<Contract> Contracts; public List<Claim> Claims; public List<Prov> Providers;
    public List<Row> Services, Categories, Specialties, Towns, Questions;
    public List<JsonElement> Hospitals;
    public Row Terms; public Dictionary<string, Row> Configuration;
}

public class Store
{
    public readonly Data D;
    public readonly DateTime Today = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Unspecified);
    public readonly TimeSpan TokenLifetime;
    public readonly bool Maintenance;
    public readonly Dictionary<string, (User User, DateTime Expires)> Tokens = [];
    public int Counter = 1000;

    public Store(TimeSpan lifetime, bool maintenance)
    {
        TokenLifetime = lifetime; Maintenance = maintenance;
        var dir = File.Exists(Path.Combine(AppContext.BaseDirectory, "data.json")) ? AppContext.BaseDirectory : Path.GetDirectoryName(typeof(Store).Assembly.Location);
        D = JsonSerializer.Deserialize<Data>(File.ReadAllText(Path.Combine(dir, "data.json")), new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });
    }

    public static bool Eq(string a, string b) => a != null && b != null &&
        string.Compare(a.Trim(), b.Trim(), CultureInfo.InvariantCulture, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) == 0;
    public static bool Has(string hay, string needle) => hay != null &&
        CultureInfo.InvariantCulture.CompareInfo.IndexOf(hay, needle.Trim(), CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0;
    public static string L(Row r, string lang) => r == null ? null : r.GetValueOrDefault(lang) ?? r.GetValueOrDefault("en");
    public static string Money(double v) => "$" + v.ToString("N2", CultureInfo.InvariantCulture);

    public static DateTime? Date(string s)
    {
        s = s?.Trim();
        if (DateTime.TryParseExact(s, ["yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "MM/dd/yyyy", "M/d/yyyy"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)
            || DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d.Date;
        return null;
    }

    public string NewToken(User u)
    {
        var t = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
        Tokens[t] = (u, DateTime.UtcNow + TokenLifetime);
        return t;
    }

    // Authorization: "bearer <token>"; unknown, expired or empty gives null.
    public User UserOf(string header)
    {
        var p = (header ?? "").Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length != 2 || !p[0].Equals("bearer", StringComparison.OrdinalIgnoreCase) || !Tokens.TryGetValue(p[1].Trim(), out var e)) return null;
        if (e.Expires > DateTime.UtcNow) return e.User;
        Tokens.Remove(p[1].Trim());
        return null;
    }

    public Contract ContractOf(string memberNumber) => D.Contracts.FirstOrDefault(k => k.Members.Any(m => m.MemberNumber == memberNumber));
    public Member MemberOf(User u) => ContractOf(u.MemberNumber).Members.First(m => m.MemberNumber == u.MemberNumber);
    public User UserOfMember(string memberNumber) => D.Users.FirstOrDefault(u => u.MemberNumber == memberNumber);

    // A member number or the contract number of the user's own contract; empty means the whole contract.
    public List<Member> MembersFor(User u, string id)
    {
        var k = ContractOf(u.MemberNumber);
        if (string.IsNullOrWhiteSpace(id) || id.Trim() == k.ContractNumber) return k.Members;
        return k.Members.Where(m => m.MemberNumber == id.Trim()).ToList();
    }

    public DateTime ClaimDate(Claim c) => Today.AddDays(-c.DaysAgo);
    public double Paid(Claim c) => Math.Round(c.Rate - c.Deductible - c.Coinsurance - c.Copayment, 2);
    public Prov Provider(string id) => D.Providers.FirstOrDefault(p => p.Id == id?.Trim());
    public string ProviderName(Claim c) => Provider(c.Provider)?.FullName ?? c.Provider;
    public string TypeName(string t, string lang) => (t, lang) switch
    {
        ("1", "es") => "Médico", ("1", _) => "Medical", ("2", _) => "Dental", ("3", "es") => "Farmacia", _ => "Pharmacy"
    };

    public DateTime PlanYearStart(Contract k)
    {
        var eff = Date(k.EffectiveDate) ?? Today;
        var s = new DateTime(Today.Year, eff.Month, eff.Day);
        return s > Today ? s.AddYears(-1) : s;
    }

    // --- documents ---

    static string _card;
    // A blank placeholder card image (pale blue 172x108 PNG), the front of all cards.
    public static string CardImage => _card ??= Convert.ToBase64String(Png(172, 108, [0xDC, 0xE8, 0xF5]));
    static string _back;
    // The back of all cards (pale grey).
    public static string BackImage => _back ??= Convert.ToBase64String(Png(172, 108, [0xEE, 0xEE, 0xEE]));

    static byte[] Png(int w, int h, byte[] rgb)
    {
        var raw = new byte[h * (1 + w * 3)];
        for (int y = 0; y < h; y++)
            for (int x = 0; x < w; x++) rgb.CopyTo(raw, y * (1 + w * 3) + 1 + x * 3);
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal)) zs.Write(raw);
        var o = new MemoryStream();
        o.Write([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]);
        var ihdr = new byte[13];
        BE(ihdr, 0, w); BE(ihdr, 4, h); ihdr[8] = 8; ihdr[9] = 2;
        Chunk(o, "IHDR", ihdr); Chunk(o, "IDAT", z.ToArray()); Chunk(o, "IEND", []);
        return o.ToArray();
    }

    static void BE(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }

    static void Chunk(Stream o, string type, byte[] data)
    {
        var b = new byte[data.Length + 12];
        BE(b, 0, data.Length);
        Encoding.ASCII.GetBytes(type).CopyTo(b, 4);
        data.CopyTo(b, 8);
        uint c = 0xFFFFFFFF;
        for (int i = 4; i < data.Length + 8; i++)
        {
            c ^= b[i];
            for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320 & (uint)-(int)(c & 1));
        }
        BE(b, data.Length + 8, (int)~c);
        o.Write(b);
    }

    // A minimal PDF: Helvetica text lines, 50 a page, with a correct xref table.
    public static byte[] Pdf(IEnumerable<string> lines)
    {
        var pages = lines.Chunk(50).ToList();
        if (pages.Count == 0) pages.Add([]);
        var objs = new List<string>
        {
            "<< /Type /Catalog /Pages 2 0 R >>",
            $"<< /Type /Pages /Kids [{string.Join(" ", pages.Select((_, i) => $"{4 + 2 * i} 0 R"))}] /Count {pages.Count} >>",
            "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
        };
        for (int i = 0; i < pages.Count; i++)
        {
            var s = new StringBuilder("BT /F1 10 Tf 14 TL 50 800 Td\n");
            foreach (var l in pages[i]) s.Append('(').Append(l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
            s.Append("ET");
            objs.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {5 + 2 * i} 0 R >>");
            objs.Add($"<< /Length {Encoding.Latin1.GetByteCount(s.ToString())} >>\nstream\n{s}\nendstream");
        }
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        for (int i = 0; i < objs.Count; i++)
        {
            offsets.Add(Encoding.Latin1.GetByteCount(pdf.ToString()));
            pdf.Append($"{i + 1} 0 obj\n{objs[i]}\nendobj\n");
        }
        int xref = Encoding.Latin1.GetByteCount(pdf.ToString());
        pdf.Append($"xref\n0 {objs.Count + 1}\n0000000000 65535 f \n");
        foreach (var o in offsets) pdf.Append($"{o:D10} 00000 n \n");
        pdf.Append($"trailer\n<< /Size {objs.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return Encoding.Latin1.GetBytes(pdf.ToString());
    }
}
