/*
 * Parses and runs the command script stored in cutscene keyframes: "command|argument" pairs
 * separated by ';', where the command is the integer value of an ASTokens member. Preprocess must
 * run first, scanning dope-sheet tracks to map each GOTO_LABEL argument to its keyframe number.
 * Exec then splits a script and hands each known command to ExecCmd, which drives the cutscene's
 * play state and time, toggles or destroys scene objects, sends messages and starts screen fades.
 * PackCmdArgs writes the same format the parser reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using Cinematics;
using Seltalio.Common.Extensions;

namespace Cinematics
{
public class CinematicActionScript
{
	#region Types
	/// <summary>
	/// One command with its argument; PackCmdArgs turns a list of these into script text.
	/// </summary>
	public class CmdArgPair
	{
		public ASTokens cmd = ASTokens.PLAY;
		public string arg = string.Empty;
	}
	#endregion
	
	#region Member Variables
	
	private Cutscene _cutscene;
	/// <summary>
	/// Cache of every defined ASTokens integer, shared by all instances and filled on first use;
	/// parsing uses it to reject numbers that name no command.
	/// </summary>
	private static List<int> _tokenValues = null;
	
	/// <summary>
	/// Label name to frame number, filled by Preprocess; for duplicate labels the first keyframe in
	/// track order wins.
	/// </summary>
	private Dictionary<string, float> _frameLabels = new Dictionary<string, float>(0);
	
	#endregion
	
	public CinematicActionScript(Cutscene cutscene)
	{
		_cutscene = cutscene;
	}
	
	#region Getters

	private static List<int> tokenValues
	{
		get
		{
			if (_tokenValues == null)
			{
				var vals = (int[])Enum.GetValues(typeof(ASTokens));
				_tokenValues = new List<int>(vals.Length);
				for (int ii = 0; ii < vals.Length; ++ii)
				{
					_tokenValues.Add(vals[ii]);	
				}
			}
			return _tokenValues;
		}
	}
	#endregion
	
	#region Helper Functions
	
	public void Preprocess()
	{
		for (int ii = 0; ii < _cutscene.tracks.Count; ++ii)
		{
			var track = _cutscene.tracks[ii];
			if (track.targetType == TargetType.DOPE_SHEET)
			{
				for (int jj = 0; jj < track.frames.Count; ++jj)
				{
					string[] splitKeys = track.frames[jj].textArg.Split(';');
					if (splitKeys.Length > 0)
					{
						for (int ff = 0; ff < splitKeys.Length; ++ff)
						{
							var cmdArg = splitKeys[ff].Split('|');
							// Segments without a '|', such as the empty one after a trailing ';',
							// are skipped.
							if (cmdArg.Length > 1)
							{
								int cmdInt = 0;
								// A non-numeric command parses to 0 and is kept only if 0 is a
								// defined token value.
								int.TryParse(cmdArg[0], out cmdInt);
								if (tokenValues.Contains(cmdInt))
								{
									ASTokens cmd = (ASTokens)(cmdInt);
									// A GOTO_LABEL keyframe both defines its label here and, when
									// run, jumps to the first keyframe carrying that same label.
									if (cmd == ASTokens.GOTO_LABEL)
									{
										if (_frameLabels.ContainsKey(cmdArg[1]) == false)
										{	
											_frameLabels.Add(cmdArg[1], track.frames[jj].frameNumber);
										}
									}
								}
							}
						}							
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Example: the text PackCmdArgs writes for GOTO_LABEL with argument intro runs
	/// ExecCmd(GOTO_LABEL, "intro"). Only the text between the first and second '|' becomes the
	/// argument, so commands needing several values separate them with '&amp;' instead.
	/// </summary>
	public void Exec (string args)
	{
		string[] splitKeys = args.Split(';');
		if (splitKeys.Length > 0)
		{
			for (int ii =0; ii < splitKeys.Length; ++ii)
			{
				var cmdArg = splitKeys[ii].Split('|');
				if (cmdArg.Length > 1)
				{
					int cmdInt = 0;
					int.TryParse(cmdArg[0], out cmdInt);
					if (tokenValues.Contains(cmdInt))
					{
						ASTokens cmd = (ASTokens)(cmdInt);
						ExecCmd (cmd, cmdArg[1]);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Object commands resolve arg through the cutscene's sceneData and do nothing when no object
	/// is found.
	/// </summary>
	public void ExecCmd (ASTokens cmd, string arg)
	{
		switch (cmd)
		{
		case ASTokens.ENABLE_RENDERER:
		{
			GameObject target = _cutscene.sceneData.GetGameObject(_cutscene, _cutscene.cutsceneObject, arg);
			if (target != null && target.GetComponent<Renderer>() != null)
			{
				target.GetComponent<Renderer>().enabled = true;
			}
			break;
		}
		case ASTokens.DISABLE_RENDERER:
		{
			GameObject target = _cutscene.sceneData.GetGameObject(_cutscene, _cutscene.cutsceneObject, arg);
			if (target != null && target.GetComponent<Renderer>() != null)
			{
				target.GetComponent<Renderer>().enabled = false;
			}
			break;
		}
		case ASTokens.ENABLE_GAMEOBJECT:
		{
			GameObject target = _cutscene.sceneData.GetGameObject(_cutscene, _cutscene.cutsceneObject, arg);
			if (target != null)
			{
				target.SetActive(true);
			}
			break;
		}
		case ASTokens.DISABLE_GAMEOBJECT:
		{
			GameObject target = _cutscene.sceneData.GetGameObject(_cutscene, _cutscene.cutsceneObject, arg);
			if (target != null)
			{
				target.SetActive(false);
			}
			break;
		}
		case ASTokens.DESTROY_GAMEOBJECT:
		{
			GameObject target = _cutscene.sceneData.GetGameObject(_cutscene, _cutscene.cutsceneObject, arg);
			if (target != null)
			{
				UnityEngine.Object.Destroy(target);
			}
			break;
		}
		case ASTokens.STOP:
			// The second SetPlayMode flag is true only when no argument was given.
			_cutscene.SetPlayMode(false, (arg == string.Empty));
			break;
			
		case ASTokens.PAUSE:
			_cutscene.SetPlayMode(false, (arg == string.Empty));
			// PAUSE keeps its argument as the label to resume at and notifies PausedDelegate
			// listeners.
			_cutscene.PausedGoToLabel = arg;
			_cutscene.PausedDelegate.SafeInvoke();
			break;
			
		case ASTokens.PLAY:
		{
			_cutscene.SetPlayMode(true, true);
			break;
		}
		case ASTokens.GOTO_FRAME:
		{
			float frame;
			// A failed parse leaves frame at 0, so malformed input jumps to the start.
			float.TryParse(arg, out frame);
			_cutscene.SetTime(frame);
			break;
		}
		case ASTokens.GOTO_FRAME_AND_PLAY:
		{
			float frame;
			float.TryParse(arg, out frame);
			_cutscene.SetTime(frame);
			_cutscene.SetPlayMode(true, true);
			
			break;
		}
		case ASTokens.GOTO_LABEL:
		{
			// Unknown labels, including any Preprocess did not see, leave time and play state
			// unchanged.
			if (_frameLabels.ContainsKey(arg))
			{
				var keyframe = _frameLabels[arg];
				_cutscene.SetTime (keyframe);
			}
			break;
		}
		case ASTokens.GOTO_LABEL_AND_PLAY:
		{
			if (_frameLabels.ContainsKey(arg))
			{
				var keyframe = _frameLabels[arg];
				_cutscene.SetTime (keyframe);
				
				_cutscene.SetPlayMode(true, true);
			}
			break;
		}
		case ASTokens.SEND_MESSAGE:
		{
			// Argument is "target&Method"; any other number of parts is ignored. Every message
			// listener whose name contains the target, ignoring case, gets the call, as does the
			// object the target resolves to; missing receivers raise no error.
			string[] targetAndMethod = arg.Split('&');
			if (targetAndMethod.Length == 2)
			{
				var gameObj = _cutscene.sceneData.GetGameObject(_cutscene, _cutscene.cutsceneObject, targetAndMethod[0]);
				for (int i = 0; i < _cutscene.messageListeners.Count; ++i)
				{
					if (_cutscene.messageListeners[i].name.ToLower().Contains (targetAndMethod[0].ToLower()))
					{
						_cutscene.messageListeners[i].SendMessage(targetAndMethod[1], SendMessageOptions.DontRequireReceiver);
					}
				}
				
				if (gameObj != null)
				{
					gameObj.SendMessage(targetAndMethod[1], SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
		}
		case ASTokens.FADE_TO_COLOR:
			// Screen fades run only in play mode.
			if (Application.isPlaying)
			{
				Color color;
				float duration;
				StringToColorAndDuration(arg, out color, out duration);
				UIInterface.FadeToColor(color, duration);
			}
			break;
			
		case ASTokens.FADE_FROM_COLOR:
			if (Application.isPlaying)
			{
				Color color;
				float duration;
				StringToColorAndDuration(arg, out color, out duration);
				UIInterface.FadeFromColor(color, duration);
			}
			break;
			
		case ASTokens.FADE_TO_FROM_COLOR:
			if (Application.isPlaying)
			{
				Color color;
				float duration;
				StringToColorAndDuration(arg, out color, out duration);
				// The return fade uses the same color and duration and is chained as a one-shot
				// delegate handed to the first fade.
				EventDelegate fadeFromDelegate = new EventDelegate(() =>
				{
					UIInterface.FadeFromColor(color, duration);
				});
				fadeFromDelegate.oneShot = true;
				UIInterface.FadeToColor(color, duration, true, fadeFromDelegate);
			}
			break;

		case ASTokens.BLEND_TO_COLOR:
			if (Application.isPlaying)
			{
				Color color;
				float duration;
				StringToColorAndDuration(arg, out color, out duration);
				GameCutscenes.FadeFromCurrentColor(color, duration);
			}
			break;
			
		default:
			break;
		}
	}
	#region Editor Only
	public static void DrawEditorGUILayout(KeyFrame fe)
	{

	}
	
	public static string PackCmdArgs(List<CmdArgPair> cmdArgs)
	{
		StringBuilder sb = new StringBuilder();
		for (int ii = 0; ii < cmdArgs.Count; ++ii)
		{
			var pair = cmdArgs[ii];
			// Commands are written as their integer value and each pair ends with ';', matching
			// what Exec splits on.
			string cmd = ((int)pair.cmd).ToString();
			sb.AppendFormat("{0}|{1};",cmd, pair.arg);	
		}
		return sb.ToString();
	}
	
	#endregion
	
	#endregion
	
	#region Data Conversions
	/// <summary>
	/// Argument is "(r,g,b[,a])&amp;duration"; color defaults to black and duration to 1 s.
	/// Example: "(1,0,0)&amp;0.5" gives opaque red over half a second. A duration that is not a
	/// number makes float.Parse throw.
	/// </summary>
	public void StringToColorAndDuration(string arg, out Color color, out float duration)
	{
		string[] colorAndDuration = arg.Split('&');
		color = Color.black;
		duration = 1;
		if (colorAndDuration.Length > 0)
		{
			StringToColor(ref color, colorAndDuration[0]);
			if (colorAndDuration.Length > 1)
			{
				duration = float.Parse(colorAndDuration[1]);
			}
		}
	}
	
	/// <summary>
	/// Fewer than three channels leave color untouched; alpha is 1 when not given. float.Parse
	/// reads channels in the current culture's number format.
	/// </summary>
	public void StringToColor(ref Color color, string arg)
	{
		arg = arg.Replace("(", string.Empty);
		arg = arg.Replace(")", string.Empty);
		string[] channels = arg.Split(',');
		
		if (channels.Length > 2)
		{
			color.r = float.Parse(channels[0]);
			color.g = float.Parse(channels[1]);
			color.b = float.Parse(channels[2]);
			
			if (channels.Length > 3)
			{
				color.a = float.Parse(channels[3]);
			}
			else
			{
				color.a = 1f;
			}
		}
	}
	#endregion
}
}
