// Stand-in for NGUI's UIInput: an editable text field. Holds the value (shown on its label, or the
// default text when empty); changing the value by code or by typing runs onChange, Submit runs
// onSubmit, each with UIInput.current set.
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

	public enum Validation
	{
		None,
		Integer,
		Float,
		Alphanumeric,
		Username,
		Name,
		Filename,
	}

	public static UIInput current;
	public static UIInput selection;

	public UILabel label;
	public InputType inputType = InputType.Standard;
	public Validation validation = Validation.None;
	public int characterLimit;
	public string savedAs;
	public Color activeTextColor = Color.white;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] private string mValue = string.Empty;
	[SerializeField] private string mDefaultText = string.Empty;

	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? string.Empty;
			UpdateLabel();
		}
	}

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

	public string text
	{
		get { return value; }
		set { this.value = value; }
	}

	public bool isSelected
	{
		get { return selection == this; }
		set
		{
			if (value)
			{
				selection = this;
			}
			else if (selection == this)
			{
				selection = null;
			}
		}
	}

	/// <summary>Types characters at the end of the value, as a keyboard would (for hosts/tests).</summary>
	public void Insert(string typed)
	{
		value = mValue + typed;
	}

	public void RemoveFocus()
	{
		isSelected = false;
	}

	/// <summary>Runs onSubmit with this input as UIInput.current.</summary>
	public void Submit()
	{
		if (current != null)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(onSubmit);
		}
		finally
		{
			current = null;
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
