/// <summary>
/// Lets a Nullable reference be tested as a bool: true when not null.
/// </summary>
public class Nullable
{
	public static implicit operator bool(Nullable o)
	{
		return o != null;
	}
}
