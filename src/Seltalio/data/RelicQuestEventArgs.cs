namespace Seltalio.data
{
	using System;

	//Let's test the new system.  See how it goes.
	[Serializable]
	public class RelicQuestEventArgs : QuestEventArgs 
	{
		public Relic relic;
		public enum RelicQuestEventAction {Deliver, RelicEquipped, TARGET}
		public RelicQuestEventAction relicQuestEventAction;

		public RelicQuestEventArgs(Relic relic, RelicQuestEventAction relicQuestEventAction)
		{
			this.relic = relic;
			this.relicQuestEventAction = relicQuestEventAction;
		}

		/// <summary>
		/// This always returns anywhere. There is no setter override, so setting falls to the base,
		/// which only rejects null.
		/// </summary>
		public override Location questEventLocation
		{
			get
			{
				return Location.anywhere;
			}
		}
		
		public override string eventAction
		{
			get
			{
				return relicQuestEventAction.ToString();
			}
		}

		protected override int CompareToValues (QuestEventArgs other)
		{
			int returnVal = base.CompareToValues(other);
			//Play a bet on the idea that if I'm NULL
			//the base failed to compare as equal as well.
			//Thus if I'm here then assume the other isn't NULL
			//or other failure conditions.
			if(returnVal == 0 && other is RelicQuestEventArgs)
			{
				RelicQuestEventArgs otherComparer = (RelicQuestEventArgs)other;
				
				
				// Equals is called on this.relic, so it must be non-null.
				bool compareSuccess = this.relic.Equals(otherComparer.relic);
				bool actionSuccess = this.relicQuestEventAction == otherComparer.relicQuestEventAction;

				if(compareSuccess && actionSuccess)
				{
					returnVal = 0;
				}
				else
				{
					returnVal = -1;
				}
			}
			
			return returnVal;
		}
	}
}
