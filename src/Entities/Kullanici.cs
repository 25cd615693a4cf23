/*
 * Plain data holder with an integer id and the string properties kullaniciKodu and sifre.
 */
namespace SellaZo.Entities
{
    public class Kullanici
    {
       public int id  { get; set; }
       
       public string kullaniciKodu { get; set; }
       public string sifre { get; set; }
    }
}
