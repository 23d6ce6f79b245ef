// Stand-in for the Unity engine's Gizmos (UnityEngine): editor drawing aids; draws nothing, holds colour and matrix.
namespace UnityEngine
{
	/// <summary>
	/// Holds colour and matrix, white and identity at start; every draw call is empty.
	/// </summary>
	public static class Gizmos
	{
		static Gizmos()
		{
			color = Color.white;
			matrix = Matrix4x4.identity;
		}

		public static Color color { get; set; }

		public static Matrix4x4 matrix { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawIcon(Vector3 center, string name)
		{
		}

		public static void DrawIcon(Vector3 center, string name, bool allowScaling)
		{
		}

		public static void DrawMesh(Mesh mesh)
		{
		}

		public static void DrawMesh(Mesh mesh, Vector3 position)
		{
		}
	}
}
