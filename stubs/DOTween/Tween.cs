// Replaces DOTween (DG.Tweening): tweens, sequences and their settings, run on the engine
// stand-in's frames by a hidden object's Update. Written from the game's calls; the package
// itself is not to be had here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate void TweenCallback<in T>(T value);
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum LoopType
	{
		Restart,
		Yoyo,
	}

	public abstract class Tween
	{
		internal object id;
		internal float delay;
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.Unset;
		internal TweenCallback onComplete;
		internal bool isPaused;
		internal bool isKilled;
		internal bool isStarted;
		internal bool isComplete;
		internal Sequence owner;
		float mElapsed;

		internal Tween()
		{
			TweenRunner.Add(this);
		}

		public void Kill(bool complete = false)
		{
			if (isKilled)
			{
				return;
			}
			if (complete)
			{
				Goto(float.MaxValue);
			}
			isKilled = true;
		}

		/// <summary>The delay is left out; an endless loop lasts forever.</summary>
		public float Duration(bool includeLoops = true)
		{
			if (!includeLoops)
			{
				return duration;
			}
			return loops < 0 ? float.PositiveInfinity : duration * loops;
		}

		internal void Advance(float deltaTime)
		{
			mElapsed += deltaTime;
			Goto(mElapsed);
		}

		/// <summary>Shows the tween at a time counted from its start, delay included.</summary>
		internal void Goto(float time)
		{
			// A nested tween that has finished stays at its end when its sequence loops, because
			// isComplete is never reset; DOTween replays nested tweens on each loop.
			if (isComplete || time < delay)
			{
				return;
			}
			if (!isStarted)
			{
				isStarted = true;
				Startup();
			}
			float t = time - delay;
			bool done = loops >= 0 && t >= duration * loops;
			float local;
			if (done)
			{
				local = (loopType == LoopType.Yoyo && loops % 2 == 0) ? 0f : duration;
			}
			else
			{
				int loop = duration > 0f ? (int)(t / duration) : 0;
				local = t - loop * duration;
				if (loopType == LoopType.Yoyo && loop % 2 == 1)
				{
					local = duration - local;
				}
			}
			Render(local);
			if (done)
			{
				isComplete = true;
				if (owner == null)
				{
					isKilled = true;
				}
				if (onComplete != null)
				{
					onComplete();
				}
			}
		}

		internal virtual void Startup()
		{
		}

		internal abstract void Render(float time);
	}

	public class Tweener : Tween
	{
		readonly Action mStartup;
		readonly Action<float> mApply;

		internal Tweener(float duration, Action startup, Action<float> apply)
		{
			this.duration = duration;
			mStartup = startup;
			mApply = apply;
		}

		internal override void Startup()
		{
			if (mStartup != null)
			{
				mStartup();
			}
		}

		internal override void Render(float time)
		{
			if (mApply != null)
			{
				mApply(Easing.Evaluate(ease, duration > 0f ? time / duration : 1f));
			}
		}
	}

	/// <summary>Plays the tweens put into it; they no longer run on their own.</summary>
	public sealed class Sequence : Tween
	{
		class Entry
		{
			public Tween tween;
			public float start;
		}

		readonly List<Entry> mEntries = new List<Entry>();
		float mLastAppendAt;

		internal Sequence()
		{
		}

		internal void Insert(Tween tween, bool join)
		{
			float start = join ? mLastAppendAt : duration;
			if (!join)
			{
				mLastAppendAt = start;
			}
			tween.owner = this;
			mEntries.Add(new Entry { tween = tween, start = start });
			duration = Math.Max(duration, start + tween.delay + tween.Duration());
		}

		internal override void Render(float time)
		{
			foreach (Entry e in mEntries)
			{
				if (!e.tween.isKilled)
				{
					e.tween.Goto(time - e.start);
				}
			}
		}
	}

	/// <summary>The hidden object whose Update drives every tween that runs on its own.</summary>
	class TweenRunner : MonoBehaviour
	{
		static TweenRunner sInstance;
		readonly List<Tween> mTweens = new List<Tween>();

		internal static List<Tween> Tweens
		{
			get
			{
				if (sInstance == null)
				{
					GameObject go = new GameObject("[DOTween]");
					go.hideFlags = HideFlags.HideInInspector;
					sInstance = go.AddComponent<TweenRunner>();
				}
				return sInstance.mTweens;
			}
		}

		internal static void Add(Tween tween)
		{
			Tweens.Add(tween);
		}

		void Update()
		{
			foreach (Tween t in mTweens.ToArray())
			{
				if (!t.isKilled && !t.isPaused && t.owner == null)
				{
					// Every tween advances by the scaled Time.deltaTime; this stub has no unscaled
					// or other update types, unlike DOTween's SetUpdate.
					t.Advance(Time.deltaTime);
				}
			}
			mTweens.RemoveAll(t => t.isKilled || t.owner != null);
		}
	}
}
