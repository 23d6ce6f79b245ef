// Stand-in for iTween: the calls the game makes (ShakePosition, ShakeRotation, PunchPosition,
// MoveFrom, Stop, StopByName, Pause, Resume). Each tween is an iTween component added to the
// target GameObject that animates it on the stand-in engine's frames with Time.deltaTime and removes
// itself at the end, leaving the object at its end value. Argument tables take the keys "x", "y",
// "z" (amounts), "time" (seconds), and also "name" (for StopByName), "delay" (seconds) and
// "oncomplete" (a message sent to "oncompletetarget", or to the target, with "oncompleteparams").
// A new tween of the same kind on the same object stops the one running there.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	private enum Kind
	{
		ShakePosition,
		ShakeRotation,
		PunchPosition,
		MoveFrom
	}

	private static readonly List<iTween> _running = new List<iTween>();

	private Kind _kind;
	private Vector3 _amount;
	private Vector3 _start;
	private Vector3 _end;
	private float _time = 1f;
	private float _delay;
	private float _elapsed;
	private bool _begun;
	private bool _stopped;
	private bool _paused;
	private string _name;
	private string _onComplete;
	private GameObject _onCompleteTarget;
	private object _onCompleteParams;

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.ShakePosition, amount, time, null);
	}

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, Kind.ShakePosition, AmountFrom(args), TimeFrom(args), args);
	}

	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.ShakeRotation, amount, time, null);
	}

	public static void PunchPosition(GameObject target, Hashtable args)
	{
		Launch(target, Kind.PunchPosition, AmountFrom(args), TimeFrom(args), args);
	}

	/// <summary>Jumps the object to position now and moves it back to where it was.</summary>
	public static void MoveFrom(GameObject target, Vector3 position, float time)
	{
		iTween tween = Launch(target, Kind.MoveFrom, position, time, null);
		if (tween != null)
		{
			tween._end = target.transform.position;
			tween._start = position;
			target.transform.position = position;
			tween._begun = true;
		}
	}

	/// <summary>Stops every running iTween in the scene where it stands.</summary>
	public static void Stop()
	{
		foreach (iTween tween in Live())
		{
			tween.Finish(false);
		}
	}

	public static void StopByName(string name)
	{
		foreach (iTween tween in Live())
		{
			if (tween._name == name)
			{
				tween.Finish(false);
			}
		}
	}

	public static void Pause()
	{
		foreach (iTween tween in Live())
		{
			tween._paused = true;
		}
	}

	public static void Resume()
	{
		foreach (iTween tween in Live())
		{
			tween._paused = false;
		}
	}

	private static iTween Launch(GameObject target, Kind kind, Vector3 amount, float time, Hashtable args)
	{
		if (target == null)
		{
			return null;
		}
		foreach (iTween other in Live())
		{
			if (other.gameObject == target && other._kind == kind)
			{
				other.Finish(false);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween._kind = kind;
		tween._amount = amount;
		tween._time = Math.Max(0f, time);
		if (args != null)
		{
			tween._name = args["name"] as string;
			tween._delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
			tween._onComplete = args["oncomplete"] as string;
			tween._onCompleteTarget = args["oncompletetarget"] as GameObject;
			tween._onCompleteParams = args["oncompleteparams"];
		}
		_running.Add(tween);
		return tween;
	}

	private static List<iTween> Live()
	{
		_running.RemoveAll(t => t == null || t._stopped);
		return new List<iTween>(_running);
	}

	private static Vector3 AmountFrom(Hashtable args)
	{
		return new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z"));
	}

	private static float TimeFrom(Hashtable args)
	{
		return args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
	}

	private static float Number(Hashtable args, string key)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
	}

	private void Update()
	{
		if (_stopped || _paused)
		{
			return;
		}
		if (_delay > 0f)
		{
			_delay -= Time.deltaTime;
			return;
		}
		if (!_begun)
		{
			_start = _kind == Kind.ShakeRotation ? transform.eulerAngles : transform.position;
			_begun = true;
		}
		_elapsed += Time.deltaTime;
		float p = _time > 0f ? Math.Min(1f, _elapsed / _time) : 1f;
		Apply(p);
		if (p >= 1f)
		{
			Finish(true);
		}
	}

	private void Apply(float p)
	{
		switch (_kind)
		{
		case Kind.ShakePosition:
			transform.position = p >= 1f ? _start : _start + Jitter(_amount * (1f - p));
			break;
		case Kind.ShakeRotation:
			transform.eulerAngles = p >= 1f ? _start : _start + Jitter(_amount * (1f - p));
			break;
		case Kind.PunchPosition:
			// Swings towards the amount and back twice, dying away to the start.
			float swing = p >= 1f ? 0f : (float)Math.Sin(p * Math.PI * 4.0) * (1f - p);
			transform.position = _start + _amount * swing;
			break;
		case Kind.MoveFrom:
			// easeOutExpo, iTween's default curve.
			float eased = p >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * p);
			transform.position = _start + (_end - _start) * eased;
			break;
		}
	}

	private static Vector3 Jitter(Vector3 range)
	{
		return new Vector3(UnityEngine.Random.Range(-range.x, range.x), UnityEngine.Random.Range(-range.y, range.y), UnityEngine.Random.Range(-range.z, range.z));
	}

	private void Finish(bool completed)
	{
		if (_stopped)
		{
			return;
		}
		_stopped = true;
		_running.Remove(this);
		Destroy(this);
		if (completed && !string.IsNullOrEmpty(_onComplete))
		{
			GameObject receiver = _onCompleteTarget != null ? _onCompleteTarget : gameObject;
			receiver.SendMessage(_onComplete, _onCompleteParams, SendMessageOptions.DontRequireReceiver);
		}
	}
}
