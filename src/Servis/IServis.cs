namespace SellaZo.Servis
{
    /// <summary>
    /// Marks the services that UnitOfWork hands out.
    /// </summary>
    public interface IServis
    {
    }
}
