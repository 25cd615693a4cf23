using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Extensions.Configuration;
using SellaZo.Entities;

namespace SellaZo.Servis
{
    public class LoginServis : ServisTemel
    {
        public LoginServis(UnitOfWork u, IConfiguration config, IDbConnection connection)
            : base(u, config, connection)
        {
        }

        /// <summary>
        /// The users whose code, password and branch match, with the branch's name.
        /// </summary>
        public async Task<List<LoginExtend>> Login(string kullaniciKodu, string sifre, int subeid)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@KULLANICIKODU", kullaniciKodu);
            dp.Add("@SIFRE", sifre);
            dp.Add("@SUBEID", subeid);

            var result = await conn.QueryAsync<LoginExtend>("SP_KULLANICI_LOGIN", dp, commandTimeout: 600, commandType: CommandType.StoredProcedure);

            return result.ToList();
        }

        /// <summary>
        /// Reads the centre's users from MerkezAdresi and inserts or updates each one here.
        /// </summary>
        public async Task UpdateData()
        {
            using HttpClient client = new HttpClient();

            KullaniciListResult merkez = await client.GetFromJsonAsync<KullaniciListResult>(Config["MerkezAdresi"]);

            foreach (LoginResult kullanici in merkez.kullanicilar)
            {
                await InsertUpdateUser(kullanici);
            }
        }

        /// <summary>
        /// ID 0 inserts a new user; any other ID updates that user, or adds it under that ID.
        /// </summary>
        public async Task InsertUpdateUser(LoginResult param)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@ID", param.ID);
            dp.Add("@KULLANICIKODU", param.KULLANICIKODU);
            dp.Add("@KULLANICIADI", param.KULLANICIADI);
            dp.Add("@SIFRE", param.SIFRE);
            dp.Add("@TELEFON", param.TELEFON);
            dp.Add("@DEVICEID", param.DEVICEID);
            dp.Add("@AKTIF", param.AKTIF);
            dp.Add("@SUBEID", param.SUBEID);
            dp.Add("@ADMIN", param.ADMIN);
            dp.Add("@ISANDROID", param.ISANDROID);
            dp.Add("@DEVICESDK", param.DEVICESDK);

            await ProsedurCalistir("SP_KULLANICI_INSERT_UPDATE", dp);
        }

        public async Task UpdateDevice(int kullaniciId, string deviceId, int isAndroid, string deviceSdk)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@ID", kullaniciId);
            dp.Add("@DEVICEID", deviceId);
            dp.Add("@ISANDROID", isAndroid);
            dp.Add("@DEVICESDK", deviceSdk);

            await ProsedurCalistir("SP_KULLANICI_DEVICE_UPDATE", dp);
        }
    }
}
