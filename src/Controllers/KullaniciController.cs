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
            IslemSonucu<List<LoginExtend>> t = await IslemYap(() => {
                return _u.LoginServis.Login(kullaniciKodu, sifre, subeid);
                });
            return t;
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Merkezden Verileri Güncelle"
        )]
        [HttpGet("UpdateData")]
        public async Task<IslemSonucu> UpdateData()
        {
            IslemSonucu t = await IslemYap(() => {
                return _u.LoginServis.UpdateData();
            });
            return t;
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanıcı insert/update"
        )]
        [HttpPost("UpdateUser")]
        public async Task<IslemSonucu> UpdateUser(LoginResult param)
        {
            IslemSonucu t = await IslemYap(() => {
                return _u.LoginServis.InsertUptadeUser(param);
            });
            return t;
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Device Id Güncelleme"
        )]
        [HttpPost("UpdateDevice")]
        public async Task<IslemSonucu> UpdateDevice(int kullaniciId, string deviceId, int isAndroid, string deviceSdk)
        {
            IslemSonucu t = await IslemYap(() => {
                return _u.LoginServis.UpdateDevice(kullaniciId, deviceId, isAndroid, deviceSdk);
            });
            return t;
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Kullanıcı Tanımlarını Silmek İçin Kullanılır."
        )]
        [HttpDelete("KullaniciSil")]
        public async Task<IslemSonucu> KullaniciSil(int Id)
        {
            IslemSonucu t = await IslemYap(() => {
                return _u.KullaniciServis.KullaniciSil(Id);
            });
            return t;
        }
    }
}
