/*
 * Data shapes for the messaging and device features. They cover the requests sent to
 * MesajController, the message row that GetMessageData returns, and result rows describing users
 * with a device id.
 */
using System;
using System.Collections.Generic;

namespace SellaZo.Entities
{
    /// <summary>
    /// MesajRow holds the GUID as a Guid, while every request type carries it as a string. It also
    /// adds ID, KIME, CLIENTTOKEN and MESAJTARIHI, which no request type here sets.
    /// </summary>
    public class MesajRow
    {
        public int ID { get; set; }
        public Guid GUID { get; set; }
        public string KIMDEN { get; set; }
        public string KIME { get; set; }
        public string CLIENTTOKEN { get; set; }
        public string SUBEADI { get; set; }
        public string KASAKODU { get; set; }
        public string MESAJ { get; set; }
        public int MESAJTIPI { get; set; }
        public string DURUM { get; set; }
        public DateTime MESAJTARIHI { get; set; }
        public string PROGRAMTIPI { get; set; }
    }

    public class MesajRequest
    {
        public string GUID { get; set; }
        public string KIMDEN { get; set; }
        public string SUBEADI { get; set; }
        public string KASAKODU { get; set; }
        public string MESAJ { get; set; }
        public int MESAJTIPI { get; set; }
        public string DURUM { get; set; }
        public string PROGRAMTIPI { get; set; }
    }
    /// <summary>
    /// Same as MesajRequest, except DEPARTMAN takes the place of SUBEADI and KASAKODU.
    /// </summary>
    public class MesajDepartmanRequest
    {
        public string GUID { get; set; }
        public string KIMDEN { get; set; }
        public string DEPARTMAN { get; set; }
        public string MESAJ { get; set; }
        public int MESAJTIPI { get; set; }
        public string DURUM { get; set; }
        public string PROGRAMTIPI { get; set; }
    }

    /// <summary>
    /// KasaResult and YetkiliResult share five fields. ISANDROID is an int flag, like the isAndroid
    /// parameter of UpdateDevice. KasaResult adds KASAKODU and SUBE.
    /// </summary>
    public class KasaResult
    {
        public int ID { get; set; }
        public string KULLANICIADI { get; set; }
        public string TELEFON { get; set; }
        public string DEVICEID { get; set; }
        public int ISANDROID { get; set; }
        public string KASAKODU { get; set; }
        public string SUBE { get; set; }
    }
    public class YetkiliResult
    {
        public int ID { get; set; }
        public string KULLANICIADI { get; set; }
        public string TELEFON { get; set; }
        public string DEVICEID { get; set; }
        public int ISANDROID { get; set; }
    }
    public class UpdateRequest
    {
        public string GUID { get; set; }
        public string DURUM { get; set; }
    }

    /// <summary>
    /// Data holds extra string key/value pairs sent alongside the title and body.
    /// </summary>
    public class SendNotificationRequest
    {
        public string Token { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public Dictionary<string, string> Data { get; set; }
    }
}
