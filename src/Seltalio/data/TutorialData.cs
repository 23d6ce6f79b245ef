namespace Seltalio.data
{
	public static class TutorialData
	{
		/// <summary>
		/// Story names of the tutorials, as values of TutorialManager.TutorialId.
		/// </summary>
		public static class TutorialIdentifier
		{
			/// <summary>
			/// The first tutorial of act 1 teaches combat.
			/// </summary>
			public const TutorialManager.TutorialId Act1Tutorial1 = TutorialManager.TutorialId.Combat;
		}
	}
}
