// Stand-in for the Unity engine's SkinnedMeshRenderer (UnityEngine): holds its mesh, bones and root bone. No
// skinning is computed.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		private Transform[] m_Bones = new Transform[0];

		public Mesh sharedMesh { get; set; }

		public Transform[] bones
		{
			get { return m_Bones != null ? (Transform[])m_Bones.Clone() : new Transform[0]; }
			set { m_Bones = value != null ? (Transform[])value.Clone() : new Transform[0]; }
		}

		public Transform rootBone { get; set; }

		public bool updateWhenOffscreen { get; set; }

		internal override Mesh RenderedMesh
		{
			get { return sharedMesh; }
		}
	}
}
