/*
 * Serves the messaging endpoints under api/Mesaj, all behind Bearer authentication. A message goes
 * out with a client-chosen GUID through SendMessage or SendDepartmanMessage. That GUID is then
 * used to read the message's status through GetStatus and to change it through UpdateStatus.
 * GetMessageData lists message rows, and SendNotification forwards a push payload. Each action
 * only forwards its input to MesajServis through the inherited IslemYap wrapper.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using SellaZo.Servis;
using SellaZo.Entities;
using SellaZo.Islemci;
using Microsoft.AspNetCore.Authorization;

namespace SellaZo.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize(AuthenticationSchemes = "Bearer")]
    public class MesajController : SellaZoControllerTemel
    {
        public MesajController(UnitOfWork u) : base(u)
        {
        }
        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Mesaj Bilgilerini Almak İçin Kullanılır."
        )]
        [HttpGet("GetMessageData")]
        public async Task<IslemSonucu<List<MesajRow>>> GetMessageData(string guid, DateTime clickTime, string kime)
        {
            return await IslemYap(() => {
                return _u.MesajServis.GetMessageData(guid, clickTime, kime);
             });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = @"Mesaj Durumunu Öğrenmek İçin Kullanılır. Mesaj Eklerken Kullanılan Guid Buraya Parametre Olarak Geçilmelidir. N Dönüyorsa DURUM Hatalı Guid Geçilmiştir."
        )]
        [HttpGet("GetStatus")]
        public async Task<IslemSonucu<MesajResult>> GetStatus(string guid)
        {
            return await IslemYap(() => {
                return _u.MesajServis.GetStatus(guid);
            });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = @"Mesaj Göndermek İçin Kullanılır. DURUM = B Bekliyor, O Onay Verildi, R Reddedildi, N Normal Mesaj, ONAYKODU = 1234-9876 Arası Random Sayı, MESAJTIPI = Örneğin Belge İptali İçin 1, Satır İptali İçin 2 vs."
        )]
        [HttpPost("SendMessage")]
        public async Task<IslemSonucu> SendMessage(MesajRequest param)
        {
            return await IslemYap(() =>
            {
                return _u.MesajServis.SendMessage(param);
            });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = @"(DEPARTMANA)Mesaj Göndermek İçin Kullanılır. DURUM = B Bekliyor, O Onay Verildi, R Reddedildi, N Normal Mesaj, ONAYKODU = 1234-9876 Arası Random Sayı, MESAJTIPI = Örneğin Belge İptali İçin 1, Satır İptali İçin 2 vs."
        )]
        [HttpPost("SendDepartmanMessage")]
        public async Task<IslemSonucu> SendDepartmanMessage(MesajDepartmanRequest param)
        {
            return await IslemYap(() =>
            {
                return _u.MesajServis.SendDepartmanMessage(param);
            });
        }

        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = @"Mesaj Durumun Güncellemek İçin Kullanılır. DURUM = B Bekliyor, O Onay Verildi, R Reddedildi"
        )]
        [HttpPost("UpdateStatus")]
        public async Task<IslemSonucu>UpdateStatus(UpdateRequest param)
        {
            return await IslemYap(()=>
            {
                return _u.MesajServis.UpdateStatus(param);
            });
        }


        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = @"Notification Göndermek İçin Kullanılır."
        )]
        [HttpPost("SendNotification")]
        public async Task<IslemSonucu> SendNotification(SendNotificationRequest req)
        {
            return await IslemYap(() => {
                return _u.MesajServis.SendNotification(req);
            });
        }
    }
}
