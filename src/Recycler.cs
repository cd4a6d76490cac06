/// <summary>
/// A pooled entry: target is the object it holds, for example a HUDComponent.
/// </summary>
public class Recycler
{
	public object target;
}
