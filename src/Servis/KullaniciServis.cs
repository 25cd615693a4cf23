using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Extensions.Configuration;
using SellaZo.Entities;

namespace SellaZo.Servis
{
    public class KullaniciServis : ServisTemel
    {
        public KullaniciServis(UnitOfWork u, IConfiguration config, IDbConnection connection)
            : base(u, config, connection)
        {
        }

        /// <summary>
        /// A matching code and password give the user and a token for it; anything else the refusal.
        /// </summary>
        public (Enums.SignInResult, Kullanici, string) Login(string kullaniciKodu, string sifre)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@KULLANICIKODU", kullaniciKodu);
            dp.Add("@SIFRE", sifre);

            Kullanici kullanici = conn.Query<Kullanici>("SP_KULLANICI_LOGIN", dp, commandType: CommandType.StoredProcedure).FirstOrDefault();
            if (kullanici == null)
            {
                return (Enums.SignInResult.Reddedildi, null, null);
            }

            return (Enums.SignInResult.Onaylandı, kullanici, U.JwtTokenServis.TokenOlustur(kullanici));
        }

        public async Task KullaniciSil(int id)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@ID", id);

            await ProsedurCalistir("SP_KULLANICI_SIL", dp);
        }
    }
}
