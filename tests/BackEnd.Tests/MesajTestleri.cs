using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using SellaZo.Entities;
using Xunit;

namespace BackEnd.Tests
{
    [Collection("Uygulama")]
    public class MesajTestleri
    {
        private readonly Uygulama _uygulama;

        public MesajTestleri(Uygulama uygulama)
        {
            _uygulama = uygulama;
        }

        /// <summary>
        /// A new branch with till K1 and its users, each given a device where one is named and
        /// permission yetkiId; the users' names.
        /// </summary>
        private (string subeAdi, List<string> kullanicilar) Kasa(int yetkiId, params string[] cihazlar)
        {
            string subeAdi = Uygulama.Benzersiz("sube");
            int subeId = _uygulama.Sql<int>("INSERT INTO SUBE (SUBEADI) VALUES (@subeAdi) RETURNING ID", new { subeAdi })[0];
            _uygulama.Sql<int>("INSERT INTO KASA (KASAKODU, SUBEID) VALUES ('K1', @subeId)", new { subeId });
            List<string> kullanicilar = new List<string>();
            foreach (string cihaz in cihazlar)
            {
                string kod = Uygulama.Benzersiz("yetkili");
                int id = _uygulama.KullaniciEkle(kod, subeId: subeId, cihaz: cihaz);
                _uygulama.Sql<int>("INSERT INTO KULLANICIYETKI (KULLANICIID, YETKIID) VALUES (@id, @yetkiId)", new { id, yetkiId });
                kullanicilar.Add(kod);
            }
            return (subeAdi, kullanicilar);
        }

        private static MesajRequest Istek(string subeAdi, int tip) => new MesajRequest
        {
            GUID = Guid.NewGuid().ToString(), KIMDEN = "kasiyer", SUBEADI = subeAdi, KASAKODU = "K1",
            MESAJ = "Belge iptali", MESAJTIPI = tip, DURUM = "B", PROGRAMTIPI = "POS"
        };

        private static async Task<Yanit<object>> Gonder(HttpClient istemci, string adres, object istek)
        {
            return await (await istemci.PostAsJsonAsync(adres, istek)).Content.ReadFromJsonAsync<Yanit<object>>();
        }

        private List<MesajRow> Mesajlar(string subeAdi)
        {
            return _uygulama.Sql<MesajRow>("SELECT * FROM CEPONAY WHERE SUBEADI = @subeAdi ORDER BY ID", new { subeAdi });
        }

        [Fact]
        public async Task SendMessage_bir_tipi_yalniz_ilk_yetkiliye_saklar_ve_gonderir()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            string ilkCihaz = Uygulama.Benzersiz("cihaz"), ikinciCihaz = Uygulama.Benzersiz("cihaz");
            var (subeAdi, kullanicilar) = Kasa(1, ilkCihaz, ikinciCihaz);
            MesajRequest istek = Istek(subeAdi, 1);

            Yanit<object> sonuc = await Gonder(istemci, "api/Mesaj/SendMessage", istek);

            Assert.Equal(new[] { "OK" }, sonuc.Mesajlar);
            MesajRow mesaj = Assert.Single(Mesajlar(subeAdi));
            Assert.Equal((istek.GUID, kullanicilar[0], ilkCihaz, "B"), (mesaj.GUID.ToString(), mesaj.KIME, mesaj.CLIENTTOKEN, mesaj.DURUM));
            JsonElement push = Assert.Single(Uygulama.Pushlar(ilkCihaz));
            Assert.Equal(istek.GUID, push.GetProperty("data").GetProperty("GUID").GetString());
            Assert.Empty(Uygulama.Pushlar(ikinciCihaz));
        }

        [Fact]
        public async Task SendMessage_999_cihazi_olan_her_yetkiliye_kendi_GUIDiyle_gider()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            string ilkCihaz = Uygulama.Benzersiz("cihaz"), ikinciCihaz = Uygulama.Benzersiz("cihaz");
            var (subeAdi, kullanicilar) = Kasa(999, ilkCihaz, null, ikinciCihaz);

