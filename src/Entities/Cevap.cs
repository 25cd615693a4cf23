namespace SellaZo.Entities
{
    /// <summary>
    /// Wraps a single answer, such as the token that GirisController returns.
    /// </summary>
    public class Cevap<T>
    {
        public Cevap(T sonuc)
        {
            Sonuc = sonuc;
        }

        public T Sonuc { get; set; }
    }
}
