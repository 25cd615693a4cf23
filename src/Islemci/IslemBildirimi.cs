/*
 * Holds one notification as a kind plus a message text; the message-only constructor leaves the
 * kind at the enum's default value.
 */
namespace SellaZo.Islemci
{
    public class IslemBildirimi
    {
        public IslemBildirimi(IslemBildirimTipi bildirimTipi, string mesaj)
        {
            Tip = bildirimTipi;
            Mesaj = mesaj;
        }
        public IslemBildirimi(string mesaj)
        {
            Mesaj = mesaj;
        }

        public IslemBildirimTipi Tip { get; set; }

        public string Mesaj { get; set; }
    }
}
