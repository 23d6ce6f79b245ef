// Stand-in for NGUI's UIInput: an editable text field. Holds the value (shown on its label, or the
// default text when empty); changing the value runs onChange with UIInput.current set.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public enum InputType
	{
		Standard,
		AutoCorrect,
		Password,
	}

	public static UIInput current;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public int characterLimit;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private string mValue = string.Empty;
	[SerializeField] private string mDefaultText = string.Empty;

	/// <summary>The typed text, cut to characterLimit. A different value runs onChange.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? string.Empty;
			if (characterLimit > 0 && v.Length > characterLimit)
			{
				v = v.Substring(0, characterLimit);
			}
			if (mValue == v)
			{
				return;
			}
			mValue = v;
			UpdateLabel();
			ExecuteOnChange();
		}
	}

	public void UpdateLabel()
	{
		if (label == null)
		{
			return;
		}
		if (string.IsNullOrEmpty(mValue))
		{
			label.text = mDefaultText;
			return;
		}
		label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
	}

	protected void ExecuteOnChange()
	{
		if (current != null && current != this)
		{
			return;
		}
		UIInput before = current;
		current = this;
		try
		{
			EventDelegate.Execute(onChange);
		}
		finally
		{
			current = before;
		}
	}

	protected void Start()
	{
		UpdateLabel();
	}
}
