/*
 * Base component holding an entity type, set only by subclasses in their Awake overrides, and an
 * inspector-serialized name exposed as objectName.
 */
using UnityEngine;

public class Entity : MonoBehaviour, IEntity
{
														// Private variables
	private kEntityType _entityType;
	
	[SerializeField]
	private string _name;
	
														// Public methods
    
    protected virtual void Awake()
    {
        
    }
    
                                    // Interface: IEntity
	public kEntityType entityType
	{
		get { return _entityType; }
		// The protected setter leaves the type at the enum's default for a plain Entity.
		protected set { _entityType = value; }	
	}
	
	public string objectName
	{
		get { return _name; }
		set { _name = value; }
	}
                                    // Interface: IEntity (end)
	
}
