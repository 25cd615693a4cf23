/*
 * Exposes permission endpoints under api/Yetki that forward to YetkiServis through the inherited
 * IslemYap wrapper. Unlike the other controllers, this class carries no Authorize attribute. Only
 * the insert and delete actions state a Bearer requirement, and the two list actions carry none of
 * their own.
 */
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
            return await IslemYap(() => {
                return _u.YetkiServis.GetYetkiList(yetkiId, yetkiKodu);
            });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanicinin Yetkilerini Almak İçin Kullanılır."
        )]
        [HttpGet("GetKullaniciYetkiList")]
        public async Task<IslemSonucu<UserYetkiList>> GetKullaniciYetkiList(int kullaniciId)
        {
            return await IslemYap(() => {
                return _u.YetkiServis.GetKullaniciYetkiList(kullaniciId);
            });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanıcıya Yetki Eklemek İçin Kullanılır."
        )]
        [HttpPost("InsertKullaniciYetki")]
        [Authorize(AuthenticationSchemes = "Bearer")]
        public async Task<IslemSonucu> InsertKullaniciYetki(int kullaniciId,int yetkiId)
        {
            return await IslemYap(() => {
                return _u.YetkiServis.InsertKullaniciYetki(kullaniciId, yetkiId);
            });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanıcının Yetkilerini Silmek İçin Kullanılır."
        )]
        [HttpDelete("KullaniciYetkiSil")]
        [Authorize(AuthenticationSchemes = "Bearer")]
        public async Task<IslemSonucu> KullaniciYetkiSil(int kullaniciId)
        {
            return await IslemYap(() => {
                return _u.YetkiServis.DeleteKullaniciYetki(kullaniciId);
            });
        }
    }
}
