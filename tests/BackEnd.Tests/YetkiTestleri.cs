/*
 * Integration tests for the permission endpoints, run against the application instance shared by
 * the "Uygulama" collection. Each test inserts its own uniquely coded permissions straight into
 * the database, then checks the HTTP results. Listing needs no login, while granting, reading and
 * removing user permissions go through a logged-in client.
 */
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using SoldeLia.Entities;
using Xunit;

namespace BackEnd.Tests
{
    [Collection("Uygulama")]
    public class YetkiTestleri
    {
        private readonly Uygulama _uygulama;

        public YetkiTestleri(Uygulama uygulama)
        {
            _uygulama = uygulama;
        }

        /// <summary>
        /// Two new permissions, with ids past those already there; their ids.
        /// </summary>
        private int[] YetkiEkle(string kod)
        {
            // New ids are max(ID), or 1000 on an empty table, plus 1 and 2; codes get the same
            // suffix, so code "X" gives X1 and X2. Sorting ascending makes idler[0] the X1 row.
            return _uygulama.Sql<int>(@"INSERT INTO YETKI (ID, YETKIKODU, YETKIADI)
                SELECT (SELECT coalesce(max(ID), 1000) FROM YETKI) + n, @kod || n, 'Deneme' FROM generate_series(1, 2) n
                RETURNING ID", new { kod }).OrderBy(id => id).ToArray();
        }

        [Fact]
        public async Task GetYetkiList_id_ve_kodla_suzer_bos_birakilani_suzmez()
        {
            string kod = Uygulama.Benzersiz("YETKI");
            int[] idler = YetkiEkle(kod);
            HttpClient istemci = _uygulama.CreateClient();

            var hepsi = await istemci.GetFromJsonAsync<Yanit<YetkiList>>("api/Yetki/GetYetkiList");
            var idIle = await istemci.GetFromJsonAsync<Yanit<YetkiList>>($"api/Yetki/GetYetkiList?yetkiId={idler[0]}");
            // The code is unique per test, so "2" should match only the second inserted
            // permission.
            var kodIle = await istemci.GetFromJsonAsync<Yanit<YetkiList>>($"api/Yetki/GetYetkiList?yetkiKodu={kod}2");
            // The first id with the second code is expected to give nothing, so both filters must
            // hold together.
            var ikisi = await istemci.GetFromJsonAsync<Yanit<YetkiList>>($"api/Yetki/GetYetkiList?yetkiId={idler[0]}&yetkiKodu={kod}2");

            // Subset, not equality, because permissions from other tests share the table.
            Assert.Subset(hepsi.Sonuc.yetkiler.Select(y => y.ID).ToHashSet(), idler.ToHashSet());
            Assert.Equal(kod + "1", Assert.Single(idIle.Sonuc.yetkiler).YETKIKODU);
            Assert.Equal(idler[1], Assert.Single(kodIle.Sonuc.yetkiler).ID);
            Assert.Empty(ikisi.Sonuc.yetkiler);
        }

        [Fact]
        public async Task InsertKullaniciYetki_verir_GetKullaniciYetkiList_okur_KullaniciYetkiSil_hepsini_kaldirir()
        {
            int[] idler = YetkiEkle(Uygulama.Benzersiz("YETKI"));
            int kullaniciId = _uygulama.KullaniciEkle(Uygulama.Benzersiz("yetkili"));
            // The logged-in user is a separate user, not the one receiving permissions.
            HttpClient istemci = await _uygulama.GirisliIstemci();

            foreach (int yetkiId in idler)
            {
                await istemci.PostAsync($"api/Yetki/InsertKullaniciYetki?kullaniciId={kullaniciId}&yetkiId={yetkiId}", null);
            }
            var verilen = await istemci.GetFromJsonAsync<Yanit<UserYetkiList>>($"api/Yetki/GetKullaniciYetkiList?kullaniciId={kullaniciId}");
            await istemci.DeleteAsync($"api/Yetki/KullaniciYetkiSil?kullaniciId={kullaniciId}");
            var kalan = await istemci.GetFromJsonAsync<Yanit<UserYetkiList>>($"api/Yetki/GetKullaniciYetkiList?kullaniciId={kullaniciId}");

            // Assert.Equal compares order too, so rows are expected in ascending id order.
            Assert.Equal(idler, verilen.Sonuc.yetkiler.Select(y => y.ID));
            Assert.Empty(kalan.Sonuc.yetkiler);
        }
    }
}
