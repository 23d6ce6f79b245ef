namespace Seltalio.data
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;

	using Common.Extensions;

	using ZoneSystem.Spawn;

	//Ironically, now it's not as abstract as it once was.  I realised this could work
	//like most other event systems do.. So I swapped out the abstract stuff to being virtual.
	//This was also the cause of problems I didn't think were there..
	//The super class's events were getting called because inheritance.
	//Totally forgot about that.

	//If for some reason this becomes useless, the entities who use this I can simply store their
	//args and AddEventCount(m_args);
	//:S custom struct for each + enum for what it was. LOLWut.
	//Most likely I'll just create a new subclass of this and do something different.
	[Serializable]
	public class QuestEventArgs : System.EventArgs, IComparable<QuestEventArgs>
    {
		/// <summary>
		/// OptionalField lets older saves without this count still load.
		/// </summary>
		[OptionalField]
		public int eventFireCount = 1;

		[OnDeserializing]
		private void SetDefaultEventFireCount(StreamingContext context)
		{
			this.eventFireCount = 1;
		}

		/// <summary>
		/// This list is not saved, so it can be null after a load. That is why DespawnTargets and
		/// RegisterTargetSpawnPoint check for null.
		/// </summary>
		[NonSerialized]
		private List<SpawnPoint> _targetSpawnpoints = new List<SpawnPoint>();
		
		public QuestEventArgs()
        {
        }

        /// <summary>
        /// Values are compared first, then types. Subclasses only refine the result when the other
        /// is their own type, so different types fall through to the type order.
        /// </summary>
        public int CompareTo(QuestEventArgs other)
        {
			int returnInt = this.CompareToValues(other);
			if(returnInt == 0)
			{
				returnInt = this.CompareTypes(other);
			}

			return returnInt;
        }

        /// <summary>
        /// If other is a subclass of this type the result is -1; if this is a subclass of other it
        /// is 1. Unrelated types are ordered by ordinal full name, and the same type gives 0.
        /// </summary>
        protected int CompareTypes(QuestEventArgs other)
        {
            int returnInt = 0;
            
            Type type = this.GetType();
            Type otherType;
            
            if (other != null)
            {
                otherType = other.GetType();
            }
			else
            {
                return -1;
            }

            if (otherType.IsSubclassOf(type))
            {
				returnInt = -1;
            }
            else if (type.IsSubclassOf(otherType))
            {
                returnInt = 1;
            }
            else if (type != otherType)
            {
                returnInt = string.Compare(type.FullName, otherType.FullName, StringComparison.Ordinal);
            }

            return returnInt;
        }
   
        protected virtual int CompareToValues(QuestEventArgs other)
        {
            // A null other sorts after this, giving 1.
            if(ReferenceEquals(other, null))
            {
                return 1;
            }
            return 0;
        }

		public virtual string eventAction
        {
			get{
				return string.Empty;
			}
		}

		public virtual Location questEventLocation
		{
			get
			{
				return null;
			}
			// The base setter stores nothing; it only rejects null.
			set
			{
				if(value == null)
				{
					throw new ArgumentNullException("value");
				}
			}
		}

		public virtual bool isCorrupted
		{
			get
			{
				return false;
			}
		}

        /// <summary>
        /// Equality is CompareTo equal to 0, so it includes the type. A non-QuestEventArgs becomes
        /// null and is never equal.
        /// </summary>
        public override bool Equals (object obj)
        {
			return this.CompareTo(obj as QuestEventArgs) == 0;
        }

        /// <summary>
        /// The hash is constant, so instances that compare equal always share a hash code.
        /// </summary>
        public override int GetHashCode ()
        {
            return 2;
        }

		public List<SpawnPoint> targetSpawnpoints
		{
			get
			{
				return this._targetSpawnpoints;
			}
		}

		/// <summary>
		/// The list is iterated and then cleared. DespawnTarget must not modify the list while this
		/// loop runs.
		/// </summary>
		public virtual void DespawnTargets()
		{
			if(this._targetSpawnpoints == null)
			{
				return;
			}

			foreach(SpawnPoint target in this._targetSpawnpoints)
			{
				DespawnTarget(target);
			}

			this._targetSpawnpoints.Clear();
		}

		/// <summary>
		/// Duplicates are ignored so the despawn handler is subscribed only once per spawn point.
		/// </summary>
		public void RegisterTargetSpawnPoint(SpawnPoint spawnPoint)
		{
			if(this._targetSpawnpoints == null)
			{
				this._targetSpawnpoints = new List<SpawnPoint>();
			}

			if(this._targetSpawnpoints.Contains(spawnPoint))
			{
				return;
			}

			this._targetSpawnpoints.Add(spawnPoint);
			spawnPoint.onDespawn += HandleTargetExternalDespawn;
		}

		/// <summary>
		/// A target despawned elsewhere is unhooked and dropped from the list. DespawnTarget
		/// unhooks first, so this handler is not run during our own release.
		/// </summary>
		protected virtual void HandleTargetExternalDespawn(SpawnPoint spawnpoint)
		{
			spawnpoint.onDespawn -= HandleTargetExternalDespawn;
			this._targetSpawnpoints.Remove(spawnpoint);
		}

		protected virtual void DespawnTarget(SpawnPoint spawnPoint)
		{
			spawnPoint.onDespawn -= HandleTargetExternalDespawn;
		}
    }
}
