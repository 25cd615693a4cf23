using System.Data;
using Microsoft.Extensions.Configuration;

namespace SellaZo.Servis
{
    /// <summary>
    /// Nothing calls a member of this service yet.
    /// </summary>
    public class SubeServis : ServisTemel
    {
        public SubeServis(UnitOfWork u, IConfiguration config, IDbConnection connection)
            : base(u, config, connection)
        {
        }
    }
}
