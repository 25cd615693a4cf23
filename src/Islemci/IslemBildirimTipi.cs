namespace SellaZo.Islemci
{
    public enum IslemBildirimTipi
    {
        Basarili,
        Uyari,
        Hata,
        Bilgi
    }
}
