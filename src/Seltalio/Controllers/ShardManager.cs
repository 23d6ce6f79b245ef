/*
 * Manages the player's shard inventory and the three equip sockets (heroic, potion, wrath), all of
 * which live on Hero.playerProfile and are persisted through Hero.AutosaveProfile. Construction
 * creates any missing socket and relinks socketed shards to their inventory entries. Add, Equip,
 * Unequip and Evolve then change that shared state and raise equip, quest and statistics events.
 * The bonus properties read the equipped shards. Rage and wrath bonuses are gated by activation
 * flags: a StaticUpdater coroutine clears the potion flag, and callers switch the wrath flag.
 */
namespace Seltalio.Controllers
{
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common;
using Seltalio.Common.Extensions;
using Seltalio.Common.Utility;
using Seltalio.data;
using UnityEngine;
using Object = System.Object;

public class ShardManager {
    
  [Serializable]
  public class SocketTuple {
    public Shard shard;
    public Shard.ShardSocketType socket;
    
    public SocketTuple(Shard.ShardSocketType socket) {
      this.socket = socket;
    }

    public SocketTuple() {
    }
  }

  /// <summary>
  /// These wrappers read and write the profile directly, so the manager keeps no socket state of
  /// its own.
  /// </summary>
  SocketTuple _heroicSocket {
    get {
      return Hero.playerProfile.heroicSocket;
    }
    set {
      Hero.playerProfile.heroicSocket = value;
    }
  }
  SocketTuple _potionSocket {
    get {
      return Hero.playerProfile.potionSocket;
    }
    set {
      Hero.playerProfile.potionSocket = value;
    }
  }
  SocketTuple _wrathSocket {
    get {
      return Hero.playerProfile.wrathSocket;
    }
    set {
      Hero.playerProfile.wrathSocket = value;
    }
  }

  public Shard heroic { get { return _heroicSocket.shard; } }
  public Shard potion { get { return _potionSocket.shard; } }
  public Shard wrath { get { return _wrathSocket.shard; } }
    
  List<Shard> _inventory { get { return Hero.playerProfile.shardInventory; } }
  /// <summary>
  /// Returns a copy, so changing it does not change the profile's inventory.
  /// </summary>
  public List<Shard> inventory { get { return new List<Shard>( _inventory ); } }

  private int _evolveCost;

  /// <summary>
  /// Sockets must exist before ReconnectSocketsToInventory, which reads socket.shard on each one. A
  /// profile without sockets gets empty ones for all three types.
  /// </summary>
  public ShardManager() {
    if (_heroicSocket == null) {
      _heroicSocket = new SocketTuple(Shard.ShardSocketType.Heroic);
    }
    if (_potionSocket == null) {
      _potionSocket = new SocketTuple(Shard.ShardSocketType.Potion);
    }
    if (_wrathSocket == null) {
      _wrathSocket = new SocketTuple(Shard.ShardSocketType.Wrath);
    }
    
    _evolveCost = 20;

    ReconnectSocketsToInventory();
  }

  public event Action<Shard> onEquipped;
  public event Action<Shard> onUnequipped;
  
  public int evolveCost {
    get { return _evolveCost; }
  }

  /// <summary>
  /// Stops a running potion timer so it does not keep running on the shared StaticUpdater after
  /// unloading.
  /// </summary>
  public void Unload(){
      if( deactivateCoroutine != null){
        StaticUpdater.instance.StopCoroutine( deactivateCoroutine );
      }
  }

  /// <summary>
  /// None, or any value not listed, yields null.
  /// </summary>
  SocketTuple GetSocket( Shard.ShardSocketType socketType ) {
    SocketTuple socket = null;
    switch( socketType ) {
      case Shard.ShardSocketType.Heroic:
        socket = _heroicSocket;
        break;
      case Shard.ShardSocketType.Potion:
        socket = _potionSocket;
        break;
      case Shard.ShardSocketType.Wrath:
        socket = _wrathSocket;
        break;
    }
    return socket;
  }

  /// <summary>
  /// Returns null for a type without a socket, such as None, instead of throwing.
  /// </summary>
  public Shard GetEquippedShard( Shard.ShardSocketType socketType ) {
    SocketTuple socket = GetSocket( socketType );
    return socket == null ? null : socket.shard;
  }

