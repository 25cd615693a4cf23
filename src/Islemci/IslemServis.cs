/*
 * Runs a caller's delegate inside a try/catch and wraps the outcome in an IslemSonucu. Any
 * exception sets the failed flag and becomes a Hata notification. Every IslemYap overload and the
 * Basarili/Uyari/Hata/Bilgi helpers write into the one Bildirimler list on this instance. That
 * means notifications added by other code before or during the call come back with the result.
 * Each result holds a reference to that same list rather than a copy, so entries added later also
 * appear in results already returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SellaZo.Servis;

namespace SellaZo.Islemci
{
    public class IslemServis: IServis
    {
        /// <summary>
        /// Shared by all overloads and helpers; code here only adds entries and never removes them.
        /// </summary>
        public List<IslemBildirimi> Bildirimler { get; set; } = new List<IslemBildirimi>();

        /// <summary>
        /// On an exception, Sonuc stays default(T) and Basarili becomes false. Example: func throws
        /// with message "timeout", so the result has Basarili false, Sonuc null for a reference T,
        /// and a list ending with (Hata, "timeout").
        /// </summary>
        public async Task<IslemSonucu<T>> IslemYap<T>(Func<Task<T>> func)
        {
            var sonuc = new IslemSonucu<T>();
            try
            {
                sonuc.Sonuc = await func.Invoke();
            }
            catch (Exception e)
            {
                sonuc.Basarili = false;
                Hata(e.Message);
            }

            sonuc.Bildirimler = Bildirimler;

            return sonuc;
        }

        /// <summary>
        /// Same flow for work with no return value, so only the flag and the notifications carry
        /// the outcome.
        /// </summary>
        public async Task<IslemSonucu> IslemYap(Func<Task> func)
        {
            var sonuc = new IslemSonucu();
            try
            {
                await func.Invoke();
            }
            catch (Exception e)
            {
                sonuc.Basarili = false;
                Hata(e.Message);
            }

            sonuc.Bildirimler = Bildirimler;
            return sonuc;
        }

        public IslemSonucu<T> IslemYap<T>(Func<T> func)
        {
            IslemSonucu<T> sonuc = new IslemSonucu<T>();
            try
            {
                sonuc.Sonuc = func.Invoke();
            }
            catch (Exception e)
            {
                sonuc.Basarili = false;
                Hata(e.Message);
            }
            sonuc.Bildirimler = Bildirimler;
            return sonuc;

        }

        public IslemSonucu IslemYap(Action func)
        {
            var sonuc = new IslemSonucu();
            try
            {
                func.Invoke();
            }
            catch (Exception e)
            {
                sonuc.Basarili = false;
                Hata(e.Message);
            }

            sonuc.Bildirimler = Bildirimler;
            return sonuc;
        }

        private void SonucIsle()
        {
        }

        public void Basarili(string mesaj)
        {
            Bildirimler.Add(new IslemBildirimi(IslemBildirimTipi.Basarili, mesaj));
        }

        public void Uyari(string mesaj)
        {
            Bildirimler.Add(new IslemBildirimi(IslemBildirimTipi.Uyari, mesaj));
        }
        public void Hata(string mesaj)
        {
            Bildirimler.Add(new IslemBildirimi(IslemBildirimTipi.Hata, mesaj));
        }

        public void Bilgi(string mesaj)
        {
            Bildirimler.Add(new IslemBildirimi(IslemBildirimTipi.Bilgi, mesaj));
        }
    }

    /// <summary>
    /// Basarili starts true and is set false only by a caught exception, so work that records a
    /// Hata without throwing still reports success.
    /// </summary>
    public class IslemSonucu
    {
        public List<IslemBildirimi> Bildirimler { get; set; }

        public bool Basarili { get; set; } = true;
    }

    public class IslemSonucu<T> : IslemSonucu
    {
        public T Sonuc { get; set; }

    }
}
