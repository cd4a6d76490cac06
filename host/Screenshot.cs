// The `show` command: prints what the screen holds, since there is no renderer.
using System.Linq;
using System.Text;
using UnityEngine;

namespace GameHost
{
	static class Screenshot
	{
		static string Flat(string text)
		{
			// Keeps a multi-line label on one output line, so A and B on two lines print as A | B.
			return text.Replace("\n", " | ");
		}

		/// <summary>
		/// Prints one line per thing in a fixed order: scene, active views, menus, popup buttons,
		/// visible labels and sprites, characters and loose items, grid rows, then the gun's queue.
		/// </summary>
		public static void Show()
		{
			EngineHost.Output("scene: " + Application.loadedLevelName);
			if (MenuController.instance != null)
				foreach (MenuController.View v in MenuController.instance.viewsArray)
					if (v.obj != null && v.obj.activeInHierarchy)
						EngineHost.Output("view " + v.index + ": " + v.obj.name);
			foreach (UIView v in Object.FindObjectsOfType<UIView>())
				EngineHost.Output("menu: " + v.menu);
			if (NativePopup.isOpen)
				EngineHost.Output("popup: " + string.Join(" / ", NativePopup.buttons));
			foreach (GameObject go in EngineHost.Objects().Where(o => o.activeInHierarchy))
			{
				foreach (UILabel l in go.GetComponents<UILabel>())
					if (Visible(l) && l.text != string.Empty)
						EngineHost.Output("label " + go.name + ": " + Flat(l.text));
				foreach (UISprite s in go.GetComponents<UISprite>())
					if (Visible(s) && !string.IsNullOrEmpty(s.spriteName) && s.spriteName != "Button")
						EngineHost.Output("sprite " + go.name + ": " + s.spriteName);
			}
			foreach (ActiveObject a in Object.FindObjectsOfType<ActiveObject>())
				if (a is Player || a is NPC)
					EngineHost.Output(a.objectName + " at " + a.transform.position + ", health " + a.GetStat(kStat.StatHealthPoints).ToString("0.#"));
				else if (a is Item && a.transform.parent == null)
					EngineHost.Output("item " + a.objectName + " lying at " + a.transform.position);
			GridController grid = GridController.instance;
			if (grid != null && grid.gameObject.activeInHierarchy && grid.gSlots != null)
				for (int v = 0; v < grid.gSlots.Length; v++)
				{
					// Row numbers have two digits, so row 3 prints as grid 03.
					StringBuilder row = new StringBuilder("grid " + v.ToString("00") + ":");
					// Slots print from the row's last to its first; a missing or empty slot, or
					// one without an element, shows as a dot.
					foreach (GridSlot slot in Enumerable.Reverse(grid.gSlots[v]))
						row.Append(' ').Append(slot == null || slot.isEmpty || slot.gridElement == null ? "." : ElementName(slot.gridElement));
					EngineHost.Output(row.ToString());
				}
			if (GunController.instance != null && GunController.instance.gameObject.activeInHierarchy)
			{
				StringBuilder queue = new StringBuilder("gun:");
				// Bullets print in the order GetComponentsInChildren finds them under
				// bulletsParent.
				foreach (Bullet b in GunController.instance.bulletsParent.GetComponentsInChildren<Bullet>())
					queue.Append(' ').Append(ElementName(b.gridElement));
				EngineHost.Output(queue.ToString());
			}
		}

		/// <summary>On, not transparent, and in no transparent panel.</summary>
		static bool Visible(UIWidget w)
		{
			if (!w.enabled || w.alpha <= 0f)
				return false;
			// Walks from the widget up to the root, because a panel faded to alpha 0 anywhere
			// above hides it.
			for (Transform t = w.transform; t != null; t = t.parent)
			{
				UIPanel panel = t.GetComponent<UIPanel>();
				if (panel != null && panel.alpha <= 0f)
					return false;
			}
			return true;
		}

		static string ElementName(GridElement e)
		{
			SpriteRenderer r = e.GetComponent<SpriteRenderer>();
			// Uses the sprite's name when there is one, else the element's id.
			return r != null && r.sprite != null ? r.sprite.name : e.id.ToString();
		}
	}
}
