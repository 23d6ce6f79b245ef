using System.Collections.Generic;

namespace Seltalio.data
{
	/// <summary>
	/// The hero's potion bottles, kept in the player profile. A new profile gets one empty bottle,
	/// a locked one that hard currency unlocks, and a disabled one that is offered (locked) once
	/// that lock is broken.
	/// </summary>
	public class PotionManager
	{
		private const int POTION_COUNT = 3;

		private readonly PlayerProfile _profile;

		public PotionManager()
		{
			_profile = Hero.playerProfile;
			if (_profile.potions == null)
			{
				_profile.potions = new List<Potion>(POTION_COUNT);
			}
			while (_profile.potions.Count < POTION_COUNT)
			{
				int index = _profile.potions.Count;
				_profile.potions.Add(new Potion(index == 0 ? Potion.PotionState.Empty : index == 1 ? Potion.PotionState.Locked : Potion.PotionState.Disabled));
			}

			foreach (Potion potion in potions)
			{
				potion.onPotionStateChanged += HandlePotionStateChanged;
			}
		}

		/// <summary>
		/// The profile's own list, in bottle order.
		/// </summary>
		public List<Potion> potions
		{
			get { return _profile.potions; }
		}

		public bool HasFullPotion()
		{
			return potions.Exists(potion => potion.CanConsume());
		}

		public int GetNumberOfFullPotions()
		{
			return potions.FindAll(potion => potion.state == Potion.PotionState.Full).Count;
		}

		/// <summary>
		/// Bottles that still have to be bought: locked ones and disabled ones not offered yet.
		/// </summary>
		public int GetNumberOfLockedPotions()
		{
			return potions.FindAll(potion => potion.state == Potion.PotionState.Locked || potion.state == Potion.PotionState.Disabled).Count;
		}

		public bool IsBrewing()
		{
			return potions.Exists(potion => potion.state == Potion.PotionState.Brewing);
		}

		/// <summary>
		/// Restarts the timers of the brews saved in the profile; a brew whose end time has passed
		/// finishes at once.
		/// </summary>
		public void RestoreBrewing()
		{
			foreach (Potion potion in potions)
			{
				if (potion.state == Potion.PotionState.Brewing)
				{
					potion.Brew(true);
				}
			}
			_profile.isBrewingPotions = IsBrewing();
		}

		/// <summary>
		/// Lets go of the profile's potions before another profile is loaded.
		/// </summary>
		public void Unload()
		{
			foreach (Potion potion in potions)
			{
				potion.onPotionStateChanged -= HandlePotionStateChanged;
			}
		}

		private void HandlePotionStateChanged(Potion.PotionState state)
		{
			_profile.isBrewingPotions = IsBrewing();
			_profile.MakeDirty();
		}
	}
}
