using System;
using System.Data;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using SellaZo.Entities;

namespace SellaZo.Servis
{
    /// <summary>
    /// Signs bearer tokens with the Jwt settings; Program validates them with the same ones.
    /// </summary>
    public class JwtTokenServis : ServisTemel
    {
        public JwtTokenServis(UnitOfWork u, IConfiguration config, IDbConnection connection)
            : base(u, config, connection)
        {
        }

        public static SymmetricSecurityKey Anahtar(IConfiguration config)
        {
            return new SymmetricSecurityKey(Encoding.UTF8.GetBytes(config["Jwt:Key"]));
        }

        public string TokenOlustur(Kullanici kullanici)
        {
            JwtSecurityToken token = new JwtSecurityToken(
                issuer: Config["Jwt:Issuer"],
                audience: Config["Jwt:Audience"],
                claims: new[]
                {
                    new Claim(ClaimTypes.NameIdentifier, kullanici.id.ToString()),
                    new Claim(ClaimTypes.Name, kullanici.kullaniciKodu)
                },
                expires: DateTime.UtcNow.AddMinutes(Config.GetValue<int>("Jwt:SureDakika")),
                signingCredentials: new SigningCredentials(Anahtar(Config), SecurityAlgorithms.HmacSha256));

            return new JwtSecurityTokenHandler().WriteToken(token);
        }
    }
}
