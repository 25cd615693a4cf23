using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using SellaZo.Entities;
using Xunit;

namespace BackEnd.Tests
{
    [Collection("Uygulama")]
    public class KullaniciTestleri
    {
        private readonly Uygulama _uygulama;

        public KullaniciTestleri(Uygulama uygulama)
        {
            _uygulama = uygulama;
        }

        [Fact]
        public async Task Login_sube_eslesen_kullaniciyi_sube_adiyla_verir_yanlis_sifreye_bos_liste()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            string subeAdi = Uygulama.Benzersiz("sube");
            int subeId = _uygulama.Sql<int>("INSERT INTO SUBE (SUBEADI) VALUES (@subeAdi) RETURNING ID", new { subeAdi })[0];
            string kod = Uygulama.Benzersiz("mobil");
            int id = _uygulama.KullaniciEkle(kod, "gizli", subeId);

            async Task<Yanit<List<LoginExtend>>> Login(string sifre, int subeid) => await (await istemci.PostAsync("api/Kullanici/Login", new FormUrlEncodedContent(new Dictionary<string, string>
                { { "kullaniciKodu", kod }, { "sifre", sifre }, { "subeid", subeid.ToString() } }))).Content.ReadFromJsonAsync<Yanit<List<LoginExtend>>>();
            var bulunan = await Login("gizli", subeId);
            var yanlisSifre = await Login("yanlis", subeId);
            var baskaSube = await Login("gizli", subeId + 1);

            LoginExtend satir = Assert.Single(bulunan.Sonuc);
            Assert.Equal(id, satir.ID);
            Assert.Equal(subeAdi, satir.SUBEADI);
            Assert.Empty(yanlisSifre.Sonuc);
            Assert.Empty(baskaSube.Sonuc);
        }

        [Fact]
        public async Task UpdateUser_ID_0_ekler_baska_ID_gunceller()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            string kod = Uygulama.Benzersiz("yeni");

            var eklendi = await (await istemci.PostAsJsonAsync("api/Kullanici/UpdateUser", new LoginResult { ID = 0, KULLANICIKODU = kod, KULLANICIADI = "Ali", SIFRE = "1", AKTIF = 1 })).Content.ReadFromJsonAsync<Yanit<object>>();
            LoginResult kayit = _uygulama.Sql<LoginResult>("SELECT * FROM KULLANICI WHERE KULLANICIKODU = @kod", new { kod }).Single();
            kayit.KULLANICIADI = "Ali Veli";
            kayit.TELEFON = "5550000000";
            await istemci.PostAsJsonAsync("api/Kullanici/UpdateUser", kayit);

            Assert.Equal(new[] { "OK" }, eklendi.Mesajlar);
            LoginResult guncel = _uygulama.Sql<LoginResult>("SELECT * FROM KULLANICI WHERE KULLANICIKODU = @kod", new { kod }).Single();
            Assert.Equal((kayit.ID, "Ali Veli", "5550000000"), (guncel.ID, guncel.KULLANICIADI, guncel.TELEFON));
        }

        [Fact]
        public async Task UpdateDevice_kullanicinin_cihazini_yazar()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            int id = _uygulama.KullaniciEkle(Uygulama.Benzersiz("cihaz"));

            await istemci.PostAsync($"api/Kullanici/UpdateDevice?kullaniciId={id}&deviceId=fcm-token-1&isAndroid=1&deviceSdk=34", null);

            LoginResult kayit = _uygulama.Sql<LoginResult>("SELECT * FROM KULLANICI WHERE ID = @id", new { id }).Single();
            Assert.Equal(("fcm-token-1", 1, "34"), (kayit.DEVICEID, kayit.ISANDROID, kayit.DEVICESDK));
        }

        [Fact]
        public async Task UpdateData_merkezin_kullanicilarini_ekler_ve_gunceller()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            string mevcutKod = Uygulama.Benzersiz("mevcut");
            int mevcutId = _uygulama.KullaniciEkle(mevcutKod);
            int merkezId = _uygulama.Sql<int>("SELECT max(ID) + 1000 FROM KULLANICI")[0];
            string yeniKod = Uygulama.Benzersiz("merkez");
            File.WriteAllText(Environment.GetEnvironmentVariable("MERKEZ_KULLANICILARI"), System.Text.Json.JsonSerializer.Serialize(new[]
            {
                new LoginResult { ID = mevcutId, KULLANICIKODU = mevcutKod, KULLANICIADI = "Merkezden", SIFRE = "1234", AKTIF = 1 },
                new LoginResult { ID = merkezId, KULLANICIKODU = yeniKod, KULLANICIADI = "Yeni", SIFRE = "1", AKTIF = 1 }
            }));

            var sonuc = await istemci.GetFromJsonAsync<Yanit<object>>("api/Kullanici/UpdateData");
            int sonraki = _uygulama.KullaniciEkle(Uygulama.Benzersiz("sonraki"));

            Assert.True(sonuc.Basarili);
            Assert.Equal("Merkezden", _uygulama.Sql<string>("SELECT KULLANICIADI FROM KULLANICI WHERE ID = @mevcutId", new { mevcutId }).Single());
            Assert.Equal(yeniKod, _uygulama.Sql<string>("SELECT KULLANICIKODU FROM KULLANICI WHERE ID = @merkezId", new { merkezId }).Single());
            Assert.True(sonraki > merkezId);
        }

        [Fact]
        public async Task KullaniciSil_kullaniciyi_siler()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            int id = _uygulama.KullaniciEkle(Uygulama.Benzersiz("silinen"));

            await istemci.DeleteAsync($"api/Kullanici/KullaniciSil?Id={id}");

            Assert.Empty(_uygulama.Sql<int>("SELECT ID FROM KULLANICI WHERE ID = @id", new { id }));
        }
    }
}
