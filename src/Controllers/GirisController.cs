/*
 * Issues the token the Bearer-protected controllers expect. A JSON body with a user code and
 * password goes to the user service. Only an Onaylandı sign-in result yields 200 with the token
 * wrapped in Cevap<string>; any other result yields 400.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using SellaZo.Entities;
using SellaZo.Servis;
using Microsoft.AspNetCore.Authorization;

namespace SellaZo.Controllers
{
    [Route("api/kullanici/[controller]")]
    [ApiController]
    public class GirisController : ControllerBase
    {
        private readonly UnitOfWork U;
        public GirisController(UnitOfWork u)
        {
            U = u;
        }

        public class LoginRequest
        {
            public string kullaniciKodu { get; set; }
            public string sifre { get; set; }
        }

        [AllowAnonymous]
        [HttpPost]
        [Swashbuckle.AspNetCore.Annotations.SwaggerOperation(
            Summary = "Apileri Kullanabilmek İçin Öncelikle Buradan Token Alınmalı. bearer+boşluk+token formatında Authorize Edilmelidir."
        )]
        public IActionResult Login([FromBody] LoginRequest request)
        {
            var (SignInResult, Kullanici, Token) = U.KullaniciServis.Login(request.kullaniciKodu, request.sifre);
            // Every other enum value becomes the 400 body, so the client sees which sign-in result
            // blocked it.
            if (SignInResult != Enums.SignInResult.Onaylandı)
                return BadRequest(SignInResult);

            return Ok(new Cevap<string>(Token));
        }
    }
}