  public bool IsAnyShardEquipped() {
    return _heroicSocket.shard != null || _potionSocket.shard != null || _wrathSocket.shard != null;
  }

  /// <summary>
  /// Socketed shards appear as their positions in the inventory copy, with -1 when a socket is
  /// empty or its shard is not found.
  /// </summary>
  public override string ToString() {
    return string.Format( "[ShardManager: heroic={0}, potion={1}, wrath={2}, inventory={3}]",
      inventory.IndexOf( _heroicSocket.shard ),
      inventory.IndexOf( _potionSocket.shard ),
      inventory.IndexOf( _wrathSocket.shard ),
      ExtensionMethods.ToContentString( inventory )
    );
  }

  void HandleShardEvolved( Shard shard ) {
  }

  /// <summary>
  /// Matches by CompareTo rather than by reference, so an equal but distinct shard object still
  /// finds its inventory entry. The first match wins, and -1 means no match.
  /// </summary>
  int GetShardIndex( Shard shard ) {
    for( int i = 0; i < _inventory.Count; i++ ) {
      if( _inventory[i].CompareTo( shard ) == 0 ) {
        return i;
      }
    }
    return -1;
  }

  /// <summary>
  /// Replaces each socket's shard with the inventory entry that compares equal, so the socket and
  /// the inventory share one instance, and flags that entry as equipped. A socketed shard with no
  /// match stays in its socket and is only logged. None is skipped because GetSocket has no socket
  /// for it.
  /// </summary>
  void ReconnectSocketsToInventory() {
    Shard.ShardSocketType[] shardSocketTypes = (Shard.ShardSocketType[])Enum.GetValues( typeof( Shard.ShardSocketType ) );

    foreach( var socketType in shardSocketTypes ) {
      if( System.Object.Equals(socketType, Shard.ShardSocketType.None) ) {
        continue;
      }
      
      var socket = GetSocket( socketType );
      if( socket.shard  != null ) {
        int index = GetShardIndex( socket.shard );
        if( index > -1 ) {
          socket.shard = _inventory[index];
          socket.shard.equippedInSocket = true;
        } else {
          Log.Error( "The shard in the {0} socket doesn't match any shard in the inventory".Populate( socketType ) );
        }
      }
    }
  }

  /// <summary>
  /// Duplicates and null are logged and ignored. A new shard is subscribed to evolution, counted in
  /// ShardsFound, saved, and reported as a Collect quest event.
  /// </summary>
  public void Add( Shard shard ) {
    if( _inventory.Contains( shard ) ) {
      Log.Error( "Trying to add a shard that is already in the inventory" );
    } else if( shard == null ) {
      Log.Error( "Cannot add null shard" );
    } else {
      _inventory.Add( shard );
  
      shard.onEvolved += HandleShardEvolved;
      Hero.statManager[Stat.ShardsFound]++;

      Hero.AutosaveProfile();
      
      QuestManager.FireQuestEvent( new ShardQuestEventArgs( shard, ShardQuestEventArgs.ShardQuestEventAction.Collect ) );

    }
  }
  
  /// <summary>
  /// An equipped shard is first unequipped by socket type, which clears whatever shard sits in that
  /// socket and raises onUnequipped.
  /// </summary>
  private void Remove( Shard shard ) {
    if( _inventory.Contains( shard ) ) {

      if( shard.equippedInSocket ) {
        Unequip( shard.relevantSocketType );
      }

      shard.RemoveFromAll();
      
      shard.onEvolved -= HandleShardEvolved;
      _inventory.Remove( shard );

      Hero.AutosaveProfile();

    } else {
      Log.Error( "Trying to remove a shard that is not in the inventory" );
    }
  }

  /// <summary>
  /// Unequipping first clears the old shard's flag and raises onUnequipped, before the new shard is
  /// placed and onEquipped fires.
  /// </summary>
  public void Equip( Shard shard ) {
    var socket = GetSocket( shard.relevantSocketType );
    Unequip( socket );
    socket.shard = shard;
    shard.equippedInSocket = true;

    onEquipped.SafeInvoke( shard );

    Hero.AutosaveProfile();
  }

  public void Unequip( Shard.ShardSocketType socketType ) {
    Unequip( GetSocket( socketType ) );
  }
  
