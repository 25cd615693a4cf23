/*
 * Stores mobile approval messages through stored procedures and pushes them to the recipients'
 * devices. SendMessage and SendDepartmanMessage look up authorised users and insert one record per
 * recipient with SP_CEP_ONAY_INSERT. They then read each record back by GUID through
 * GetMessageData and hand that row to the injected notification service. GetStatus and
 * UpdateStatus read and change a record by GUID, while SendNotification sends a Firebase message
 * directly. Errors inside the try blocks are recorded as Hata notifications through the base class
 * rather than rethrown. The connection is opened before inserts and closed on both the success and
 * the error path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using SellaZo.Entities;
using SoldeLia.Entities;
using SoldeLia.Servis;
using Dapper;
using FirebaseAdmin.Messaging;
using Message = FirebaseAdmin.Messaging.Message;
using Microsoft.Extensions.Configuration;

namespace SellaZo.Servis
{
    public class MesajServis : ServisTemel
    {
        private IConfiguration _config;
        private readonly INotificationService _notificationService;

        public MesajServis(UnitOfWork u, IConfiguration config, IDbConnection connection, INotificationService notificationService)
            : base(u, config, connection)
        {
            _config = config;
            _notificationService = notificationService;
        }

        public async Task<List<MesajRow>> GetMessageData(string guid, DateTime? clickTime, string kime)
        {
            DynamicParameters dp = new DynamicParameters();

            if (guid != "" && guid != null)
            {
                dp.Add("@GUID", guid);
            }
            else
            {
                dp.Add("@MESAJTARIHI", clickTime);
                dp.Add("@KIME", kime);
            }

            // The 600 is a timeout in seconds, as Dapper's commandTimeout expects.
            var result = await conn.QueryAsync<MesajRow>("SP_CEP_ONAY_LIST", dp, commandTimeout: 600, commandType: CommandType.StoredProcedure);
            if (result.ToList().Count > 0)
            {
                return result.ToList();
            }
            else
            {
                return new List<MesajRow>();
            }
        }

        /// <summary>
        /// Uses the same list procedure as GetMessageData but maps the rows to MesajResult and
        /// keeps only the first. When nothing matches, it returns an object with DURUM "E" instead
        /// of null.
        /// </summary>
        public async Task<MesajResult> GetStatus(string guid)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@GUID", guid);

            var result = await conn.QueryAsync<MesajResult>("SP_CEP_ONAY_LIST", dp, commandTimeout: 600, commandType: CommandType.StoredProcedure);
            if (result.ToList().Count > 0)
            {
                return result.ToList()[0];
            }
            else
            {
                return new MesajResult()
                { DURUM = "E" };
            }
        }

        /// <summary>
        /// Two modes chosen by MESAJTIPI. Values 998 and 999 send to every user the lookup returns
        /// who has a device, each with a new GUID. Any other value sends only to the first user
        /// returned, using the caller's GUID.
        /// </summary>
        public async Task SendMessage(MesajRequest param)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@SUBEADI", param.SUBEADI);
            dp.Add("@KASAKODU", param.KASAKODU);

            // The message type is passed as @YETKIID to the lookup procedure, alongside branch and
            // register.
            dp.Add("@YETKIID", param.MESAJTIPI);

            if (param.MESAJTIPI == 998 || param.MESAJTIPI == 999)
            {
                // This lookup sits outside any try block, so a database error here propagates to
                // the caller instead of becoming a Hata.
                var kasaResult = await conn.QueryAsync<KasaResult>("SP_SUBE_KASA_YETKILI_LIST", dp, commandTimeout: 600, commandType: CommandType.StoredProcedure);

                if (kasaResult.ToList().Count > 0)
                {
                    // Users with a non-empty DEVICEID are counted first, so the not-logged-in
                    // error is raised only when none of them has a device.
                    int tokenSayisi = 0;

                    for (int i = 0; i < kasaResult.ToList().Count; i++)
                    {
                        var item = kasaResult.ToList()[i];

                        if (!string.IsNullOrEmpty(item.DEVICEID))
                        {
                            tokenSayisi++;
                        }
                    }

                    if (tokenSayisi > 0)
                    {
                        // Walks the lookup result again; users without a device are skipped
                        // without any notification.
                        foreach (var item in kasaResult)
                        {
                            if (!string.IsNullOrEmpty(item.DEVICEID))
                            {
                                if (conn.State != ConnectionState.Open)
                                {
                                    conn.Open();
                                }
                                try
                                {
                                    // A fresh parameter set for each recipient; reusing dp would
                                    // also send the lookup's @YETKIID to the insert.
                                    dp = new DynamicParameters();
                                    // Each recipient gets its own GUID, written back into
                                    // param.GUID. After the loop the caller's request holds only
                                    // the last recipient's GUID.
                                    param.GUID = Guid.NewGuid().ToString();
                                    dp.Add("@GUID", param.GUID);
                                    dp.Add("@KIMDEN", param.KIMDEN);
                                    dp.Add("@KIME", item.KULLANICIADI);
                                    dp.Add("@SUBEADI", param.SUBEADI);
                                    dp.Add("@KASAKODU", param.KASAKODU);
                                    dp.Add("@TELEFON", item.TELEFON);
                                    dp.Add("@DEVICEID", item.DEVICEID);
                                    dp.Add("@MESAJ", param.MESAJ);
                                    dp.Add("@MESAJTIPI", param.MESAJTIPI);
                                    dp.Add("@DURUM", param.DURUM);
                                    dp.Add("@PROGRAMTIPI", param.PROGRAMTIPI);

                                    await conn.ExecuteAsync("SP_CEP_ONAY_INSERT", dp, commandType: CommandType.StoredProcedure);

                                    // Reads the just-inserted row back by its GUID so the
                                    // notification carries the stored fields. If no row comes
                                    // back, msjResult[0] throws and the catch records a Hata.
                                    var msjResult = await GetMessageData(param.GUID, null, null);

                                    // This path targets the lookup's DEVICEID, whereas the
                                    // single-recipient paths use the stored row's CLIENTTOKEN.
                                    await _notificationService.SendNotification(msjResult[0], item.DEVICEID);

                                    // One OK or Hata entry is recorded per recipient, so three
                                    // devices give three entries. One recipient's failure does not
                                    // stop the loop.
                                    Basarili("OK");
                                }
                                catch (Exception e)
                                {
                                    if (conn.State == ConnectionState.Open)
                                    {
                                        conn.Close();
                                    }

                                    Hata(e.Message);
                                }

                                // Runs after success or error, so the next recipient starts with
                                // the open check at the top of the loop.
                                if (conn.State == ConnectionState.Open)
                                {
                                    conn.Close();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Users were found but none has a DEVICEID.
                        Hata("Kasaya Yetkilisi Mobil Uygulamadan Giriş Yapmamış.!");
                    }

                }
                else
                {
                    Hata("Yetkili Bulunamadı. Cep Onay Ayarlarını Kontrol Edin.!");
                }
            }
            else
            {
                var kasaResult = await conn.QueryAsync<KasaResult>("SP_SUBE_KASA_YETKILI_LIST", dp, commandTimeout: 600, commandType: CommandType.StoredProcedure);

                if (kasaResult.ToList().Count > 0)
                {
                    // Only the first returned user is considered. If that user has no device, the
                    // error is raised even if later users have one.
                    if (!string.IsNullOrEmpty(kasaResult.ToList()[0].DEVICEID))
                    {
                        if (conn.State != ConnectionState.Open)
                        {
                            conn.Open();
                        }

                        try
                        {
                            dp = new DynamicParameters();
                            // Unlike the broadcast path, the caller's GUID is kept as given, so
                            // the caller can later look this record up with it.
                            dp.Add("@GUID", param.GUID);
                            dp.Add("@KIMDEN", param.KIMDEN);
                            dp.Add("@KIME", kasaResult.ToList()[0].KULLANICIADI);
                            dp.Add("@SUBEADI", param.SUBEADI);
                            dp.Add("@KASAKODU", param.KASAKODU);
                            dp.Add("@TELEFON", kasaResult.ToList()[0].TELEFON);
                            dp.Add("@DEVICEID", kasaResult.ToList()[0].DEVICEID);
                            dp.Add("@MESAJ", param.MESAJ);
                            dp.Add("@MESAJTIPI", param.MESAJTIPI);
                            dp.Add("@DURUM", param.DURUM);
                            dp.Add("@PROGRAMTIPI", param.PROGRAMTIPI);

                            await conn.ExecuteAsync("SP_CEP_ONAY_INSERT", dp, commandType: CommandType.StoredProcedure);

                            // Closed before the read-back; Dapper opens and closes a closed
                            // connection on its own for the following query.
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }

                            var msjResult = await GetMessageData(param.GUID, null, null);

                            // Sends to the CLIENTTOKEN stored with the record rather than to the
                            // DEVICEID used in the insert.
                            await _notificationService.SendNotification(msjResult[0], msjResult[0].CLIENTTOKEN);

                            Basarili("OK");
                        }
                        catch (Exception e)
                        {
                            if (conn.State == ConnectionState.Open)
                            {
                                conn.Close();
                            }

                            Hata(e.Message);
                        }
                    }
                    else
                    {
                        Hata("Kasaya Yetkilisi Mobil Uygulamadan Giriş Yapmamış.!");
                    }

                }
                else
                {
                    Hata("Yetkili Bulunamadı. Cep Onay Ayarlarını Kontrol Edin.!");
                }
            }
        }

        /// <summary>
        /// Follows the same single-recipient flow as SendMessage's non-broadcast path. Here the
        /// recipient comes from the department lookup, and branch and register are stored as empty
        /// strings.
        /// </summary>
        public async Task SendDepartmanMessage(MesajDepartmanRequest param)
        {
            DynamicParameters dp = new DynamicParameters();

            dp.Add("@DEPARTMANADI", param.DEPARTMAN);

            var yetkiliResult = await conn.QueryAsync<YetkiliResult>("SP_DEPARTMAN_YETKILI_LIST", dp, commandTimeout: 600, commandType: CommandType.StoredProcedure);
            if (yetkiliResult.ToList().Count > 0)
            {
                if (!string.IsNullOrEmpty(yetkiliResult.ToList()[0].DEVICEID))
                {
                    if (conn.State != ConnectionState.Open)
                    {
                        conn.Open();
                    }

                    try
                    {
                        dp = new DynamicParameters();

                        // FindSystemTimeZoneById throws if the host has no zone with this id;
                        // being inside the try, that is recorded as a Hata and nothing is
                        // inserted.
                        TimeZoneInfo turkeyZone = TimeZoneInfo.FindSystemTimeZoneById("Turkey Standard Time");
                        DateTimeOffset serverTime = DateTimeOffset.Now;

                        DateTimeOffset turkeyTime = System.TimeZoneInfo.ConvertTime(serverTime, turkeyZone);
                        DateTime date = DateTime.Parse(turkeyTime.ToString());

                        dp.Add("@GUID", param.GUID);
                        dp.Add("@KIMDEN", param.KIMDEN);
                        dp.Add("@KIME", yetkiliResult.ToList()[0].KULLANICIADI);
                        dp.Add("@SUBEADI", "");
                        dp.Add("@KASAKODU", "");
                        dp.Add("@TELEFON", yetkiliResult.ToList()[0].TELEFON);
                        dp.Add("@DEVICEID", yetkiliResult.ToList()[0].DEVICEID);
                        dp.Add("@MESAJ", param.MESAJ);
                        dp.Add("@MESAJTIPI", param.MESAJTIPI);
                        dp.Add("@DURUM", param.DURUM);
                        dp.Add("@PROGRAMTIPI", param.PROGRAMTIPI);

                        await conn.ExecuteAsync("SP_CEP_ONAY_INSERT", dp, commandType: CommandType.StoredProcedure);

                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }

                        var msjResult = await GetMessageData(param.GUID, null, null);

                        // Unlike the other send paths, the Message text returned by the
                        // notification service is recorded as the success note.
                        var sendStatus = await _notificationService.SendNotification(msjResult[0], msjResult[0].CLIENTTOKEN);

                        Basarili(sendStatus.Message);
                    }
                    catch (Exception e)
                    {
                        if (conn.State == ConnectionState.Open)
                        {
                            conn.Close();
                        }

                        Hata(e.Message);
                    }
                }
                else
                {
                    Hata("Departman Yetkilisi Mobil Uygulamadan Giriş Yapmamış.!");
                }

            }
            else
            {
                Hata("Departman Yetkilisi Kayitli Degil.!");
            }
        }

        /// <summary>
        /// Sends straight through the default FirebaseMessaging instance, bypassing both the
        /// database and the injected notification service. The returned message id is recorded as
        /// the Basarili note.
        /// </summary>
        public async Task SendNotification(SendNotificationRequest req)
        {
            try
            {
                Message message = new Message()
                {
                    Token = req.Token,
                    Notification = new FirebaseAdmin.Messaging.Notification
                    {
                        Title = req.Title,
                        Body = req.Body
                    },
                    Data = req.Data
                };

                string messageId = await FirebaseMessaging.DefaultInstance.SendAsync(message);

                Basarili(messageId);
            }
            catch (Exception e)
            {
                Hata(e.Message);
            }
        }

        /// <summary>
        /// Changes DURUM of the record keyed by GUID. OK is recorded whenever the procedure call
        /// returns without an exception.
        /// </summary>
        public async Task UpdateStatus(UpdateRequest param)
        {
            if (conn.State != ConnectionState.Open)
            {
                conn.Open();
            }
            try
            {
                DynamicParameters dp = new DynamicParameters();

                dp.Add("@GUID", param.GUID);
                dp.Add("@DURUM", param.DURUM);

                await conn.ExecuteAsync("SP_CEP_ONAY_UPDATE", dp, commandType: CommandType.StoredProcedure);

                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }

                Basarili("OK");
            }
            catch (Exception e)
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }

                Hata(e.Message);
            }
        }

    }
}
