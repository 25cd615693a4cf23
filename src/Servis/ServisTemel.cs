/*
 * Base for the data services: it holds the UnitOfWork, the configuration and a shared database
 * connection. It forwards Basarili, Bilgi, Uyari and Hata to the UnitOfWork's IslemServis, so
 * derived services write into the list that IslemServis returns with its results.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using SellaZo.Servis;
using Microsoft.Extensions.Configuration;

namespace SellaZo.Servis
{
    public abstract class ServisTemel : IServis
    {
        protected UnitOfWork U { get; }
        protected IConfiguration Config;
        protected IDbConnection conn;

        public ServisTemel(UnitOfWork u, IConfiguration config, IDbConnection connection)
        {
            U = u;
            Config = config;
            conn = connection;
        }

        /// <summary>
        /// IslemServis is resolved again on every call. Messages reach one shared list only if the
        /// container hands out the same instance for the current scope.
        /// </summary>
        protected void Basarili(string mesaj)
        {
            U.IslemServis.Basarili(mesaj);
        }

        protected void Bilgi(string mesaj)
        {
            U.IslemServis.Bilgi(mesaj);
        }
        protected void Uyari(string mesaj)
        {
            U.IslemServis.Uyari(mesaj);
        }
        protected void Hata(string mesaj)
        {
            U.IslemServis.Hata(mesaj);
        }

        /// <summary>
        /// Runs a procedure that returns nothing and records its outcome: "OK", or the error.
        /// </summary>
        protected async Task ProsedurCalistir(string prosedur, DynamicParameters dp)
        {
            try
            {
                await conn.ExecuteAsync(prosedur, dp, commandType: CommandType.StoredProcedure);

                Basarili("OK");
            }
            catch (Exception e)
            {
                Hata(e.Message);
            }
        }
    }
}
