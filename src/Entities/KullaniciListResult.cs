/*
 * Wraps a list of LoginResult records in one kullanicilar property, which stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace SellaZo.Entities
{
    public class KullaniciListResult
    {
        public List<LoginResult> kullanicilar { get; set; }
    }
}
