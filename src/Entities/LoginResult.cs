/*
 * Two flat record shapes with uppercase property names. LoginExtend repeats every LoginResult
 * property and adds SUBEADI. The two types share no base class, so a property added or renamed in
 * one must be repeated in the other by hand.
 */
using Dapper;

namespace SellaZo.Entities
{
    public class LoginResult
    {
        public int ID { get; set; }
        public string KULLANICIKODU { get; set; }
        public string KULLANICIADI { get; set; }
        public string SIFRE { get; set; }
        public string TELEFON { get; set; }
        public string DEVICEID { get; set; }
        /// <summary>
        /// AKTIF, SUBEID, ADMIN and ISANDROID are plain ints, so they read 0 when never set.
        /// </summary>
        public int AKTIF { get; set; }
        public int SUBEID { get; set; }
        public int ADMIN { get; set; }
        public int ISANDROID { get; set; }

        public string DEVICESDK { get; set; }
    }
    public class LoginExtend
    {
        public int ID { get; set; }
        public string KULLANICIKODU { get; set; }
        public string KULLANICIADI { get; set; }
        public string SIFRE { get; set; }
        public string TELEFON { get; set; }
        public string DEVICEID { get; set; }
        public int AKTIF { get; set; }
        public int SUBEID { get; set; }
        /// <summary>
        /// SUBEADI is the only property here that LoginResult lacks.
        /// </summary>
        public string SUBEADI { get; set; }
        public int ADMIN { get; set; }
        public int ISANDROID { get; set; }
        public string DEVICESDK { get; set; }


    }
}
