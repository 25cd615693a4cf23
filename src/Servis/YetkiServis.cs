using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using Microsoft.Extensions.Configuration;
using SoldeLia.Entities;

namespace SellaZo.Servis
{
    public class YetkiServis : ServisTemel
    {
        public YetkiServis(UnitOfWork u, IConfiguration config, IDbConnection connection)
            : base(u, config, connection)
        {
        }

        /// <summary>
        /// The permissions with that id and code; an id of 0 or an empty code does not filter.
        /// </summary>
        public async Task<YetkiList> GetYetkiList(int yetkiId, string yetkiKodu)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@YETKIID", yetkiId);
            dp.Add("@YETKIKODU", yetkiKodu);

            var result = await conn.QueryAsync<YetkiRow>("SP_YETKI_LIST", dp, commandTimeout: 600, commandType: CommandType.StoredProcedure);

            return new YetkiList() { yetkiler = result.ToList() };
        }

        public async Task<UserYetkiList> GetKullaniciYetkiList(int kullaniciId)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@KULLANICIID", kullaniciId);

            var result = await conn.QueryAsync<YetkiRow>("SP_KULLANICI_YETKI_LIST", dp, commandTimeout: 600, commandType: CommandType.StoredProcedure);

            return new UserYetkiList() { yetkiler = result.ToList() };
        }

        public async Task InsertKullaniciYetki(int kullaniciId, int yetkiId)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@KULLANICIID", kullaniciId);
            dp.Add("@YETKIID", yetkiId);

            await ProsedurCalistir("SP_KULLANICI_YETKI_INSERT", dp);
        }

        /// <summary>
        /// Removes all of the user's permissions.
        /// </summary>
        public async Task DeleteKullaniciYetki(int kullaniciId)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@KULLANICIID", kullaniciId);

            await ProsedurCalistir("SP_KULLANICI_YETKI_SIL", dp);
        }
    }
}
