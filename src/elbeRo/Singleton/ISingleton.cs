namespace elbeRo.Singleton
{
    /// <summary>
    /// Marks a type that has a single instance, reached through a static Instance.
    /// </summary>
    public interface ISingleton
    {
    }
}