  /// <summary>
  /// Saves even when the socket was already empty.
  /// </summary>
  void Unequip( SocketTuple socket ) {
    var shard = socket.shard;
    socket.shard = null;
    if( shard != null ) {
      shard.equippedInSocket = false;
      onUnequipped.SafeInvoke( shard );
    }

    Hero.AutosaveProfile();
    
  }
  
  /// <summary>
  /// Sort uses the shard's own comparison, the same one GetShardIndex relies on.
  /// </summary>
  public List<Shard> GetShardsForSocket( Shard.ShardSocketType shardSocketType ){
      List<Shard> socketedShards = new List<Shard>();
      foreach( var shard in _inventory) {
      if( shard.relevantSocketType == shardSocketType ) {
        socketedShards.Add( shard );
      }
    }
    
    // Sorting list
    socketedShards.Sort();

    return socketedShards;
  }

  /// <summary>
  /// With the cost of 20, a titanite count of 20 can afford an evolve and 19 cannot.
  /// </summary>
  public bool CanAffordEvolve(){
    return _evolveCost <= Hero.inventory.titanite;
  }

  /// <summary>
  /// Runs only with a non-null master and exactly three non-null feed shards; otherwise it just
  /// logs. The profile is saved on both paths. Feed shards are removed after Empower, and any that
  /// were socketed are unequipped first.
  /// </summary>
  public void Evolve( Shard master, params Shard[] feedShards ) {

    bool foundNull = false;

    foreach( Shard feedShard in feedShards ) {
      if( feedShard == null ) {
        foundNull = true;
      }
    }
    
    if( master != null && feedShards.Length==3 && foundNull != true) {
      // Starting Statistics Data Points
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_ItemType = master.kind+" shard at level "+master.level;
      // Kept for comparison with the level after Empower: the Evolve quest event fires only if the
      // level rose, e.g. from 3 to 4.
      var lastStoredLevel = master.level;

      // Empowering the primary shard with the fed shards
      master.Empower( feedShards[0], feedShards[1], feedShards[2] );

      // Eat the shards up... nom, nom, nom
      foreach( Shard feedShard in feedShards ) {
        Remove( feedShard );    
      }

      int updatedLevel = master.level;

      // Statistics
      Hero.inventory.lastMaterialQuestEventActionSource = MaterialQuestEventArgs.MaterialQuestEventActionSource.ShardEvolving;

      // Subtract the amount of Titanite used for the evolution
      Hero.inventory.titanite -= _evolveCost;

      // Statistics
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_DragonScale_Spent = 0;
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_BlackIron_Spent = 0;
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_Titanite_Spent = _evolveCost;

      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_HardCurrency_Spent = 0;
      
      // A guardian still being assembled adds the skeleton and body part fields.
      // stat_currentSkeleton is its index in guardians, or -1 if it is not listed.
      Seltalio.data.GuardianData.Guardian guardianInProcess = Seltalio.data.GuardianData.datasource.GetGuardianBeingAssembled();
      if( guardianInProcess != null ){
        Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_currentSkeleton = Seltalio.data.GuardianData.datasource.guardians.IndexOf( guardianInProcess );
        // The next body part is one past the pieces placed, clamped to 0..7: 3 pieces give 4, and
        // 7 pieces give 8, clamped to 7.
        Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_currentBodyPart = Mathf.Clamp( guardianInProcess.skeletonPieces.Count + 1 ,0 ,7);
        Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_completeBodyParts = guardianInProcess.skeletonPieces.Count;

      }
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_completeSkeletons = Seltalio.data.GuardianData.datasource.GetTotalAmountOfCompleteSkeletons();

      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_currentQuest = Seltalio.data.QuestData.GetCurrentChapterQuestProgress();
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_gameClock = Seltalio.data.Hero.playerProfile.playedTime;
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_playerID = Seltalio.data.Hero.playerProfile.statisticsPlayerId;
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_gameProgress = Seltalio.data.QuestData.GetGameProgress();
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_NameofSink = "Shard Evolver";
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_SpendType = "Evolve";
      Seltalio.data.StatisticsDataPoints.Statistics.CurrencySink.stat_NewItemLevel = master.level;

      // The filled properties are sent to MixPanel and stored, then the CurrencySink event data is
      // cleared.
      var eventProperties = StatisticsStorage.instance.GetPropertiesForEvent("CurrencySink");
      MixPanel.Track("CurrencySink",eventProperties);
      StatisticsStorage.instance.StoreEvent( "CurrencySink", eventProperties );
      StatisticsStorage.instance.ClearEventData("CurrencySink");
      
      if( updatedLevel > lastStoredLevel ){
        QuestManager.FireQuestEvent( new ShardQuestEventArgs( master, ShardQuestEventArgs.ShardQuestEventAction.Evolve ) );
      }
      
    } else {
      Log.Error( "Could not evolve master shard:" + master + " # number of slave shards is :" + feedShards.Length );
    }
    
    Hero.AutosaveProfile();
  }

