/// <summary>
/// Contract for types that expose a parameterless Reset method returning nothing.
/// </summary>
public interface Resettable
{
	void Reset();
}
