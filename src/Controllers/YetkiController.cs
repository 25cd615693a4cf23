using FirebaseAdmin.Messaging;
using Google.Apis.Auth.OAuth2;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using SellaZo.Entities;
using SellaZo.Servis;
using SellaZo.Islemci;
using System;
using System.Security.Cryptography.X509Certificates;
using SoldeLia.Entities;
using Microsoft.AspNetCore.Rewrite;

namespace SellaZo.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class YetkiController : SellaZoControllerTemel
    {
      public YetkiController(UnitOfWork u) : base(u)
        {
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Yetki Listesini Almak İçin Kullanılır."
        )]
        [HttpGet("GetYetkiList")]
        public async Task<IslemSonucu<YetkiList>> GetYetkiList(int yetkiId,string yetkiKodu)
        {
            IslemSonucu<YetkiList> t = await IslemYap(() => {
                return _u.YetkiServis.GetYetkiList(yetkiId, yetkiKodu);
            });
            return t;
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanicinin Yetkilerini Almak İçin Kullanılır."
        )]
        [HttpGet("GetKullaniciYetkiList")]
        public async Task<IslemSonucu<UserYetkiList>> GetKullaniciYetkiList(int kullaniciId)
        {
            IslemSonucu<UserYetkiList> t = await IslemYap(() => {
                return _u.YetkiServis.GetKullanıcıYetkiList(kullaniciId);
            });
            return t;
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanıcıya Yetki Eklemek İçin Kullanılır."
        )]
        [HttpPost("InsertKullaniciYetki")]
        [Authorize(AuthenticationSchemes = "Bearer")]
        public async Task<IslemSonucu> InsertKullaniciYetki(int kullaniciId,int yetkiId)
        {
            IslemSonucu t = await IslemYap(() => {
                return _u.YetkiServis.InsertKullaniciYetki(kullaniciId, yetkiId);
            });
            return t;
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanıcının Yetkilerini Silmek İçin Kullanılır."
        )]
        [HttpDelete("KullaniciYetkiSil")]
        [Authorize(AuthenticationSchemes = "Bearer")]
        public async Task<IslemSonucu> KullaniciYetkiSil(int kullaniciId)
        {
            IslemSonucu t = await IslemYap(() => {
                return _u.YetkiServis.DeleteKullaniciYetki(kullaniciId);
            });
            return t;
        }
    }
}
