namespace elbeRo.Pooling
{
    /// <summary>
    /// A plain object kept by ObjectPoolManager; it resets itself when returned.
    /// </summary>
    public interface IPoolObject
    {
        void OnReturnedToPool();
    }
}