  /// <summary>
  /// Heroic bonuses depend only on what is equipped: Life gives health and Might gives attack, each
  /// as effectValue.
  /// </summary>
  public float healthBonus { get { return ( heroic != null && heroic.kind == Shard.Kind.Life ) ? heroic.effectValue : 0f; } }
  public float attackBonus { get { return ( heroic != null && heroic.kind == Shard.Kind.Might ) ? heroic.effectValue : 0f; } }

  /// <summary>
  /// Stamina overheal applies whenever the shard is equipped. Rage gives a critical chance of 1 and
  /// rawEffectValue as critical bonus, and only while the potion slot is active.
  /// </summary>
  public float overhealBonus { get { return ( potion != null && potion.kind == Shard.Kind.Stamina ) ? potion.effectValue : 0f; } }
  public float criticalChanceBonus { get { return ( potion != null && potion.kind == Shard.Kind.Rage && potionSlotActivated ) ? 1f : 0f; } }
  public float criticalBonus { get { return ( potion != null && potion.kind == Shard.Kind.Rage && potionSlotActivated ) ? potion.rawEffectValue : 0f; } }
  
  /// <summary>
  /// Both wrath bonuses also need the wrath slot switched on by ActivateWrathSlot.
  /// </summary>
  public float wrathXpBonus { get { return ( wrath != null && wrath.kind == Shard.Kind.Wisdom && _wrathSlotActivated ) ? wrath.effectValue : 0f; } }
  public float wrathAttackBonus { get { return ( wrath != null && wrath.kind == Shard.Kind.Chaos && _wrathSlotActivated ) ? wrath.effectValue : 0f; } }

  bool potionSlotActivated;
  IEnumerator deactivateCoroutine;

  public bool potionShardActive {
    get {
      if( potion != null && potionSlotActivated ) {
        return true;
      }
      return false;
    }
  }

  /// <summary>
  /// Stops any running timer before starting a new one, so activating again restarts the full
  /// duration instead of running two timers.
  /// </summary>
  public void ActivatePotionSlot() {
    potionSlotActivated = true;

    if (deactivateCoroutine != null) { StaticUpdater.instance.StopCoroutine(deactivateCoroutine); }
    StaticUpdater.instance.StartCoroutine( deactivateCoroutine = DeactivatePotion() );
  }

  /// <summary>
  /// Waits one frame before each check. Time counts only while the potion socket is empty or holds
  /// Rage. For Stamina, the loop ends early once Hero.maxLife &gt;= Hero.currentLife. On exit the
  /// slot is switched off and the handle cleared.
  /// </summary>
  IEnumerator DeactivatePotion() {
    float t = 0f;
    while( t < ShardData.dataSource.potionDuration ) {
      yield return null;
      if(potion==null || potion.kind == Shard.Kind.Rage){
        t += TimeHandler.GetInstance().DeltaTime;
      } else if( potion.kind == Shard.Kind.Stamina ) { // If player is fully healed the potion shard stops.
        if (Hero.maxLife >= Hero.currentLife) {
          break;
        }
      }
    }
    potionSlotActivated = false;
    deactivateCoroutine = null;
  }

  /// <summary>
  /// Switched only by ActivateWrathSlot and DeactivateWrathSlot, with no timer.
  /// </summary>
  bool _wrathSlotActivated;

  public void ActivateWrathSlot() {
    _wrathSlotActivated = true;
  }

  public void DeactivateWrathSlot() {
    _wrathSlotActivated = false;
  }
}
}
