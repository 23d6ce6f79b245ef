namespace NodeSys
{
	/// <summary>
	/// The kind of a node panel. Saved as a number in node files, so new kinds go at the end.
	/// </summary>
	public enum NodeType
	{
		NODE = 0,
		NODE_LIST,
		BOX,
		EMPTY
	}
}