            await Gonder(istemci, "api/Mesaj/SendMessage", Istek(subeAdi, 999));
            MesajRequest uzun = Istek(subeAdi, 999);
            uzun.MESAJ = new string('x', 5000);
            Yanit<object> gitmeyen = await Gonder(istemci, "api/Mesaj/SendMessage", uzun);

            Assert.Equal(2, gitmeyen.Mesajlar.Count);
            Assert.DoesNotContain("OK", gitmeyen.Mesajlar);
            List<MesajRow> mesajlar = Mesajlar(subeAdi).Take(2).ToList();
            Assert.Equal(new[] { kullanicilar[0], kullanicilar[2] }, mesajlar.Select(m => m.KIME));
            Assert.NotEqual(mesajlar[0].GUID, mesajlar[1].GUID);
            Assert.Equal(mesajlar[0].GUID.ToString(), Assert.Single(Uygulama.Pushlar(ilkCihaz)).GetProperty("data").GetProperty("GUID").GetString());
            Assert.Equal(mesajlar[1].GUID.ToString(), Assert.Single(Uygulama.Pushlar(ikinciCihaz)).GetProperty("data").GetProperty("GUID").GetString());
        }

        [Fact]
        public async Task SendMessage_yetkili_yoksa_ya_da_cihazi_yoksa_hatasini_bildirir()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            string yetkilisiz = Kasa(1).subeAdi;
            string cihazsizIlk = Kasa(1, null, Uygulama.Benzersiz("cihaz")).subeAdi;
            string cihazsiz999 = Kasa(998, null, null).subeAdi;

            Assert.Equal(new[] { "Yetkili Bulunamadı. Cep Onay Ayarlarını Kontrol Edin.!" }, (await Gonder(istemci, "api/Mesaj/SendMessage", Istek(yetkilisiz, 1))).Mesajlar);
            Assert.Equal(new[] { "Yetkili Bulunamadı. Cep Onay Ayarlarını Kontrol Edin.!" }, (await Gonder(istemci, "api/Mesaj/SendMessage", Istek(yetkilisiz, 999))).Mesajlar);
            Assert.Equal(new[] { "Kasaya Yetkilisi Mobil Uygulamadan Giriş Yapmamış.!" }, (await Gonder(istemci, "api/Mesaj/SendMessage", Istek(cihazsizIlk, 1))).Mesajlar);
            Assert.Equal(new[] { "Kasaya Yetkilisi Mobil Uygulamadan Giriş Yapmamış.!" }, (await Gonder(istemci, "api/Mesaj/SendMessage", Istek(cihazsiz999, 998))).Mesajlar);
            Assert.Empty(Mesajlar(cihazsizIlk).Concat(Mesajlar(cihazsiz999)));
        }

        [Fact]
        public async Task GetStatus_ve_UpdateStatus_mesajin_durumunu_GUID_ile_okur_ve_yazar()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            string guid = Guid.NewGuid().ToString();
            _uygulama.Sql<int>("INSERT INTO CEPONAY (GUID, KIME, DURUM) VALUES (@guid::uuid, 'yetkili', 'B')", new { guid });

            var once = await istemci.GetFromJsonAsync<Yanit<MesajResult>>($"api/Mesaj/GetStatus?guid={guid}");
            await istemci.PostAsJsonAsync("api/Mesaj/UpdateStatus", new UpdateRequest { GUID = guid, DURUM = "O" });
            var sonra = await istemci.GetFromJsonAsync<Yanit<MesajResult>>($"api/Mesaj/GetStatus?guid={guid}");
            var bilinmeyen = await istemci.GetFromJsonAsync<Yanit<MesajResult>>($"api/Mesaj/GetStatus?guid={Guid.NewGuid()}");

            Assert.Equal(("B", "O", "E"), (once.Sonuc.DURUM, sonra.Sonuc.DURUM, bilinmeyen.Sonuc.DURUM));
        }

        [Fact]
        public async Task GetMessageData_GUID_ile_ya_da_gun_ve_alici_ile_bulur()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            string kime = Uygulama.Benzersiz("alici");
            string bugun = Guid.NewGuid().ToString(), dun = Guid.NewGuid().ToString();
            _uygulama.Sql<int>("INSERT INTO CEPONAY (GUID, KIME, DURUM) VALUES (@bugun::uuid, @kime, 'B')", new { bugun, kime });
            _uygulama.Sql<int>("INSERT INTO CEPONAY (GUID, KIME, DURUM, MESAJTARIHI) VALUES (@dun::uuid, @kime, 'B', LOCALTIMESTAMP - interval '1 day')", new { dun, kime });
            string zaman = _uygulama.Sql<DateTime>("SELECT LOCALTIMESTAMP")[0].ToString("yyyy-MM-ddTHH:mm:ss");

            var guidIle = await istemci.GetFromJsonAsync<Yanit<List<MesajRow>>>($"api/Mesaj/GetMessageData?guid={dun}");
            var gunIle = await istemci.GetFromJsonAsync<Yanit<List<MesajRow>>>($"api/Mesaj/GetMessageData?clickTime={zaman}&kime={kime}");

            Assert.Equal(dun, Assert.Single(guidIle.Sonuc).GUID.ToString());
            Assert.Equal(bugun, Assert.Single(gunIle.Sonuc).GUID.ToString());
        }

        [Fact]
        public async Task SendDepartmanMessage_departman_yetkilisine_saklar_ve_gonderir()
        {
            HttpClient istemci = await _uygulama.GirisliIstemci();
            string cihaz = Uygulama.Benzersiz("cihaz"), kod = Uygulama.Benzersiz("muhasebeci"), departman = Uygulama.Benzersiz("Muhasebe");
            int id = _uygulama.KullaniciEkle(kod, cihaz: cihaz);
            _uygulama.Sql<int>("INSERT INTO DEPARTMAN (DEPARTMANADI, YETKILIID) VALUES (@departman, @id)", new { departman, id });
            MesajDepartmanRequest istek = new MesajDepartmanRequest { GUID = Guid.NewGuid().ToString(), KIMDEN = "satis", DEPARTMAN = departman, MESAJ = "Ödeme onayı", MESAJTIPI = 5, DURUM = "B", PROGRAMTIPI = "POS" };

            Yanit<object> sonuc = await Gonder(istemci, "api/Mesaj/SendDepartmanMessage", istek);
            Yanit<object> kayitsiz = await Gonder(istemci, "api/Mesaj/SendDepartmanMessage", new MesajDepartmanRequest { DEPARTMAN = Uygulama.Benzersiz("yok") });

            JsonElement push = Assert.Single(Uygulama.Pushlar(cihaz));
            Assert.StartsWith("projects/backend-yerel/messages/", Assert.Single(sonuc.Mesajlar));
            Assert.Equal(istek.GUID, push.GetProperty("data").GetProperty("GUID").GetString());
            Assert.Equal(kod, _uygulama.Sql<string>("SELECT KIME FROM CEPONAY WHERE GUID = @GUID::uuid", new { istek.GUID }).Single());
            Assert.Equal(new[] { "Departman Yetkilisi Kayitli Degil.!" }, kayitsiz.Mesajlar);
        }

        [Fact]
        public async Task SendNotification_verilen_cihaza_gonderir_ve_FCM_kimligini_bildirir()
        {
            string cihaz = Uygulama.Benzersiz("cihaz");
            SendNotificationRequest istek = new SendNotificationRequest { Token = cihaz, Title = "Başlık", Body = "Gövde", Data = new Dictionary<string, string> { { "anahtar", "deger" } } };

            Yanit<object> sonuc = await Gonder(await _uygulama.GirisliIstemci(), "api/Mesaj/SendNotification", istek);

            JsonElement push = Assert.Single(Uygulama.Pushlar(cihaz));
            Assert.StartsWith("projects/backend-yerel/messages/", Assert.Single(sonuc.Mesajlar));
            Assert.Equal("Gövde", push.GetProperty("notification").GetProperty("body").GetString());
            Assert.Equal("deger", push.GetProperty("data").GetProperty("anahtar").GetString());
        }
    }
}
