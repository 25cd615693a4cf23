/*
 * Base for the API controllers. It keeps the injected UnitOfWork for subclasses as _u and offers
 * four IslemYap overloads. Each overload passes a delegate on to IslemServis.IslemYap, so an
 * action's outcome comes back wrapped as IslemSonucu.
 */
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

        /// <summary>
        /// The two Task overloads cover delegates that return Task&lt;T&gt; or Task. The two below
        /// cover a plain value or an Action and return IslemSonucu without awaiting.
        /// </summary>
        protected async Task<IslemSonucu<T>> IslemYap<T>(Func<Task<T>> func)
        {
            return await _u.IslemServis.IslemYap(async () =>
            {
                return await func();
            });
        }

        protected async Task<IslemSonucu> IslemYap(Func<Task> func)
        {
            return await _u.IslemServis.IslemYap(async () =>
            {
                await func();
            });
        }

        protected IslemSonucu<T> IslemYap<T>(Func<T> func)
        {
            return _u.IslemServis.IslemYap(() =>
            {
                return func();
            });
        }

        protected IslemSonucu IslemYap(Action func)
        {
            return _u.IslemServis.IslemYap(() =>
            {
                func();
            });
        }
    }
}
