// Small helpers the scene builders share: objects, prefabs (templates that never wake), NGUI widgets
// on the UI layer, and blank placeholder art.
using UnityEngine;

namespace GameHost
{
	static class Make
	{
		public const int UiLayer = 8;

		public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
		{
			GameObject go = new GameObject(name);
			if (parent != null)
			{
				go.transform.parent = parent;
				go.layer = parent.gameObject.layer;
			}
			go.transform.localPosition = new Vector3(x, y, z);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			return go;
		}

		public static GameObject Prefab(string name)
		{
			return EngineHost.CreateTemplate(name);
		}

		/// <summary>An object on the UI layer, placed in pixels from the screen centre.</summary>
		public static GameObject Ui(string name, Transform parent, float x = 0f, float y = 0f)
		{
			GameObject go = Obj(name, parent, x, y);
			go.layer = UiLayer;
			return go;
		}

		public static UILabel Label(string name, Transform parent, float x, float y, string text = "")
		{
			UILabel label = Ui(name, parent, x, y).AddComponent<UILabel>();
			label.text = text;
			return label;
		}

		public static UISprite Sprite(string name, Transform parent, float x, float y, string spriteName, int width = 100, int height = 100)
		{
			UISprite sprite = Ui(name, parent, x, y).AddComponent<UISprite>();
			sprite.spriteName = spriteName;
			sprite.width = width;
			sprite.height = height;
			return sprite;
		}

		/// <summary>A button: a sprite with a caption and the given script.</summary>
		public static T Button<T>(string name, Transform parent, float x, float y, string caption = null) where T : Component
		{
			UISprite sprite = Sprite(name, parent, x, y, "Button");
			if (caption != null)
				Label(name + "Label", sprite.transform, 0, 0, caption);
			return sprite.gameObject.AddComponent<T>();
		}

		/// <summary>Missing art is a blank placeholder named after what it shows.</summary>
		public static Sprite Art(string name)
		{
			Sprite s = UnityEngine.Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f));
			s.name = name;
			return s;
		}

		public static Camera Camera(string name, Transform parent, bool ui, string tag = "Untagged")
		{
			GameObject go = Obj(name, parent, 0f, 0f, -10f);
			go.tag = tag;
			Camera cam = go.AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = ui ? Screen.height / 2f : 5f;
			cam.cullingMask = ui ? 1 << UiLayer : ~(1 << UiLayer);
			if (ui)
				go.layer = UiLayer;
			return cam;
		}
	}
}
