// Stand-in for Krabl Mesh's KMProcessorProgram: an editor-tool asset holding a list of processors
// that Process runs in order, each on the previous one's result.
using System;
using UnityEngine;

public class KMProcessorProgram : ScriptableObject
{
	public KrablMesh.Processor[] processors = new KrablMesh.Processor[0];

	/// <summary>progress, when given, hears each processor's name and the share of the program done before it.</summary>
	public Mesh Process(Mesh input, Action<string, float> progress)
	{
		Mesh mesh = input;
		int count = processors == null ? 0 : processors.Length;
		for (int i = 0; i < count; i++)
		{
			KrablMesh.Processor processor = processors[i];
			if (processor == null)
			{
				continue;
			}
			if (progress != null)
			{
				progress(processor.GetType().Name, (float)i / count);
			}
			mesh = processor.Process(mesh);
		}
		if (progress != null)
		{
			progress("Done", 1f);
		}
		return mesh;
	}
}
