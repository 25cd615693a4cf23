using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Dapper;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The real Program on the database and stand-ins that run.sh prepares.
    /// </summary>
    public class Uygulama : WebApplicationFactory<Program>
    {
        /// <summary>
        /// Runs SQL, with its values as parameters, on the program's own database; the rows it returns.
        /// </summary>
        public List<T> Sql<T>(string sql, object parametreler = null)
        {
            string baglanti = Services.GetRequiredService<IConfiguration>().GetConnectionString("Veritabani");
            using NpgsqlConnection conn = new NpgsqlConnection(baglanti);
            return conn.Query<T>(sql, parametreler).ToList();
        }

        public static string Benzersiz(string on) => on + Guid.NewGuid().ToString("N")[..10];

        /// <summary>
        /// A new user of the branch, with that device id (none where null); its ID.
        /// </summary>
        public int KullaniciEkle(string kod, string sifre = "1234", int subeId = 0, string cihaz = null)
        {
            return Sql<int>("INSERT INTO KULLANICI (KULLANICIKODU, KULLANICIADI, SIFRE, SUBEID, DEVICEID) VALUES (@kod, @kod, @sifre, @subeId, @cihaz) RETURNING ID",
                new { kod, sifre, subeId, cihaz })[0];
        }

        /// <summary>
        /// A client that carries the bearer token of a new user, taken from the login job.
        /// </summary>
        public async Task<HttpClient> GirisliIstemci()
        {
            string kod = Benzersiz("giris");
            KullaniciEkle(kod);
            HttpClient istemci = CreateClient();
            HttpResponseMessage cevap = await istemci.PostAsJsonAsync("api/kullanici/Giris", new { kullaniciKodu = kod, sifre = "1234" });
            cevap.EnsureSuccessStatusCode();
            string token = (await cevap.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("sonuc").GetString();
            istemci.DefaultRequestHeaders.Add("Authorization", "bearer " + token);
            return istemci;
        }

        /// <summary>
        /// The messages that FCM's stand-in received for that device token.
        /// </summary>
        public static List<JsonElement> Pushlar(string token)
        {
            string dosya = Environment.GetEnvironmentVariable("FCM_MESAJLARI");
            if (!File.Exists(dosya))
            {
                return new List<JsonElement>();
            }
            return File.ReadAllLines(dosya)
                .Select(satir => JsonDocument.Parse(satir).RootElement.GetProperty("message"))
                .Where(mesaj => mesaj.GetProperty("token").GetString() == token)
                .ToList();
        }
    }

    /// <summary>
    /// An IslemSonucu as the client reads it.
    /// </summary>
    public record Yanit<T>(List<Bildirim> Bildirimler, bool Basarili, T Sonuc)
    {
        public List<string> Mesajlar => Bildirimler.Select(b => b.Mesaj).ToList();
    }

    public record Bildirim(int Tip, string Mesaj);

    [CollectionDefinition("Uygulama")]
    public class UygulamaKoleksiyonu : ICollectionFixture<Uygulama>
    {
    }
}
