using System.Collections.Generic;

/// <summary>
/// A pool of Recyclers. Freed ones are handed out again before CreateObject is asked for a new one.
/// </summary>
public class ObjectRecycler
{
	public delegate void CreateObjectDelegate(ref Recycler recycler);
	
	/// <summary>
	/// Raised when no freed Recycler is left; the handler sets recycler to the new one.
	/// </summary>
	public event CreateObjectDelegate CreateObject;
	
	private Stack<Recycler> freeObjects = new Stack<Recycler>();
	
	/// <summary>
	/// The last freed Recycler, or a new one from CreateObject. Null when neither is there.
	/// </summary>
	public Recycler nextFree
	{
		get
		{
			if(freeObjects.Count > 0)
				return freeObjects.Pop();
			
			Recycler recycler = null;
			if(CreateObject != null)
				CreateObject(ref recycler);
			
			return recycler;
		}
	}
	
	/// <summary>
	/// Puts recycler back to be handed out again; freeing the same one twice keeps it once.
	/// </summary>
	public void FreeObject(Recycler recycler)
	{
		if(recycler != null && !freeObjects.Contains(recycler))
			freeObjects.Push(recycler);
	}
}
