/*
 * Gives access to the application's services by resolving each one from the injected
 * IServiceProvider on every property read, with no caching here.
 */
using System;
using SellaZo.Islemci;
using SellaZo.Servis;
using SoldeLia.Servis;
using Microsoft.Extensions.DependencyInjection;

namespace SellaZo.Servis
{
    public class UnitOfWork: IServis, IDisposable
    {
        public UnitOfWork(IServiceProvider provider)
        {
            Provider = provider;
        }

        public IslemServis IslemServis => ServisGetir<IslemServis>();
        public KullaniciServis KullaniciServis => ServisGetir<KullaniciServis>();
        public JwtTokenServis JwtTokenServis => ServisGetir<JwtTokenServis>();
        public MesajServis MesajServis => ServisGetir<MesajServis>();
        public LoginServis LoginServis => ServisGetir<LoginServis>();
        public KasaServis KasaServis => ServisGetir<KasaServis>();
        public SubeServis SubeServis => ServisGetir<SubeServis>();
        public DepartmanServis DepartmanServis => ServisGetir<DepartmanServis>();
        public YetkiServis YetkiServis => ServisGetir<YetkiServis>();
        /// <summary>
        /// Resolves the concrete NotificationService type, so this stays null if only the
        /// INotificationService interface is registered.
        /// </summary>
        public INotificationService NotificationService => ServisGetir<NotificationService>();

        private IServiceProvider Provider { get; }

        /// <summary>
        /// GetService returns null for an unregistered type rather than throwing, so any of these
        /// properties can be null.
        /// </summary>
        private T ServisGetir<T>()
        {
            return Provider.GetService<T>();
        }

        public void Dispose()
        {
            Console.WriteLine("Disposing");
        }
    }
}
