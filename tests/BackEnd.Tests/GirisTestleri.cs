using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace BackEnd.Tests
{
    [Collection("Uygulama")]
    public class GirisTestleri
    {
        private readonly Uygulama _uygulama;

        public GirisTestleri(Uygulama uygulama)
        {
            _uygulama = uygulama;
        }

        [Fact]
        public async Task Giris_bilinen_kullaniciya_korunan_uclari_acan_token_verir()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();

            HttpResponseMessage cevap = await istemci.GetAsync("api/Mesaj/GetStatus?guid=" + System.Guid.NewGuid());

            Assert.Equal(HttpStatusCode.OK, cevap.StatusCode);
        }

        [Fact]
        public async Task Giris_yanlis_sifreyi_400_ile_reddeder()
        {
            string kod = Uygulama.Benzersiz("giris");
            _uygulama.KullaniciEkle(kod, "dogru");

            HttpResponseMessage cevap = await _uygulama.CreateClient().PostAsJsonAsync("api/kullanici/Giris", new { kullaniciKodu = kod, sifre = "yanlis" });

            Assert.Equal(HttpStatusCode.BadRequest, cevap.StatusCode);
            Assert.Equal("Reddedildi", await cevap.Content.ReadFromJsonAsync<string>());
        }

        [Fact]
        public async Task Korunan_uclar_tokensiz_401_doner()
        {
            HttpClient istemci = _uygulama.CreateClient();

            Assert.Equal(HttpStatusCode.Unauthorized, (await istemci.GetAsync("api/Kullanici/UpdateData")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await istemci.GetAsync("api/Mesaj/GetStatus?guid=x")).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await istemci.PostAsJsonAsync("api/Mesaj/SendNotification", new { Token = "cihaz", Title = "t", Body = "b" })).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await istemci.PostAsync("api/Yetki/InsertKullaniciYetki?kullaniciId=1&yetkiId=1", null)).StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, (await istemci.DeleteAsync("api/Yetki/KullaniciYetkiSil?kullaniciId=1")).StatusCode);
        }

        [Fact]
        public async Task Swagger_her_ucu_ozetiyle_ve_Bearer_tanimiyla_listeler()
        {
            JsonElement belge = await _uygulama.CreateClient().GetFromJsonAsync<JsonElement>("swagger/v1/swagger.json");

            JsonElement yollar = belge.GetProperty("paths");
            Assert.Equal(16, yollar.EnumerateObject().Count());
            foreach (JsonProperty yol in yollar.EnumerateObject())
            {
                foreach (JsonProperty islem in yol.Value.EnumerateObject())
                {
                    Assert.False(string.IsNullOrEmpty(islem.Value.GetProperty("summary").GetString()), yol.Name);
                }
            }
            JsonElement tanim = belge.GetProperty("components").GetProperty("securitySchemes").GetProperty("Bearer");
            Assert.Equal("Authorization", tanim.GetProperty("name").GetString());
            Assert.Equal("header", tanim.GetProperty("in").GetString());
        }
    }
}
