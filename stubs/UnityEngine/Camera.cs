// Stand-in for Unity's Camera, written for this project; not Unity's code. Nothing is drawn; the
// camera converts between world, viewport and screen points. It looks along its transform's +z;
// camera space is the inverse rotation applied to (world - position), ignoring scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] bool m_Orthographic;
		[SerializeField] float m_OrthographicSize = 5f;
		[SerializeField] float m_FieldOfView = 60f;
		[SerializeField] int m_CullingMask = -1;
		[SerializeField] RenderTexture m_TargetTexture;

		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		internal const float nearClipPlane = 0.3f, farClipPlane = 1000f;
		/// <summary>The layers the camera sees, one bit each; -1 is every layer.</summary>
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public RenderTexture targetTexture { get { return m_TargetTexture; } set { m_TargetTexture = value; } }
		float aspect { get { return Screen.width / (float)Screen.height; } }

		/// <summary>There is nothing to draw.</summary>
		public void Render()
		{
		}

		/// <summary>The first enabled camera on a live object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Simulation.Live<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = Simulation.Live<Camera>();
				list.RemoveAll(c => !c.enabled);
				return list.ToArray();
			}
		}

		/// <summary>Half the view's height at a distance in front of the camera.</summary>
		float HalfHeight(float distance)
		{
			return m_Orthographic ? m_OrthographicSize : distance * (float)Math.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(c.z);
			return new Vector3(c.x / (2f * h * aspect) + 0.5f, c.y / (2f * h) + 0.5f, c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeight(position.z);
			Vector3 c = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * c;
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}
	}
}
