/*
 * Draws textures with Unity's immediate-mode GUI and fades them out, through one shared instance.
 * AddSprite fills a pooled record, reusing the first one whose alpha has reached zero, or
 * appending a new one. Draw, called from a GUI pass while IsActive is set, advances each live
 * record, tints GUI.color with its alpha and draws it. A record waits TimeBeforeFade, then fades
 * over TimeToFade, and it can blink every BlinkTime seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUISpriteFadeController {

	private class GUIFaderSprite
	{
		public Texture2D	Sprite;
		public float 		Alpha					= 1;
		public float		TimeToFade;
		public float		TimeBeforeFade;
		public Rect			Position				=new Rect(0,0,0,0);
		public float		BlinkTime;
		public float		BlinkCounter;
		public bool			IsVisible				= true;
	}
	private LinkedList<GUIFaderSprite> _SpriteList = new LinkedList<GUIFaderSprite>();
	 
	private static GUISpriteFadeController instance;
	
	public bool	IsActive = false;
	
	private Color _OldGUIColor=new Color();
	private Color _CurrentAlphaColor=new Color();
	
	private GUISpriteFadeController()
	{}
	
	public static GUISpriteFadeController GetInstance()
	{
		// Locks on the type so that concurrent first calls create only one instance.
		lock (typeof(GUISpriteFadeController))
		{
			if (instance == null)
			{
				instance=new GUISpriteFadeController();
			}
			
			return instance;
		}
	}
	
	public void Prime(int aInitialCount  =10)
	{
		for(int i=0;i<aInitialCount;i++)
		{
			_SpriteList.AddLast(new GUIFaderSprite());
		}
	}
	
	public void AddSprite(Vector2 aPosition, Texture2D aSprite, float aTime, float aInitialAlpha, float aTimeBeforeFade=0, float aBlinkTime=0, Vector2 aSize=new Vector2())
	{
		GUIFaderSprite	newGUIFadeSprite	=null;
		foreach(GUIFaderSprite fadeSprite in _SpriteList)
		{
			if(fadeSprite.Alpha<=0)
			{
				newGUIFadeSprite=fadeSprite;
				break;
			}
		}
		if(newGUIFadeSprite==null)
		{
			newGUIFadeSprite=new GUIFaderSprite();
			_SpriteList.AddLast(newGUIFadeSprite);
		}
		newGUIFadeSprite.Sprite				=aSprite;
		newGUIFadeSprite.TimeToFade			=aTime;
		newGUIFadeSprite.Alpha				=aInitialAlpha;
		newGUIFadeSprite.TimeBeforeFade		=aTimeBeforeFade;
		// Reads the texture size, so aSprite must not be null; a nonzero aSize.x replaces that
		// size with aSize.
		newGUIFadeSprite.Position			=new Rect(aPosition.x,aPosition.y,newGUIFadeSprite.Sprite.width,newGUIFadeSprite.Sprite.height);
		if(aSize.x!=0)
		{
			newGUIFadeSprite.Position		=new Rect(aPosition.x,aPosition.y,aSize.x,aSize.y);
		}
		newGUIFadeSprite.BlinkTime			= aBlinkTime;
		newGUIFadeSprite.BlinkCounter		= 0;
		newGUIFadeSprite.IsVisible			= true;
	}
	
	public void Clear()
	{
		_SpriteList.Clear();
	}
	
	public void Draw()
	{
		if(!IsActive)
		{
			return;
		}
		_OldGUIColor					=GUI.color;
		_CurrentAlphaColor				=GUI.color;
		
		foreach(GUIFaderSprite guiFaderSprite in _SpriteList)
		{
			if(guiFaderSprite.Alpha>0)
			{
				// Time advances only on Repaint events; the GUI runs several events per frame, and
				// each would otherwise count the frame again.
				float deltaTime = Event.current.type==EventType.Repaint ? TimeHandler.GetInstance().DeltaTime : 0;
				if(guiFaderSprite.TimeBeforeFade>0)
				{
					guiFaderSprite.TimeBeforeFade-=deltaTime;
				}
				else
				{
					// Alpha scales with the time left, so it falls linearly to 0 when TimeToFade ends.
					guiFaderSprite.Alpha=guiFaderSprite.TimeToFade>deltaTime ? guiFaderSprite.Alpha*(guiFaderSprite.TimeToFade-deltaTime)/guiFaderSprite.TimeToFade : 0;
					// Example: alpha 1 over 1 s in 0.25 s steps gives 0.75, 0.5, 0.25, then 0,
					// after which the record is skipped here and free for AddSprite.
					guiFaderSprite.TimeToFade-=deltaTime;
				}
				_CurrentAlphaColor.a		= guiFaderSprite.Alpha;
				
				GUI.color					= _CurrentAlphaColor;
				
				guiFaderSprite.BlinkCounter+=deltaTime;
				// A BlinkTime of 0 turns blinking off. Otherwise visibility flips once the counter
				// passes BlinkTime, and the counter restarts at 0.
				if(guiFaderSprite.BlinkCounter > guiFaderSprite.BlinkTime && guiFaderSprite.BlinkTime !=0)
				{
					guiFaderSprite.IsVisible	=!guiFaderSprite.IsVisible;
					guiFaderSprite.BlinkCounter =0;
				}
				
				if(guiFaderSprite.IsVisible)
				{
					GUI.DrawTexture(guiFaderSprite.Position, guiFaderSprite.Sprite);
				}
			}
		}
		
		// Restores the caller's color, since GUI.color tints every later GUI draw.
		GUI.color				=_OldGUIColor;
	}
}
