/*
 * Types NPC dialog text onto a label section by section and, when a cutscene object is given, cuts
 * its camera to whoever is speaking. Show takes a Payload and starts the Animate coroutine: right
 * away for NPC dialogs, or on the first call of the cutscene's dialog delegate for quest dialogs,
 * whose later calls advance the text. Skip and that delegate reach the running coroutine only
 * through the _continued flag, which it polls every frame. PrepareLines wraps the text using color
 * tags that Animate builds first, and FinishDialog closes the screen, runs the payload's finish
 * action and fires a quest talk event.
 */
using Seltalio.Common.Extensions;
using Seltalio.data;
using Seltalio.data.strings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Seltalio.UI
{
	public class NpcDialogScreen : UIScreen
	{
		/// <summary>
		/// In quest dialogs the tap hint stays fully visible for SKIP_FADE_DELAY seconds, then
		/// fades out over SKIP_FADE_DURATION seconds and hides itself.
		/// </summary>
		private const float SKIP_FADE_DURATION = 1.0f;
		private const float SKIP_FADE_DELAY = 3.0f;
		/// <summary>
		/// Marks highlighted text in dialog strings; PrepareLines passes it to ReplaceMarkup
		/// together with the highlight and normal color tags.
		/// </summary>
		private const string HIGHLIGHT_MARKUP = "*";
		private const string LINEBREAK_TAG = "<br>";
		/// <summary>
		/// Section break: it forces a new line and also ends the current section early, even when
		/// fewer than _linesPerSection lines are on screen.
		/// </summary>
		private const string SECTIONBREAK_TAG = "<ns>";
		private const string HERO_CUTSCENE_LABEL = "HeroTalks";
		private const string NPC_CUTSCENE_LABEL = "NpcTalks";

		[SerializeField]
		private UIWidget _background;
		[SerializeField]
		private float _backgroundFadeDuration = 0.25f;
		[SerializeField]
		private UILabel _dialogLabel;
		/// <summary>
		/// At most this many lines are shown at once before waiting for a tap.
		/// </summary>
		[SerializeField]
		private int _linesPerSection = 2;
		/// <summary>
		/// At 30 characters per second and 60 frames per second, the typed position advances by 0.5
		/// characters each frame.
		/// </summary>
		[SerializeField]
		private int _charactersPerSecond = 30;
		/// <summary>
		/// Wrap limit, counted without * and &lt;ns&gt; markup.
		/// </summary>
		[SerializeField]
		private int _maxCharactersPerLine = 45;
		[SerializeField]
		private Color _highlightColor = Color.green;
		[SerializeField]
		private Color _normalColor = Color.yellow;
		[SerializeField]
		private UILabel _tapToContinueLabel;

		private Payload _payload;
		private Cinematics.CutsceneObject _currentCutsceneObject;
		private bool _started = false;
		private bool _continued = false;
		/// <summary>
		/// Inspector alpha of the background, captured in Init; it is the fade-in target in quest
		/// dialogs and the fixed alpha in NPC dialogs.
		/// </summary>
		private float _backgroundAlpha = 1.0f;
		private string _normalColorTag;
		private string _highlightColorTag;

		/// <summary>
		/// Last cutscene label CutToCharacter switched to; Skip returns the camera to it in NPC
		/// dialogs.
		/// </summary>
		private string previousTalker = NPC_CUTSCENE_LABEL;

		public override bool isFullyOpaque
		{
			get { return false; }
		}

		public override void Init(object preparePayload)
		{
			base.Init(preparePayload);

			// Show changes _background.alpha, so this has to be read in Init, before any Show.
			_backgroundAlpha = _background.alpha;
		}

		public override void Show(object preparePayload)
		{
			base.Show(preparePayload);

			UIController.instance.PauseAllNotifications(0);
			_tapToContinueLabel.gameObject.SetActive(false);

			// A payload of another type or null leaves the screen up with no text and no
			// coroutine.
			Payload payload = preparePayload as Payload;
			if (payload != null)
			{
				_payload = payload;
				_currentCutsceneObject = payload.npcDialogCutscene;

				// Quest dialogs
				if (payload.autoDialog)
				{
					_background.alpha = 0;
					_started = false;
					_dialogLabel.text = string.Empty;
					if (_currentCutsceneObject != null)
					{
						// The first call starts typing; every later call acts as a tap, finishing
						// or advancing the current section.
						_currentCutsceneObject.SetDialogDelegates(() =>
						{
							if (!_started)
							{
								_started = true;
								StartCoroutine(Animate(payload));
							}
							else
							{
								_continued = true;
							}
						});
						// Quest dialogs finish when the cutscene ends, without GoBack; Animate
						// only fades the background out.
						_currentCutsceneObject.onCutsceneEnded += () => { FinishDialog(payload, false); };
					}
				}
				// NPC dialogs
				else
				{
					_background.alpha = _backgroundAlpha;
					_started = true;
					StartCoroutine(Animate(payload));
				}
			}
		}

		public override void Hide()
		{
			UIController.instance.ResumeAllNotifications(0.55f);

			base.Hide();
		}

		public void Skip()
		{
			// In quest dialogs the first tap shows the hint; a second tap while the hint is still
			// active, within about four seconds, ends the cutscene.
			if (_payload.autoDialog)
			{
				if (_tapToContinueLabel.gameObject.activeSelf)
				{
					if (_currentCutsceneObject != null)
					{
						_currentCutsceneObject.EndCutscene();
					}
				}
				else
				{
					_tapToContinueLabel.gameObject.SetActive(true);
					_tapToContinueLabel.alpha = 1.0f;
					StringDB.SetText(_tapToContinueLabel, Strings.UI.NpcDialogScreen_TapToContinue);
					TweenAlpha tween = TweenAlpha.Begin(_tapToContinueLabel.gameObject, SKIP_FADE_DURATION, 0.0f);
					tween.delay = SKIP_FADE_DELAY;
					tween.SetOnFinished(() => { _tapToContinueLabel.gameObject.SetActive(false); });
				}
			}
			else
			{
				// During typing this shows the whole section at once; while waiting at the end of
				// a section it moves on to the next one.
				_continued = true;

				if (_currentCutsceneObject != null)
				{
					_currentCutsceneObject.GotoLabel(previousTalker, true, true);
				}
			}
		}

		private List<string> PrepareLines(Payload payload)
		{
			// Appending <br> after every <ns> makes a section break always end its line, so
			// Animate can find it with EndsWith.
			string text = payload.dialog.text.Replace(SECTIONBREAK_TAG, SECTIONBREAK_TAG + LINEBREAK_TAG);
			List<string> lines = new List<string>(text.Split(new string[] { LINEBREAK_TAG }, StringSplitOptions.None));
			for (int i = 0; i < lines.Count; i++)
			{
				string line = lines[i].Trim();
				int lineLength = line.Replace(HIGHLIGHT_MARKUP, string.Empty).Replace(SECTIONBREAK_TAG, string.Empty).Length;
				if (lineLength > _maxCharactersPerLine)
				{
					// Example with a limit of 10: "aaa bbb ccc ddd" (15) is removed and cut at the
					// space at index 7 into "aaa bbb", leaving " ccc ddd" (8), which is inserted
					// trimmed as "ccc ddd" right after it.
					lines.RemoveAt(i);
					int n = 0;
					while (lineLength > _maxCharactersPerLine)
					{
						// Cuts at the last space within the limit. Without a usable space the line
						// is cut at the limit.
						int cutIdx = line.LastIndexOf(' ', _maxCharactersPerLine - 1);
						if (cutIdx <= 0)
						{
							cutIdx = _maxCharactersPerLine;
						}
						// Length is checked without markup, but cut indices point into the raw
						// line, so * and <ns> still take up room in each cut.
						string subString = line.Substring(0, cutIdx).Trim();
						// Pieces go in at i + n so they keep their order; the outer loop then
						// steps over them, and each is already within the limit.
						lines.Insert(i + n, subString);
						line = line.Substring(cutIdx);
						lineLength = line.Replace(HIGHLIGHT_MARKUP, string.Empty).Replace(SECTIONBREAK_TAG, string.Empty).Length;
						n++;
					}
					if (line.Trim().Length > 0)
					{
						lines.Insert(i + n, line.Trim());
					}
				}
			}
			for (int i = 0; i < lines.Count; i++)
			{
				// Markup becomes color tags only after wrapping, so tags never count toward line
				// length.
				lines[i] = lines[i].ReplaceMarkup(HIGHLIGHT_MARKUP, HIGHLIGHT_MARKUP, _highlightColorTag, _normalColorTag);
			}
			return lines;
		}

		private IEnumerator Animate(Payload payload)
		{
			if (_payload.autoDialog)
			{
				TweenAlpha fadeIn = TweenAlpha.Begin(_background.gameObject, _backgroundFadeDuration, _backgroundAlpha);
				fadeIn.method = UITweener.Method.EaseOut;
			}

			// Builds bracketed NGUI color tags from the colors' hex strings; PrepareLines and
			// CutToCharacter both need them, so this must come first.
			_highlightColorTag = "[{0}]".Populate(_highlightColor.ToHexString());
			_normalColorTag = "[{0}]".Populate(_normalColor.ToHexString());

			List<string> lines = PrepareLines(payload);

			StringBuilder stringBuilder = new StringBuilder();
			int currentLineIndex = 0;

			// For a quest-related NPC dialog the camera first cuts to the speaker of the first
			// line, and typing waits for one tap.
			if (!_payload.autoDialog && NpcDialogData.datasource.IsKeyForQuest(_payload.dialog.key))
			{
				_continued = false;
				if(lines.Count > 0)
				{
					CutToCharacter(lines[0]);
				}
				while (!_continued)
				{
					yield return null;
				}
			}

			while (currentLineIndex < lines.Count)
			{
				if (!_payload.autoDialog)
				{
					UIAudio.Play("UI_Subtitle");
				}

				_continued = false;

				int lineCount = 0;
				stringBuilder.Remove(0, stringBuilder.Length);
				// Collects up to _linesPerSection lines, stopping early after a line that ended
				// with <ns>; the tag itself is removed before display.
				while (currentLineIndex < lines.Count && lineCount < _linesPerSection)
				{
					string currentLine = lines[currentLineIndex];

					bool sectionBreak = currentLine.EndsWith(SECTIONBREAK_TAG);
					currentLine = currentLine.Replace(SECTIONBREAK_TAG, string.Empty);

					stringBuilder.Append(currentLine);
					bool lastLineInDialog = (currentLineIndex == lines.Count - 1);
					bool lastLineInSection = (lineCount == _linesPerSection - 1);
					// No newline after the last line of the dialog or of a full section, so the
					// label gets no trailing empty line in those cases.
					if (!lastLineInDialog && !lastLineInSection)
					{
						stringBuilder.Append("\n");
					}
					
					CutToCharacter(currentLine);

					currentLineIndex++;
					lineCount++;

					if (sectionBreak)
					{
						break;
					}
				}

				// The section starts with the normal color tag so untagged text uses _normalColor.
				string sectionText = _normalColorTag + stringBuilder.ToString();

				_dialogLabel.text = sectionText;
				Vector2 labelSize = _dialogLabel.printedSize;
				Vector3 p = _dialogLabel.transform.localPosition;
				// Measured on the complete section before typing, so the label is shifted left by
				// half its full printed width once and keeps that position while characters
				// appear.
				p.x = -labelSize.x / 2.0f;
				_dialogLabel.transform.localPosition = p;

				float characterIdx = 0;
				float prevIdx = 0;

				while (!_continued && characterIdx < sectionText.Length)
				{
					bool tagFound;
					// FindEndOfTag jumps over any [..] tags between the last and current
					// positions, so a half-typed tag never shows, and Mathf.Max keeps the cut from
					// falling behind the typed position. Example: a section starting with an
					// 8-character color tag reveals the whole tag, with no visible text, on the
					// first frame and continues from index 8.
					int idx = Mathf.Max(Mathf.FloorToInt(characterIdx), FindEndOfTag(sectionText, Mathf.FloorToInt(prevIdx), Mathf.FloorToInt(characterIdx), out tagFound));
					if (tagFound)
					{
						characterIdx = idx;
					}
					_dialogLabel.text = sectionText.Substring(0, idx);

					yield return null;

					prevIdx = characterIdx;
					// Uses the frame's delta time, so typing speed follows real elapsed time
					// rather than frame count.
					characterIdx += (_charactersPerSecond * Time.deltaTime);
				}

				_dialogLabel.text = sectionText;

				// Cleared so the tap that finished typing does not also skip the wait below.
				_continued = false;

				if (!_payload.autoDialog)
				{
					_tapToContinueLabel.gameObject.SetActive(true);
					_tapToContinueLabel.alpha = 1.0f;
					StringDB.SetText(_tapToContinueLabel, Strings.UI.NpcDialogScreen_TapToContinue_dialogue);
				}
				while (!_continued)
				{
					yield return null;
				}

				if (!_payload.autoDialog)
				{
					_tapToContinueLabel.gameObject.SetActive(false);
				}
			}

			_dialogLabel.text = string.Empty;

			// Quest dialogs only fade out here; FinishDialog runs from onCutsceneEnded instead.
			if (_payload.autoDialog)
			{
				TweenAlpha fadeOut = TweenAlpha.Begin(_background.gameObject, _backgroundFadeDuration, 0);
				fadeOut.method = UITweener.Method.EaseIn;
			}
			else
			{
				FinishDialog(payload, true);
			}
		}

		private void CutToCharacter(string currentLine)
		{
			// Speakers are detected by their highlighted name, so a name without the highlight
			// color tag in front is not matched.
			string highlightedHeroName = _highlightColorTag + Strings.HeroName;
			string highlightedNpcName = _highlightColorTag + Strings.NpcName;

			if (currentLine.Contains(highlightedHeroName))
			{
				if (_currentCutsceneObject != null)
				{
					_currentCutsceneObject.GotoLabel(HERO_CUTSCENE_LABEL, true, true);
				}
				// Updated even when there is no cutscene object.
				previousTalker = HERO_CUTSCENE_LABEL;
			}
			// Checked after the hero, so a line naming both ends on the NPC label.
			if (currentLine.Contains(highlightedNpcName))
			{
				if (_currentCutsceneObject != null)
				{
					_currentCutsceneObject.GotoLabel(NPC_CUTSCENE_LABEL, true, true);
				}
				previousTalker = NPC_CUTSCENE_LABEL;
			}
		}
		
		private void FinishDialog(Payload payload, bool goBack)
		{
			// During the tutorial, the NpcRelicTalk step tries a cinematic instead of closing the
			// screen.
			if (!Seltalio.data.Hero.playerProfile.isTutorialOver)
			{
				if (TutorialManager.currentTutorial.tutorialId == TutorialManager.TutorialId.NpcRelicTalk)
				{
					GameController.gameStateManager.TryCinematic(true);
				}
				else if (goBack)
				{
					UIController.instance.GoBack(TransitionType.None);
				}
			}
			else if (goBack)
			{
				UIController.instance.GoBack(TransitionType.None);
			}

			// Runs after any GoBack above, in both quest and NPC dialogs.
			payload.finishAction.SafeInvoke();

			//Mainly intended as a backbone for people that "talks" 
			//otherwise we'd have to add specific quest talking events for every quest
			Controllers.QuestManager.FireQuestEvent(new NPCQuestEventArgs(new Location(Zone.ZoneId.Anywhere, Zone.RegionId.Anywhere), NPCQuestEventArgs.NPCQuestEventAction.Talk));
		}

		/// <summary>
		/// Scans from startIdx to endIdx, and at each '[' jumps past the matching ']', repeatedly
		/// for adjacent tags. When a tag was seen the result lies past endIdx; otherwise endIdx
		/// itself is returned.
		/// </summary>
		private int FindEndOfTag(string text, int startIdx, int endIdx, out bool tagFound)
		{
			tagFound = false;

			int idx = startIdx;
			for (; idx <= endIdx; idx++)
			{
				while (idx < text.Length && text[idx] == '[')
				{
					tagFound = true;
					int tagEnd = text.IndexOf(']', idx);
					if (tagEnd > -1)
					{
						idx = tagEnd + 1;
					}
					else
					{
						// An unclosed tag is logged and the scan goes on one character at a time.
						Log.Error("Unclosed formatting tag:\n" + text);
						break;
					}
				}
				if (idx > endIdx)
				{
					break;
				}
			}

			return tagFound ? idx : endIdx;
		}

		/// <summary>
		/// Input for Show: the cutscene may be null, autoDialog selects quest mode, and
		/// finishAction runs in FinishDialog.
		/// </summary>
		public class Payload
		{
			public Cinematics.CutsceneObject npcDialogCutscene;
			public NpcDialog dialog;
			public Action finishAction;
			public bool autoDialog;
			public bool skippable;
		}
	}
}
