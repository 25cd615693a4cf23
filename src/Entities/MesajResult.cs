/*
 * Carries a single string DURUM, which stays null unless set.
 */
using Dapper;

namespace SellaZo.Entities
{
    public class MesajResult
    {
        public string DURUM { get; set; }
    }
}
