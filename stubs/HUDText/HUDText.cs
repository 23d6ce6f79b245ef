// Stand-in for the HUDText add-on of NGUI: floating texts (damage numbers, notices). Add puts a
// text up as a child UILabel; each entry stays for its stay time, then rises and fades out over
// the following seconds and is removed. Newer entries push older ones up so they do not overlap.
// Passing the id of an entry that is still shown replaces its text instead of adding a new one.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	private class Entry
	{
		public string id;
		public float time;
		public float stay;
		public float offset;
		public float randomX;
		public bool numeric;
		public float number;
		public UILabel label;
	}

	/// <summary>Seconds over which an entry rises by riseDistance after its stay time.</summary>
	public const float fadeDuration = 2f;

	public UIFont bitmapFont;
	public Font trueTypeFont;
	public int fontSize = 20;
	public UILabel.Effect effect = UILabel.Effect.None;
	public Color effectColor = Color.black;
	public float riseDistance = 40f;
	public float scaleInDuration = 0.25f;
	public bool destroyWhenFinished;
	public bool useRandom;
	public float randomRange = 30f;

	private readonly List<Entry> mList = new List<Entry>();
	private float mTime;
	private int mNextId;

	/// <summary>The texts shown now, newest last.</summary>
	public List<string> texts
	{
		get
		{
			List<string> result = new List<string>();
			foreach (Entry e in mList)
			{
				result.Add(e.label != null ? e.label.text : string.Empty);
			}
			return result;
		}
	}

	public string Add(object obj, Color c, float stayDuration, int fontSizeChange)
	{
		return Add(obj, c, stayDuration, fontSizeChange, null);
	}

	/// <summary>
	/// Shows obj (a string, or a number shown with its sign) in colour c for stayDuration seconds
	/// before it fades; fontSizeChange is added to fontSize. Returns the entry's id; with the id of
	/// an entry still shown, that entry is updated and restarted instead.
	/// </summary>
	public string Add(object obj, Color c, float stayDuration, int fontSizeChange, string id)
	{
		if (!enabled)
		{
			return id ?? string.Empty;
		}
		Entry entry = null;
		if (!string.IsNullOrEmpty(id))
		{
			entry = mList.Find(e => e.id == id);
		}
		if (entry == null)
		{
			entry = new Entry();
			entry.id = "hud" + (++mNextId).ToString(CultureInfo.InvariantCulture);
			entry.randomX = useRandom ? Random.Range(-randomRange, randomRange) : 0f;
			entry.label = NGUITools.AddWidget<UILabel>(gameObject);
			entry.label.name = "HUDText " + entry.id;
			entry.label.bitmapFont = bitmapFont;
			entry.label.trueTypeFont = trueTypeFont;
			entry.label.effectStyle = effect;
			entry.label.effectColor = effectColor;
			entry.label.overflowMethod = UILabel.Overflow.ResizeFreely;
			mList.Add(entry);
		}
		entry.time = mTime;
		entry.stay = Mathf.Max(0f, stayDuration);
		entry.numeric = obj is float || obj is int || obj is double || obj is long;
		if (entry.numeric)
		{
			entry.number = System.Convert.ToSingle(obj, CultureInfo.InvariantCulture);
			entry.label.text = (entry.number < 0f ? "" : "+") + Mathf.RoundToInt(entry.number).ToString(CultureInfo.InvariantCulture);
		}
		else
		{
			entry.label.text = obj != null ? obj.ToString() : string.Empty;
		}
		entry.label.fontSize = Mathf.Max(1, fontSize + fontSizeChange);
		entry.label.color = c;
		entry.label.alpha = 1f;
		Layout();
		return entry.id;
	}

	protected void Update()
	{
		Advance(Time.unscaledDeltaTime);
	}

	/// <summary>Moves the texts on by delta seconds (what Update does each frame).</summary>
	public void Advance(float delta)
	{
		mTime += delta;
		for (int i = mList.Count - 1; i >= 0; i--)
		{
			Entry e = mList[i];
			float fading = mTime - e.time - e.stay;
			if (fading >= fadeDuration || e.label == null)
			{
				if (e.label != null)
				{
					NGUITools.Destroy(e.label.gameObject);
				}
				mList.RemoveAt(i);
			}
		}
		Layout();
		if (destroyWhenFinished && mList.Count == 0)
		{
			Destroy(gameObject);
		}
	}

	private void Layout()
	{
		float lowest = float.MinValue;
		for (int i = mList.Count - 1; i >= 0; i--)
		{
			Entry e = mList[i];
			if (e.label == null)
			{
				continue;
			}
			float age = mTime - e.time;
			float fading = Mathf.Max(0f, age - e.stay);
			float share = Mathf.Clamp01(fading / fadeDuration);
			e.offset = riseDistance * share;
			if (lowest > float.MinValue && e.offset < lowest)
			{
				e.offset = lowest;
			}
			lowest = e.offset + e.label.fontSize;
			float scale = scaleInDuration > 0f ? Mathf.Clamp01(age / scaleInDuration) : 1f;
			e.label.alpha = 1f - share;
			Transform t = e.label.transform;
			t.localPosition = new Vector3(e.randomX, e.offset, 0f);
			t.localScale = new Vector3(scale, scale, 1f);
		}
	}
}
