using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using SellaZo.Servis;
using SellaZo.Islemci;
using Microsoft.AspNetCore.Authorization;

namespace SellaZo.Controllers
{
    public abstract class SellaZoControllerTemel : ControllerBase
    {
        protected readonly UnitOfWork _u;
        public SellaZoControllerTemel(UnitOfWork u)
        {
            _u = u;
        }

        protected async Task<IslemSonucu<T>> IslemYap<T>(Func<Task<T>> func)
        {
            IslemSonucu<T> sonuc = await _u.IslemServis.IslemYap(async () =>
            {
                return await func();
            });

            return sonuc;
        }

        protected async Task<IslemSonucu> IslemYap(Func<Task> func)
        {
            IslemSonucu sonuc = await _u.IslemServis.IslemYap(async () =>
            {
                await func();
            });

            return sonuc;
        }

        protected IslemSonucu<T> IslemYap<T>(Func<T> func)
        {
            IslemSonucu<T> sonuc = _u.IslemServis.IslemYap(() =>
            {
                return func();
            });

            return sonuc;
        }

        protected IslemSonucu IslemYap(Action func)
        {
            IslemSonucu sonuc = _u.IslemServis.IslemYap(() =>
            {
                func();
            });

            return sonuc;
        }
    }
}
