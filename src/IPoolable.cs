/// <summary>
/// A pooled component that returns its object to ObjectPoolManager.
/// </summary>
public interface IPoolable
{
	void unspawn();
}
