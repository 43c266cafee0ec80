// Stand-in for the insurer's REST server: every /api route the app calls (src/Contracts/Apis), computed from data.json.
using System.Text.Json;
using static TelreRen.Server.Store;

namespace TelreRen.Server;

public static class StandInServer
{
    public const string ApiKey = "YOUR_API_KEY";
    const StringComparison OIC = StringComparison.OrdinalIgnoreCase;

    // Routes reachable without a user token (the app key is still checked).
    static readonly HashSet<string> Open = new(StringComparer.OrdinalIgnoreCase)
    {
        "/Token", "/api/Account/Register", "/api/Account/ForgotPassword", "/api/Account/RegistrationTermsAndConditions",
        "/api/Account/IsMemberAvailable", "/api/question/GetQuestions"
    };

    public static void Main(string[] args)
    {
        var url = "http://127.0.0.1:5080";
        for (int i = 0; i < args.Length; i++)
            if (args[i].StartsWith("--urls=")) url = args[i][7..];
            else if (args[i] == "--urls" && i + 1 < args.Length) url = args[++i];
        using var app = Start(url, null, args.Contains("--maintenance") ? true : null);
        Console.WriteLine($"Stand-in server listening on {string.Join(", ", app.Urls)}{(app.Services.GetRequiredService<Store>().Maintenance ? " (maintenance)" : "")}");
        app.WaitForShutdown();
    }

