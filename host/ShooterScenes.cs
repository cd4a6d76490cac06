// Scenes StoryMode and EndlessMode: camera, grid of slots, walls, the gun and the element prefabs.
// One world unit is one slot; the orthographic camera shows 6 x 10 units.
using UnityEngine;

namespace GameHost
{
	static class ShooterScenes
	{
		public static void BuildStoryMode()
		{
			// Both modes share BuildLevel; story mode uses StoryGridController, endless mode the
			// plain GridController plus a score keeper.
			BuildLevel(Make.Obj("Grid").AddComponent<StoryGridController>());
		}

		public static void BuildEndlessMode()
		{
			BuildLevel(Make.Obj("Grid").AddComponent<GridController>());
			ScoreController score = Make.Obj("Score").AddComponent<ScoreController>();
			// The score label is linked only when an object named InGameScore already exists;
			// otherwise scoreLabel stays unset.
			GameObject label = GameObject.Find("InGameScore");
			if (label != null)
				score.scoreLabel = label.GetComponent<UILabel>();
		}

		static void BuildLevel(GridController grid)
		{
			Make.Camera("Main Camera", null, false, "MainCamera");
			grid.gridSlotPrefab = SlotPrefab();
			grid.gridHeight = 13;
			grid.gridWidth = 5;
			grid.fillHeight = 5;
			grid.alignGrid = true;
			grid.stepX = 1f;
			grid.stepY = 0.75f;
			grid.finishLine = Make.Obj("FinishLine", null, 0, -10).transform;

			GameObject top = Make.Obj("BorderTop");
			top.tag = DB.TAG_WALL;
			// The top border is a wall-tagged box 10 wide and 1 high.
			top.AddComponent<BoxCollider2D>().size = new Vector2(10, 1);
			Transform walls = Make.Obj("Walls").transform;
			Wall(walls, "WallLeft", -1);
			Wall(walls, "WallRight", 1);

			GunController gun = Make.Obj("Gun").AddComponent<GunController>();
			gun.bulletsParent = Make.Obj("Bullets", gun.transform).transform;
			gun.bulletPoolCount = 3;
			gun.stepX = 0.6f;

			Data data = Make.Obj("Data").AddComponent<Data>();
			string[] names = System.Enum.GetNames(typeof(kGridElementID));
			data.elementPrefab = new GameObject[names.Length];
			// Prefab i gets id (kGridElementID)i, so the array is indexed by id as long as the
			// enum's values run 0, 1, 2 in order.
			for (int i = 0; i < names.Length; i++)
				data.elementPrefab[i] = Element<Meme>(names[i], (kGridElementID)i).gameObject;
			data.luckyElementPrefab = new GameObject[DB.USE_MEMES_MAX];
			// Lucky variants exist only for the first DB.USE_MEMES_MAX ids; each is named Lucky
			// plus the id's name, scores with modifier 2 and carries a Sparkles particle child.
			for (int i = 0; i < DB.USE_MEMES_MAX; i++)
			{
				LuckyMeme lucky = Element<LuckyMeme>("Lucky" + names[i], (kGridElementID)i);
				lucky.scoreModifier = 2f;
				lucky.pSystem = Make.Obj("Sparkles", lucky.transform).AddComponent<ParticleSystem>();
				data.luckyElementPrefab[i] = lucky.gameObject;
			}
			// The win stone reuses the ForeverAlone id but is a WinStone with its own WinStone
			// art.
			data.winElement = Element<WinStone>("WinStone", kGridElementID.ForeverAlone).gameObject;

			GameObject bullet = Make.Prefab("Bullet");
			bullet.tag = DB.TAG_BULLET;
			bullet.AddComponent<Bullet>();
			// The bullet prefab is kinematic, and its collider of radius 0.4 starts switched off.
			bullet.AddComponent<Rigidbody2D>().isKinematic = true;
			CircleCollider2D shot = bullet.AddComponent<CircleCollider2D>();
			shot.radius = 0.4f;
			shot.enabled = false;
			data.bullet = bullet;
		}

		static GameObject SlotPrefab()
		{
			GameObject slot = Make.Prefab("GridSlot");
			slot.tag = DB.TAG_SLOT;
			GridSlot gridSlot = slot.AddComponent<GridSlot>();
			gridSlot.circleCollider = slot.AddComponent<CircleCollider2D>();
			// Slot colliders have radius 0.45, just under half of a one-unit slot.
			gridSlot.circleCollider.radius = 0.45f;
			return slot;
		}

		static void Wall(Transform parent, string name, float side)
		{
			GameObject go = Make.Obj(name, parent, side);
			go.tag = DB.TAG_WALL;
			// Each wall is a wall-tagged box 0.2 wide and 20 high, has reposition set, and carries
			// a sparks particle child.
			go.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 20f);
			Wall wall = go.AddComponent<Wall>();
			wall.reposition = true;
			wall.pSystem = Make.Obj(name + "Sparks", go.transform).AddComponent<ParticleSystem>();
		}

		static T Element<T>(string name, kGridElementID id) where T : GridElement
		{
			GameObject go = Make.Prefab(name);
			// Art is looked up by the prefab name, and that sprite name is what show prints for an
			// element.
			go.AddComponent<SpriteRenderer>().sprite = Make.Art(name);
			T element = go.AddComponent<T>();
			element.id = id;
			return element;
		}
	}
}
