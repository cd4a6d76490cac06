/*
 * Entity that marks itself as a projectile on Awake and holds minimum damage, maximum damage and
 * move speed, all unserialized fields that start at 0 until set through their properties.
 */
using UnityEngine;

public class Projectile : Entity, IProjectile
{
														// Private variables
	private float _maximumDamage;
	private float _minimumDamage;
	private float _moveSpeed;
	
														// Constructors
	
	protected override void Awake()
	{
		base.Awake();

		entityType = kEntityType.EntityTypeProjectile;
	}
	
														// Public methods
	
                                    // Interface: IProjectile
	public float maximumDamage
	{
		set { _maximumDamage = value; }
		get { return _maximumDamage; }
	}
	public float minimumDamage
	{
		set { _minimumDamage = value; }
		get { return _minimumDamage; }
	}	
	
	public float moveSpeed
	{
		set { _moveSpeed = value; }
		get { return _moveSpeed; }
	}
                                    // Interface: IProjectile (end)
}
