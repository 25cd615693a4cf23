/*
 * Exposes user endpoints under api/Kullanici, all behind Bearer authentication, so a caller needs
 * a token from the Giris endpoint first. Each action only hands a lambda to the inherited
 * IslemYap, which passes it to IslemServis and returns the outcome as IslemSonucu. No action holds
 * state or logic of its own.
 */
using SellaZo.Entities;
using SellaZo.Islemci;
using SellaZo.Servis;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SellaZo.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class KullaniciController : SellaZoControllerTemel
    {
        public KullaniciController(UnitOfWork u) : base(u)
        {
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanıcı Girişi"
        )]
        [HttpPost("Login")]
        public async Task<IslemSonucu<List<LoginExtend>>> Login([FromForm] string kullaniciKodu, [FromForm] string sifre, [FromForm] int subeid)
        {
            return await IslemYap(() => {
                return _u.LoginServis.Login(kullaniciKodu, sifre, subeid);
                });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Merkezden Verileri Güncelle"
        )]
        [HttpGet("UpdateData")]
        public async Task<IslemSonucu> UpdateData()
        {
            return await IslemYap(() => {
                return _u.LoginServis.UpdateData();
            });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanıcı insert/update"
        )]
        [HttpPost("UpdateUser")]
        public async Task<IslemSonucu> UpdateUser(LoginResult param)
        {
            return await IslemYap(() => {
                return _u.LoginServis.InsertUpdateUser(param);
            });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Device Id Güncelleme"
        )]
        [HttpPost("UpdateDevice")]
        public async Task<IslemSonucu> UpdateDevice(int kullaniciId, string deviceId, int isAndroid, string deviceSdk)
        {
            return await IslemYap(() => {
                return _u.LoginServis.UpdateDevice(kullaniciId, deviceId, isAndroid, deviceSdk);
            });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanıcı Tanımlarını Silmek İçin Kullanılır."
        )]
        [HttpDelete("KullaniciSil")]
        public async Task<IslemSonucu> KullaniciSil(int Id)
        {
            return await IslemYap(() => {
                return _u.KullaniciServis.KullaniciSil(Id);
            });
        }
    }
}
