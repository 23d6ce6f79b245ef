// Stand-in for Krabl Mesh's processor base (KrablMesh.Processor): one step of a mesh processing
// program, an editor-tool asset that keeps its settings and turns a mesh into a new one.
using UnityEngine;

namespace KrablMesh
{
	public abstract class Processor : ScriptableObject
	{
		/// <summary>Returns the processed mesh; the input mesh is left as it was.</summary>
		public abstract Mesh Process(Mesh input);
	}
}
