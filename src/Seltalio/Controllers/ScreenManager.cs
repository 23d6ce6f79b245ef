/*
 * Keeps a back-stack of UI screen types and one cached instance per type, loaded from a prefab
 * under the anchor object the first time it is needed. Pushing hides the current top, shows the
 * new screen with an optional payload and updates the game state manager. GoBack first closes an
 * open screen section; otherwise it pops the top and re-shows the screen below. The stack stores
 * types, not instances, so every lookup goes through the cache.
 */
namespace Seltalio.Controllers
{
using System;
using System.Collections.Generic;
using System.Linq;
using Seltalio.Common;
using Seltalio.Common.NGUIExtensions;
using UnityEngine;
using Seltalio.UI;
using Object = UnityEngine.Object;

public class ScreenManager {


  private GameObject _screenAnchor;

  [SerializeField]
  public UIRoot _uiRoot;

  /// <summary>
  /// One instance per screen type. Entries are only ever added, so a screen keeps its state and is
  /// reused on every later push of its type.
  /// </summary>
  private readonly Dictionary<Type, UIScreen> _cachedScreens = new Dictionary<Type, UIScreen>();
  /// <summary>
  /// The top entry is the screen on display; its instance is looked up in _cachedScreens.
  /// </summary>
  private readonly KStack<Type> _screenStack = new KStack<Type>();
  /// <summary>
  /// TouchMayBeAvailable checks the top screen type against this list.
  /// </summary>
  readonly List<Type> _screensWithGameTouch = new List<Type>() {
    typeof(ExploreScreen),
    typeof( CombatScreen ),
    typeof( MapScreen )
  };

  public ScreenManager( GameObject screenAnchor ) {
    _screenAnchor = screenAnchor;
  }

  /// <summary>
  /// With an empty stack GetTopScreenType returns null, which is not in the list, so the method
  /// returns false before GetTopScreen is reached.
  /// </summary>
  public bool TouchMayBeAvailable() {
    if ( _screensWithGameTouch.Contains( GetTopScreenType() ) ) {
      return GetTopScreen().HasGameTouchAvailable();
    }
    return false;
  }
  public void PushScreen<T>( object payload = null ) where T : UIScreen {
    Type screenType = typeof( T );

    PushScreen( screenType, payload );
  }

  /// <summary>
  /// Retrieval comes first, so a screen loaded for the first time is instantiated and initialised
  /// before the current top is hidden. The type is pushed before Show, so it is already on top when
  /// Show and CheckGameState run.
  /// </summary>
  public void PushScreen( Type screenType, object payload = null ) {
    UIScreen screen = RetrieveScreen( screenType );
    if ( _screenStack.Count > 0 ) {
      GetTopScreen().Hide();
    }

    _screenStack.Push( screenType );
    screen.Show( payload );
    CheckGameState( screenType );

  }

  /// <summary>
  /// PlayerScreen and MapScreen request the menu state and ExploreScreen the explore state; any
  /// other screen leaves the game state unchanged.
  /// </summary>
  private void CheckGameState( Type screenType ){
    if (screenType == typeof( PlayerScreen ) || screenType == typeof( MapScreen ) ) {
      Seltalio.data.GameController.gameStateManager.TryMenu();
    }
    else if ( screenType == typeof( ExploreScreen ) ) {
      Seltalio.data.GameController.gameStateManager.TryExplore();
    }
  }
  
  /// <summary>
  /// The stack is empty after PopAllScreens, so PushScreen hides nothing and the new screen becomes
  /// the only entry.
  /// </summary>
  public void ClearStackAndPushScreen<T>( object payload = null ) where T : UIScreen {
    PopAllScreens();
    PushScreen<T>( payload );
  }

  /// <summary>
  /// An open section on the top screen takes the back action for itself. A lone screen is never
  /// popped, so the stack keeps at least one entry. After a pop, the game state follows the screen
  /// now on top.
  /// </summary>
  public void GoBack( TransitionType transType ) {
    if (_cachedScreens[_screenStack.Peek()].screenSectionActive) {
      _cachedScreens[_screenStack.Peek()].CloseScreenSection(transType);
      return;
    }

    if ( _screenStack.Count == 1 ) {
      return;
    }

    PopAndShowNextScreen();
    CheckGameState(_screenStack.Peek());
  }

  public string GetActiveScreenName() {
    return _screenStack.Peek().Name;
  }

  public UIScreen GetTopScreen() {
    return _cachedScreens[_screenStack.Peek()];
  }

  private void PopAndShowNextScreen() {
    PopScreen();

    // The revealed screen is shown with a null payload, so the payload it was first pushed with is
    // not passed again.
    RetrieveScreen( _screenStack.Peek() ).Show( null );
  }

  /// <summary>
  /// Hides before popping so the instance is found through the type still on top; an empty stack is
  /// a no-op.
  /// </summary>
  private void PopScreen() {
    if ( _screenStack.Count <= 0 ) {
      return;
    }

    _cachedScreens[_screenStack.Peek()].Hide();

    _screenStack.Pop();
  }

  /// <summary>
  /// Only the top needs hiding, because every push hides the previous top and the lower entries are
  /// already hidden.
  /// </summary>
  private void PopAllScreens() {
    PopScreen();

    _screenStack.Clear();
  }

  private UIScreen RetrieveScreen( Type screenType ) {
    if ( !_cachedScreens.ContainsKey( screenType ) ) {
      return LoadScreenToCache( screenType );
    }
    
    return _cachedScreens[screenType];
  }
  
  /// <summary>
  /// AddChild parents the prefab instance under the screen anchor. The object is renamed with an
  /// underscore prefix, e.g. "_MapScreen", and cached before Init runs.
  /// </summary>
  private UIScreen LoadScreenToCache( Type screenType ) {
    GameObject screenPrefab = Resource.LoadPrefabForType( screenType );
    UIScreen screenInstance = _screenAnchor.AddChild( screenPrefab ).GetComponent<UIScreen>();
    screenInstance.name = "_" + screenType.Name;
    _cachedScreens.Add( screenType, screenInstance );

    // Inits with null animation as we want it to be inactive immediately.
    screenInstance.Init();

    return screenInstance;
  }

  /// <summary>
  /// Returns null on an empty stack instead of peeking.
  /// </summary>
  public Type GetTopScreenType(){
    Type topScreenType = null;
    if( _screenStack.Count > 0){
      topScreenType = _screenStack.Peek();
    }
    return topScreenType;
  }
}
}