    /// <summary>Builds and starts the server on <paramref name="url"/> (port 0 picks a free one; see app.Urls) and returns it; the caller stops and disposes it.
    /// Maintenance defaults to the MAINTENANCE environment variable.</summary>
    public static WebApplication Start(string url = "http://127.0.0.1:5080", TimeSpan? tokenLifetime = null, bool? maintenance = null)
    {
        var b = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        b.WebHost.UseUrls(url);
        b.Logging.SetMinimumLevel(LogLevel.Warning);
        b.Services.ConfigureHttpJsonOptions(o => { o.SerializerOptions.PropertyNamingPolicy = null; o.SerializerOptions.PropertyNameCaseInsensitive = true; o.SerializerOptions.Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping; });
        var s = new Store(tokenLifetime ?? TimeSpan.FromMinutes(30),
            maintenance ?? string.Equals(Environment.GetEnvironmentVariable("MAINTENANCE"), "true", OIC));
        b.Services.AddSingleton(s);
        var app = b.Build();
        var gate = new SemaphoreSlim(1);

        // A phone's network never answers within the call that sends the request; on loopback this server could, and
        // the app's work after the answer would then run inside that call. A short wait before each answer prevents it.
        app.Use(async (c, next) => { await Task.Delay(30); await next(); });

        app.Use(async (c, next) =>
        {
            await gate.WaitAsync();
            try
            {
                var path = c.Request.Path.Value ?? "";
                if (!path.Equals("/api/AppMaintenanceInProgress", OIC))
                {
                    if (c.Request.Headers["Mcsh3ad3r"] != ApiKey) { await Err(400, T(c, "Invalid application key.", "Clave de aplicación inválida.")).ExecuteAsync(c); return; }
                    if (!Open.Contains(path))
                    {
                        var u = s.UserOf(c.Request.Headers.Authorization);
                        if (u == null) { await Err(401, T(c, "Authorization has been denied for this request.", "Se ha denegado la autorización para esta solicitud.")).ExecuteAsync(c); return; }
                        c.Items["u"] = u;
                    }
                }
                await next();
            }
            finally { gate.Release(); }
        });

        app.MapGet("/api/AppMaintenanceInProgress", () => Results.Text(s.Maintenance ? "true" : "false"));

        // --- account ---
        app.MapPost("/Token", async (HttpContext c) =>
        {
            var f = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : FormCollection.Empty;
            string grant = f["grant_type"], name = f["username"], pw = f["password"];
            if (!string.IsNullOrEmpty(grant) && grant != "password")
                return Results.Json(new { error = "unsupported_grant_type", error_description = T(c, "The grant type is not supported.", "El tipo de concesión no es compatible.") }, statusCode: 400);
            var u = s.D.Users.FirstOrDefault(x => x.Email.Equals(name?.Trim(), OIC) && x.Password == pw);
            if (u == null)
                return Results.Json(new { error = "invalid_grant", error_description = T(c, "The user name or password is incorrect.", "El usuario o la contraseña son incorrectos.") }, statusCode: 400);
            var k = s.ContractOf(u.MemberNumber);
            var now = DateTime.UtcNow;
            return Results.Json(new Dictionary<string, object>
            {
                ["access_token"] = s.NewToken(u), ["token_type"] = "bearer", ["expires_in"] = (int)s.TokenLifetime.TotalSeconds,
                ["username"] = u.Email, ["contracts"] = k.ContractNumber, ["ContractsType"] = k.ContractsType,
                [".issued"] = now.ToString("R"), [".expires"] = (now + s.TokenLifetime).ToString("R")
            });
        });

        app.MapPost("/api/Account/IsMemberAvailable", async (HttpContext c) =>
        {
            var (_, m, err) = Roster(s, c, await Body(c));
            return err ?? Ok(true, T(c, $"{m.Name} can create an account.", $"{m.Name} puede crear una cuenta."));
        });

        app.MapPost("/api/Account/Register", async (HttpContext c) =>
        {
            var b = await Body(c);
            var (k, m, err) = Roster(s, c, b);
            if (err != null) return err;
            var (email, pw) = (b.S("Email")?.Trim(), b.S("Password"));
            if (!(b.P("TermsAndConditions").ValueKind == JsonValueKind.True || b.S("TermsAndConditions") == "true"))
                return Err(400, T(c, "You must accept the terms and conditions.", "Debe aceptar los términos y condiciones."));
            if (string.IsNullOrEmpty(email) || !email.Contains('@') || !email.Equals(b.S("EmailConfirm")?.Trim(), OIC))
                return Err(400, T(c, "The e-mail addresses do not match.", "Los correos electrónicos no coinciden."));
            if (s.D.Users.Any(u => u.Email.Equals(email, OIC)))
                return Err(400, T(c, "That e-mail address is already registered.", "Ese correo electrónico ya está registrado."));
            if (PasswordError(c, pw, b.S("ConfirmPassword")) is string pe) return Err(400, pe);
            string[] ids = [b.S("QuestionSelectIndex1"), b.S("QuestionSelectIndex2"), b.S("QuestionSelectIndex3")];
            string[] answers = [b.S("QuestionOne"), b.S("QuestionTwo"), b.S("QuestionThree")];
            if ((err = AnswersError(s, c, ids, answers)) != null) return err;
            s.D.Users.Add(new User { Email = email, Password = pw, MemberNumber = m.MemberNumber, Answers = ids.Zip(answers, (i, a) => new[] { i.Trim(), a.Trim() }).ToList() });
            return Ok(true, T(c, $"Welcome, {m.FirstName}. Your account {email} was created.", $"Bienvenido(a), {m.FirstName}. Su cuenta {email} fue creada."));
        });

        app.MapPost("/api/Account/ForgotPassword", async (HttpContext c) =>
        {
            var f = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : FormCollection.Empty;
            string email = f["Email"];
            var u = s.D.Users.FirstOrDefault(x => x.Email.Equals(email?.Trim(), OIC));
            if (u == null) return Err(400, T(c, "No account uses that e-mail address.", "Ninguna cuenta usa ese correo electrónico."));
            return Ok(true, T(c, $"We sent instructions to reset your password to {u.Email}.", $"Enviamos las instrucciones para restablecer su contraseña a {u.Email}."));
        });

        app.MapGet("/api/Account/RegistrationTermsAndConditions", (HttpContext c) => Results.Json(new { Message = L(s.D.Terms, Lang(c)) }));

        app.MapPost("/api/Account/ChangePassword", async (HttpContext c) =>
        {
            var (u, b) = (U(c), await Body(c));
            if (b.S("OldPassword") != u.Password) return Ok(false, T(c, "The current password is incorrect.", "La contraseña actual es incorrecta."));
            if (PasswordError(c, b.S("NewPassword"), b.S("ConfirmPassword")) is string pe) return Ok(false, pe);
            u.Password = b.S("NewPassword");
            return Ok(true, T(c, "Your password was changed.", "Su contraseña fue cambiada."));
        });

        app.MapPost("/api/Account/redirectCareExpand", (HttpContext c) =>
        {
            var u = U(c); var k = s.ContractOf(u.MemberNumber);
            string link(string baseUrl) => string.IsNullOrEmpty(baseUrl) ? "" : $"{baseUrl}?member={u.MemberNumber}&lang={Lang(c)}";
            return Results.Json(new { MedilineaMD = link(k.MedilineaMD), TeleCare = link(k.TeleCare) });
        });

        app.MapPost("/api/Account/getDataInfoCareExpand", (HttpContext c) =>
            Results.Json($"https://care.example.org/info?member={U(c).MemberNumber}&lang={Lang(c)}"));

        // --- member data ---
        app.MapGet("/api/Card/GetMemberCardImgBase64All", (HttpContext c) =>
        {
            var u = U(c); var k = s.ContractOf(u.MemberNumber);
            var cards = k.Members.OrderBy(m => m.MemberNumber != u.MemberNumber).Select(m => Card(k, m, true)).ToList();
            cards.Add(new { MemberNumber = "back", k.ContractNumber, Base64CardImage = BackImage });
            return Results.Json(cards);
        });

        app.MapGet("/api/MedicalServicesHistory/GetMembers", (HttpContext c, string contractNumber) =>
        {
            var u = U(c); var ms = s.MembersFor(u, contractNumber);
            return ms.Count == 0 ? Err(404, T(c, "Contract not found.", "Contrato no encontrado."))
                : Results.Json(ms.Select(m => Card(s.ContractOf(u.MemberNumber), m, false)));
        });

        app.MapGet("/api/Configuration/getConfiguration", (HttpContext c) =>
        {
            var r = new Dictionary<string, object>();
            foreach (var (key, v) in s.D.Configuration[Lang(c)]) r[key] = v;
            r["English"] = Lang(c) == "en";
            return Results.Json(r);
        });

        app.MapGet("/api/CoverCertification/GetCertificateOfCoveragePdf", (HttpContext c) =>
        {
            var u = U(c); var k = s.ContractOf(u.MemberNumber);
            var lines = new List<string>
            {
                T(c, "CERTIFICATE OF COVERAGE", "CERTIFICACIÓN DE COBERTURA"),
                T(c, "Issued: ", "Emitido: ") + s.Today.ToString("MM/dd/yyyy"), "",
                T(c, "This certifies that the members listed below are covered by this plan.", "Se certifica que los socios indicados abajo tienen cobertura bajo este plan."), "",
                $"{T(c, "Contract", "Contrato")}: {k.ContractNumber}    {T(c, "Group", "Grupo")}: {k.GroupNumber} - {k.GroupDescription}",
                $"Plan: {k.PlanName} ({k.ContractsType})    {T(c, "Coverage", "Cubierta")}: {k.Coverage}",
                $"{T(c, "Effective date", "Fecha de efectividad")}: {Date(k.EffectiveDate):MM/dd/yyyy}",
                $"{T(c, "Deductible", "Deducible")}: {Money(k.Deductible)}    {T(c, "Out-of-pocket maximum", "Máximo de gastos de bolsillo")}: {Money(k.OutOfPocket)}", "",
                T(c, "Members:", "Socios:")
            };
            lines.AddRange(k.Members.Select(m => $"  {m.MemberNumber}   {m.Name}   {m.Relation}   {T(c, "Born", "Nacimiento")} {Date(m.BirthDate):MM/dd/yyyy}   {m.Status}"));
            lines.AddRange(["", T(c, $"Requested by {u.Email}.", $"Solicitado por {u.Email}.")]);
            return Results.Json(new { CoverageCertificationBase64Pdf = Convert.ToBase64String(Pdf(lines)) });
        });

        app.MapGet("/api/Hospitals/GetAll", () => Results.Json(s.D.Hospitals));

        app.MapGet("/api/MedicalServicesHistory/Moop", (HttpContext c, string contractNumber) =>
        {
            var m = s.MembersFor(U(c), contractNumber).FirstOrDefault();
            if (m == null) return Err(404, T(c, "Member not found.", "Socio no encontrado."));
            var k = s.ContractOf(m.MemberNumber); var from = s.PlanYearStart(k);
            var cl = s.D.Claims.Where(x => x.Member == m.MemberNumber && s.ClaimDate(x) >= from).ToList();
            double Sum(bool o, Func<Claim, double> f) => cl.Where(x => x.Out == o).Sum(f);
            string Of(double used, double max) => $"{Money(Math.Min(used, max))} / {Money(max)}";
            return Results.Json(new[] { new
            {
                MemberNumber = m.MemberNumber,
                UpFrontDeductibleIndividual = Of(Sum(false, x => x.Deductible), k.Deductible),
                UpFrontDeductibleIndividualOutSide = Of(Sum(true, x => x.Deductible), k.DeductibleOut),
                OutOfPocketIndividual = Of(Sum(false, x => x.Deductible + x.Coinsurance + x.Copayment), k.OutOfPocket),
                OutOfPocketMaxIndividualOutSide = Of(Sum(true, x => x.Deductible + x.Coinsurance + x.Copayment), k.OutOfPocketOut)
            } });
        });

        app.MapPost("/api/MedicalServicesHistory/List", async (HttpContext c) =>
        {
            var (cl, _, _, err) = Claims(s, c, await Body(c));
            if (err != null) return err;
            return Results.Json(new
            {
                Claims = cl.Select(x => new
                {
                    Description = L(s.D.Services.FirstOrDefault(v => v["Code"] == x.Service), Lang(c)), Provider = s.ProviderName(x),
                    TypeService = s.TypeName(x.Type, Lang(c)), ClaimType = x.Type, Date = s.ClaimDate(x), MemberNumber = x.Member,
                    x.Invoices, x.Rate, x.Deductible, x.Coinsurance, x.Copayment, Paidout = s.Paid(x)
                }),
                TotalInvoices = Math.Round(cl.Sum(x => x.Invoices), 2), TotalRate = Math.Round(cl.Sum(x => x.Rate), 2),
                TotalDeductible = Math.Round(cl.Sum(x => x.Deductible), 2), TotalCoinsurance = Math.Round(cl.Sum(x => x.Coinsurance), 2),
                TotalCopayment = Math.Round(cl.Sum(x => x.Copayment), 2), TotalPaidout = Math.Round(cl.Sum(s.Paid), 2)
            });
        });

        app.MapPost("/api/MedicalServicesHistory/Report", async (HttpContext c) =>
        {
            var (cl, ms, (from, to), err) = Claims(s, c, await Body(c));
            if (err != null) return err;
            var k = s.ContractOf(ms[0].MemberNumber);
            var lines = new List<string>
            {
                T(c, "CLAIMS REPORT", "INFORME DE RECLAMACIONES"),
                $"{T(c, "Contract", "Contrato")}: {k.ContractNumber}    Plan: {k.PlanName}",
                $"{T(c, "Members", "Socios")}: {string.Join(", ", ms.Select(m => $"{m.Name} ({m.MemberNumber})"))}",
                $"{T(c, "Period", "Periodo")}: {from:MM/dd/yyyy} - {to:MM/dd/yyyy}", "",
                T(c, "Date        Type       Member          Service / Provider", "Fecha       Tipo       Socio           Servicio / Proveedor")
            };
            foreach (var x in cl)
            {
                lines.Add($"{s.ClaimDate(x):MM/dd/yyyy}  {s.TypeName(x.Type, Lang(c)),-10} {x.Member}  {L(s.D.Services.FirstOrDefault(v => v["Code"] == x.Service), Lang(c))} - {s.ProviderName(x)}");
                lines.Add($"      {T(c, "Billed", "Facturado")} {Money(x.Invoices)}  {T(c, "Rate", "Tarifa")} {Money(x.Rate)}  {T(c, "Deductible", "Deducible")} {Money(x.Deductible)}  {T(c, "Coinsurance", "Coaseguro")} {Money(x.Coinsurance)}  {T(c, "Copayment", "Copago")} {Money(x.Copayment)}  {T(c, "Paid", "Pagado")} {Money(s.Paid(x))}");
            }
            if (cl.Count == 0) lines.Add(T(c, "No claims found for this period.", "No se encontraron reclamaciones en este periodo."));
            lines.AddRange(["", $"{T(c, "Totals", "Totales")} ({cl.Count}): {T(c, "Billed", "Facturado")} {Money(cl.Sum(x => x.Invoices))}  {T(c, "Rate", "Tarifa")} {Money(cl.Sum(x => x.Rate))}  {T(c, "Paid", "Pagado")} {Money(cl.Sum(s.Paid))}"]);
            return Results.Json(new { ReportPDFBase64 = Convert.ToBase64String(Pdf(lines)) });
        });

        // --- favourites, kept per contract while the server runs ---
        app.MapPut("/api/Favorites/Add", (HttpContext c, string providerAddressId) =>
        {
            var (k, p) = (ContractOf(s, c), s.Provider(providerAddressId));
            if (p == null) return Ok(false, T(c, "Provider not found.", "Proveedor no encontrado."));
            if (k.Favorites.Contains(p.Id)) return Ok(false, T(c, "This provider is already a favourite.", "Este proveedor ya es un favorito."));
            k.Favorites.Add(p.Id);
            return Ok(true, T(c, $"{p.FullName} was added to your favourites.", $"{p.FullName} fue añadido a sus favoritos."));
        });

        app.MapDelete("/api/Favorites/Remove", (HttpContext c, string providerAddressId) =>
        {
            var k = ContractOf(s, c);
            if (!k.Favorites.Remove(providerAddressId?.Trim() ?? "")) return Ok(false, T(c, "This provider is not among your favourites.", "Este proveedor no está entre sus favoritos."));
            return Ok(true, T(c, "The provider was removed from your favourites.", "El proveedor fue eliminado de sus favoritos."));
        });

        app.MapGet("/api/Favorites/GetAll", (HttpContext c) =>
        {
            var items = ContractOf(s, c).Favorites.Select(s.Provider).Where(p => p != null).Select(p => new
            {
                MensajeESP = (string)null, MensajeENG = (string)null, ProviderName = p.FullName, ProviderNumber = p.ProviderID, Id = int.Parse(p.Id),
                Language = Langs(p.Lang, Lang(c)), ProviderPueblo = Town(s, p.Town), ProviderSpecialty = L(Spec(s, p.Specialty), Lang(c)),
                Category = L(Cat(s, p.Category), Lang(c)), p.Phone, AcepPacientes = p.Accepting ? "Y" : "N", OfficeHours = Hours(p, Lang(c)),
                ProviderAddressId = p.Id, PhysicalAddressLine1 = p.Line1, PhysicalAddressLine2 = p.Line2, PhysicalAddress = Address(s, p), NPI = Npi(p)
            }).ToList();
            return Results.Json(new { Items = items, Total = items.Count });
        });

        // --- provider directory ---
        app.MapGet("/api/ProviderDirectory/GetGeneralInfo", (HttpContext c, string provider, string categoryGroupCode, string specialtyCode, string municipality, string fullName, string page, string pageSize, string language) =>
        {
            var lang = string.IsNullOrWhiteSpace(language) ? Lang(c) : Lang(language);
            var all = Find(s, provider, categoryGroupCode, specialtyCode, municipality)
                .Where(p => string.IsNullOrWhiteSpace(fullName) || Has(p.FullName, fullName) || Has(p.FirstName, fullName) || Has(p.LastName, fullName))
                .OrderBy(p => p.FullName, StringComparer.InvariantCultureIgnoreCase).ThenBy(p => p.Id).ToList();
            int pg = int.TryParse(page, out var a) && a > 0 ? a : 1, size = int.TryParse(pageSize, out var z) && z > 0 ? z : 20;
            var k = ContractOf(s, c);
            return Results.Json(new
            {
                ListProviders = all.Skip((pg - 1) * size).Take(size).Select(p => ProviderJson(s, p, lang, k)), SearchModel = (object)null,
                Count = all.Count, Update = s.Today.AddDays(-s.D.DirectoryUpdatedDaysAgo).ToString("MM/dd/yyyy"), TotalPages = (all.Count + size - 1) / size
            });
        });

        app.MapGet("/api/ProviderDirectory/GetGeneralInfoExtended/{id}", (HttpContext c, string id) =>
        {
            var p = s.Provider(id);
            return p == null ? Err(404, T(c, "Provider not found.", "Proveedor no encontrado.")) : Results.Json(ProviderJson(s, p, Lang(c), ContractOf(s, c)));
        });

        app.MapGet("/api/ProviderDirectory/GetCategoryGroups", (HttpContext c, string providers) =>
        {
            var used = Find(s, providers, null, null, null).Select(p => p.Category).ToHashSet();
            return Results.Json(s.D.Categories.Where(r => used.Contains(r["Code"])).Select(r => new { Category = L(r, Lang(c)), CategoryGroupCode = r["Code"] }));
        });

        app.MapGet("/api/ProviderDirectory/GetAllPueblos", (string provider, string categoryGroupCode, string specialtyCode) =>
        {
            var used = Find(s, provider, categoryGroupCode, specialtyCode, null).Select(p => p.Town).ToHashSet();
            return Results.Json(s.D.Towns.Where(t => used.Contains(t["Id"])).OrderBy(t => t["Name"]).Select(t => new { Name = t["Name"], Id = t["Id"] }));
        });

        app.MapGet("/api/ProviderDirectory/GetAllSpecialty", (HttpContext c, string categoryGroupCode) =>
            Results.Json(s.D.Specialties.Where(r => string.IsNullOrWhiteSpace(categoryGroupCode) || r["Category"].Equals(categoryGroupCode.Trim(), OIC))
                .Select(r => new { Speciality = L(r, Lang(c)), SpecialityCode = r["Code"] }).OrderBy(r => r.Speciality, StringComparer.InvariantCultureIgnoreCase)));

        // --- security questions ---
        app.MapGet("/api/question/GetQuestions", (HttpContext c) =>
            Results.Json(s.D.Questions.Select(q => new { Id = q["Id"], QuestionText = L(q, Lang(c)) })));

        app.MapGet("/api/question/GetUserSecurityAnswers", (HttpContext c) =>
            Results.Json(U(c).Answers.Select(a => new { Id = a[0], QuestionText = L(s.D.Questions.FirstOrDefault(q => q["Id"] == a[0]), Lang(c)) })));

        app.MapPost("/api/question/UpdateUserSecurityAnswers", async (HttpContext c) =>
        {
            var b = await Body(c);
            string[] ids = [b.S("SecurityQuestion1_QuestionId"), b.S("SecurityQuestion2_QuestionId"), b.S("SecurityQuestion3_QuestionId")];
            string[] answers = [b.S("Answer1"), b.S("Answer2"), b.S("Answer3")];
            var err = AnswersError(s, c, ids, answers);
            if (err != null) return err;
            U(c).Answers = ids.Zip(answers, (i, a) => new[] { i.Trim(), a.Trim() }).ToList();
            return Ok(true, T(c, "Your security questions were updated.", "Sus preguntas de seguridad fueron actualizadas."));
        });

        // --- TePaga wallet: always HTTP 200, the state is in CustomerHttpStatusCode ---
        app.MapGet("/api/TePaga/getBalance", (HttpContext c) =>
        {
            var (w, code, msg) = Wallet(c);
            var ok = code == 200;
            return Results.Json(new
            {
                Data = new
                {
                    Optype = "BALANCE", Intrefnum = ++s.Counter, Rcode = ok ? "00" : code.ToString(), Rmsg = msg, Memberid = ok ? w.Memberid : null, Accnum = ok ? w.Accnum : null,
                    LogoPic = ok ? w.LogoPic : null, AvailableBalance = ok ? Math.Round(w.Transactions.Sum(t => t.Type == "CREDIT" ? t.Amount : -t.Amount), 2) : 0
                },
                CustomerHttpStatusCode = code, CustomerHttpErrors = ok ? [] : new[] { msg }, StatusCode = 200, ErrorMessages = Array.Empty<string>()
            });
        });

        app.MapGet("/api/TePaga/getTransactions", (HttpContext c) =>
        {
            var (w, code, msg) = Wallet(c);
            var ok = code == 200;
            return Results.Json(new
            {
                Data = new
                {
                    Optype = "TRANSACTIONS", Intrefnum = ++s.Counter, Rcode = ok ? "00" : code.ToString(), Rmsg = msg, Memberid = ok ? w.Memberid : null, Accnum = ok ? w.Accnum : null,
                    Transactions = ok ? w.Transactions.Select(t => new
                    {
                        Trxid = t.Id, Trxtype = t.Type, TrxDate = s.Today.AddDays(-t.DaysAgo) + TimeSpan.Parse(t.Time), TrxAmount = t.Amount,
                        t.Description, Authcode = t.Auth, w.LogoPic
                    }).OrderByDescending(t => t.TrxDate).ToList() : null
                },
                CustomerHttpStatusCode = code, CustomerHttpErrors = ok ? [] : new[] { msg }, StatusCode = 200, ErrorMessages = Array.Empty<string>()
            });
        });

        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    // --- helpers ---

    static User U(HttpContext c) => (User)c.Items["u"];
    static string Lang(string l) => l != null && l.TrimStart().StartsWith("es", OIC) ? "es" : "en";
    static string Lang(HttpContext c) => Lang(c.Request.Headers.AcceptLanguage.ToString());
    static string T(HttpContext c, string en, string es) => Lang(c) == "es" ? es : en;
    static IResult Err(int status, string message) => Results.Json(new { Message = message }, statusCode: status);
    static IResult Ok(bool success, string message) => Results.Json(new { Success = success, Message = message });

    static async Task<JsonElement> Body(HttpContext c)
    {
        try { return await JsonSerializer.DeserializeAsync<JsonElement>(c.Request.Body); }
        catch (JsonException) { return default; }
    }
    static JsonElement P(this JsonElement e, string key)
    {
        if (e.ValueKind == JsonValueKind.Object)
            foreach (var p in e.EnumerateObject()) if (p.Name.Equals(key, OIC)) return p.Value;
        return default;
    }
    static string S(this JsonElement e, string key)
    {
        var v = e.P(key);
        return v.ValueKind switch { JsonValueKind.String => v.GetString(), JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => v.GetRawText(), _ => null };
    }

    // The BRANELOR-ContractNumber header counts only when it is the token's user's own contract; otherwise that contract is used.
    static Contract ContractOf(Store s, HttpContext c) => s.ContractOf(U(c).MemberNumber);

    static (Contract, Member, IResult) Roster(Store s, HttpContext c, JsonElement b)
    {
        var bd = Date(b.S("BirthDate")); var g = b.S("UserGender")?.Trim();
        var k = s.D.Contracts.FirstOrDefault(k => k.ContractNumber == b.S("ContractNumber")?.Trim() && Eq(k.GroupNumber, b.S("GroupNumber")));
        var m = k?.Members.FirstOrDefault(m => Eq(m.FirstName, b.S("Name")) && Eq(m.LastName, b.S("LastName")) && bd != null
            && Date(m.BirthDate) == bd && (string.IsNullOrEmpty(g) || Eq(m.Gender, g[..1])));
        if (m == null) return (k, m, Err(400, T(c, "We could not find a member with those details.", "No encontramos un socio con esos datos.")));
        if (s.UserOfMember(m.MemberNumber) != null) return (k, m, Err(400, T(c, "This member already has an account.", "Este socio ya tiene una cuenta.")));
        return (k, m, null);
    }

    static string PasswordError(HttpContext c, string pw, string confirm)
    {
        if (pw == null || pw.Length < 8 || !pw.Any(char.IsLetter) || !pw.Any(char.IsDigit))
            return T(c, "The password needs at least 8 characters with letters and digits.", "La contraseña necesita al menos 8 caracteres con letras y números.");
        return pw == confirm ? null : T(c, "The passwords do not match.", "Las contraseñas no coinciden.");
    }

    static IResult AnswersError(Store s, HttpContext c, string[] ids, string[] answers)
    {
        if (ids.Any(i => !s.D.Questions.Any(q => q["Id"] == i?.Trim())) || ids.Select(i => i.Trim()).Distinct().Count() != 3)
            return Err(400, T(c, "Choose three different security questions.", "Escoja tres preguntas de seguridad distintas."));
        if (answers.Any(a => a == null || a.Trim().Length < 3 || a.Trim().Length > 100))
            return Err(400, T(c, "Each answer needs 3 to 100 characters.", "Cada respuesta necesita de 3 a 100 caracteres."));
        return null;
    }

    // Claims of the members named by contractNumber (a member number or the contract), in [from, to], of the body's ClaimTypes.
    static (List<Claim>, List<Member>, (DateTime, DateTime), IResult) Claims(Store s, HttpContext c, JsonElement b)
    {
        var q = c.Request.Query;
        DateTime? from = Date(q["from"]), to = Date(q["to"]);
        if (from == null || to == null || from > to) return (null, null, default, Err(400, T(c, "The date range is not valid.", "El rango de fechas no es válido.")));
        var ms = s.MembersFor(U(c), q["contractNumber"]);
        if (ms.Count == 0) return (null, null, default, Err(404, T(c, "Member not found.", "Socio no encontrado.")));
        var arr = b.ValueKind == JsonValueKind.Array ? b : b.P("ClaimTypes");
        var types = arr.ValueKind == JsonValueKind.Array ? arr.EnumerateArray().Select(e => e.ToString().Trim()).ToList() : [];
        if (types.Count == 0) types = ["1", "2", "3"];
        var cl = s.D.Claims.Where(x => ms.Any(m => m.MemberNumber == x.Member) && types.Contains(x.Type) && s.ClaimDate(x) >= from && s.ClaimDate(x) <= to)
            .OrderByDescending(s.ClaimDate).ToList();
        return (cl, ms, (from.Value, to.Value), null);
    }

    static object Card(Contract k, Member m, bool image) => new
    {
        m.MemberNumber, m.FirstName, m.LastName, k.ContractNumber, k.GroupNumber, EffectiveDate = Date(k.EffectiveDate)?.ToString("MM/dd/yyyy"),
        k.PlanName, k.Coverage, m.Status, m.Gender, k.GroupDescription, m.Name, Base64CardImage = image ? CardImage : null
    };

    static IEnumerable<Prov> Find(Store s, string network, string category, string specialty, string town)
    {
        static bool Is(string v, string filter) => string.IsNullOrWhiteSpace(filter) || v.Equals(filter.Trim(), OIC);
        return s.D.Providers.Where(p => Is(p.Network, network) && Is(p.Category, category) && Is(p.Specialty, specialty)
            && (Is(p.Town, town) || Eq(Town(s, p.Town), town)));
    }

    static string Town(Store s, string id) => s.D.Towns.FirstOrDefault(t => t["Id"] == id)?["Name"];
    static Dictionary<string, string> Spec(Store s, string code) => s.D.Specialties.FirstOrDefault(r => r["Code"] == code);
    static Dictionary<string, string> Cat(Store s, string code) => s.D.Categories.FirstOrDefault(r => r["Code"] == code);
    static string Npi(Prov p) => $"14{p.ProviderID:D8}";
    static string Address(Store s, Prov p) => string.Join(", ", new[] { p.Line1, p.Line2, $"{Town(s, p.Town)}, PR {p.Zip}" }.Where(x => !string.IsNullOrEmpty(x)));

    static readonly Dictionary<string, string[]> LangNames = new() { ["en"] = ["English", "Inglés"], ["es"] = ["Spanish", "Español"], ["fr"] = ["French", "Francés"] };
    static string Langs(string codes, string lang) => string.Join(", ", codes.Split(',').Select(x => LangNames.TryGetValue(x.Trim(), out var n) ? n[lang == "es" ? 1 : 0] : x));

    static readonly Dictionary<string, string[]> FlagNames = new()
    {
        ["BoardCert"] = ["Board certified", "Certificado por la junta"], ["HomeVisit"] = ["Home visits", "Visitas al hogar"],
        ["Handicap"] = ["Accessible facilities", "Facilidades accesibles"], ["CulCom"] = ["Cultural competency training", "Adiestramiento en competencia cultural"],
        ["NonPhysician"] = ["Non-physician practitioner", "Profesional no médico"]
    };

    static readonly string[][] Days =
    [
        ["Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday"],
        ["Domingo", "Lunes", "Martes", "Miércoles", "Jueves", "Viernes", "Sábado"]
    ];

    // Hours are stored as "D1-D2 HH:mm-HH:mm" (0 = Sunday); listed Monday first.
    static List<object> Hours(Prov p, string lang) => p.Hours.SelectMany(h =>
    {
        var (days, time) = (h.Split(' ')[0].Split('-').Select(int.Parse).ToArray(), h.Split(' ')[1].Split('-'));
        return Enumerable.Range(days[0], days[^1] - days[0] + 1).Select(d => (d, time));
    }).OrderBy(x => (x.d + 6) % 7).Select(x => (object)new { DOWDescription = Days[lang == "es" ? 1 : 0][x.d], OfficeHourBegin = x.time[0], OfficeHourEnd = x.time[1] }).ToList();

    static object ProviderJson(Store s, Prov p, string lang, Contract k)
    {
        var town = Town(s, p.Town);
        return new
        {
            PPOorEPO = "PPO", Language = Langs(p.Lang, lang), p.FirstName, p.LastName, p.FullName, SpecialtyCode = p.Specialty, Specialty = L(Spec(s, p.Specialty), lang),
            SpecialNetworkGroupType = p.Network, City = town, CompanyNumber = (string)null, p.ProviderID, NPI = Npi(p), PhysicalAddressState = "PR",
            PhysicalAddress = Address(s, p), AcepPacientes = p.Accepting ? "Y" : "N", p.Phone, Municipality = town,
            AcceptingPatients = p.Accepting ? (lang == "es" ? "Sí" : "Yes") : "No", ProviderAddressID = p.Id, OfficeHours = Hours(p, lang),
            Sequence = s.D.Providers.Where(x => x.ProviderID == p.ProviderID).ToList().IndexOf(p) + 1,
            PhysicalAddressLine1 = p.Line1, PhysicalAddressLine2 = p.Line2, PhysicalAddressCity = town, PhysicalAddressZipCode = p.Zip,
            IsFavorite = k.Favorites.Contains(p.Id), ActiveContractEffectiveDate = k.EffectiveDate, PSA_ExpirationDate = (string)null,
            IPA = (string)null, IPAName = (string)null, SLanguage = Langs(p.Lang, "es"),
            HomeVisitFlag = p.Flags.Contains("HomeVisit"), BoardCertFlag = p.Flags.Contains("BoardCert"), NonPhysicianFlag = p.Flags.Contains("NonPhysician"),
            HandicapFlag = p.Flags.Contains("Handicap"), CulComTrFlag = p.Flags.Contains("CulCom"),
            Flags = p.Flags.Select(f => FlagNames[f][lang == "es" ? 1 : 0]).ToList(),
            Category = L(Cat(s, p.Category), lang), CategoryGroupCode = p.Category, Hospitals = p.Hospitals ?? "", IsAcceptingPatient = p.Accepting
        };
    }

    // TePaga state of the user's wallet: 200 active, 500 suspended, 503 maintenance, 400 none.
    static (Wallet, int, string) Wallet(HttpContext c)
    {
        var w = U(c).Wallet;
        return w?.State switch
        {
            "active" => (w, 200, T(c, "Approved", "Aprobado")),
            "suspended" => (w, 500, T(c, "The card is not available right now.", "La tarjeta no está disponible en este momento.")),
            "maintenance" => (w, 503, T(c, "The card service is under maintenance.", "El servicio de la tarjeta está en mantenimiento.")),
            _ => (w, 400, T(c, "The member has no card.", "El socio no tiene tarjeta."))
        };
    }
}
