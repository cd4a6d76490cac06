// Helpers for the bubble-shooter tests: lay out pieces, load the gun and aim at a slot.
using System.Linq;
using GameHost;
using UnityEngine;

public abstract class ShooterTest : GameTest
{
	protected static GridController Grid
	{
		get { return GridController.instance; }
	}

	protected static GridSlot Slot(int v, int h)
	{
		// Slots are indexed by row v first, then by position h within that row; rows have their
		// own lengths, so h must stay below gSlots[v].Length.
		return Grid.gSlots[v][h];
	}

	protected static GridElement Make(kGridElementID id, Transform parent)
	{
		// The element is built from the prefab that Data returns for the id, then placed at zero
		// local position and unit scale so it sits exactly on its parent.
		GameObject go = (GameObject)Object.Instantiate(Data.instance.GetElementOfType(id));
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go.GetComponent<GridElement>();
	}

	protected static void Put(int v, int h, kGridElementID id)
	{
		GridSlot slot = Slot(v, h);
		// Any element already in the slot is destroyed first, so Put replaces it rather than
		// stacking a second one.
		if (slot.gridElement != null)
			Object.Destroy(slot.gridElement.gameObject);
		slot.ActivateWithElement(Make(id, slot.transform));
	}

	protected static void Fill(int fromRow, int toRow, kGridElementID id)
	{
		for (int v = fromRow; v <= toRow; v++)
			for (int h = 0; h < Grid.gSlots[v].Length; h++)
				Put(v, h, id);
	}

	/// <summary>The bullet in the gun's firing place.</summary>
	protected static Bullet Loaded()
	{
		Transform gun = GunController.instance.bulletsParent;
		// The bullet nearest the parent's origin counts as the loaded one; First throws if the gun
		// holds no bullet.
		return gun.GetComponentsInChildren<Bullet>().OrderBy(b => b.transform.localPosition.sqrMagnitude).First();
	}

	protected static GridElement Load(kGridElementID id)
	{
		Bullet bullet = Loaded();
		// Only the bullet's element is swapped; the bullet object itself stays in place.
		Object.Destroy(bullet.gridElement.gameObject);
		bullet.gridElement = Make(id, bullet.transform);
		return bullet.gridElement;
	}

	protected void ShootAt(int v, int h)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(Slot(v, h).transform.position);
		// Coordinates use the invariant culture so the command always has a dot as the decimal
		// separator; the 1.5 s wait gives the shot time to land.
		Run("tap " + p.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + p.y.ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 1.5");
	}

	protected static GridSlot WinStoneSlot()
	{
		// Returns null when no slot holds a WinStone.
		return Grid.gSlots.SelectMany(row => row).FirstOrDefault(s => s.gridElement is WinStone);
	}
}
