namespace NodeSys
{
	/// <summary>
	/// What a node can be linked as, and what a list accepts. NONE (the default) means no link is
	/// being made. Saved as a number in node files, so new kinds go at the end.
	/// </summary>
	public enum NodeLinkType
	{
		NONE = 0,
		ANY,
		NODE,
		NODE_LIST,
		ANIM_NODE
	}
}
