// Stand-in for the Unity engine: yield instructions for coroutines (WaitForSeconds, WaitWhile, AsyncOperation, WWW).
using System;
using System.Collections;
using System.IO;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float resumeAt;
		internal int tick;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => predicate();
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress => isDone ? 1f : 0f;
	}

	public class WWW : CustomYieldInstruction
	{
		readonly string url;
		string _text, _error;
		bool fetched;
		public WWW(string url) { this.url = url; }

		void Fetch()
		{
			if (fetched) return;
			fetched = true;
			try
			{
				if (url.StartsWith("http://") || url.StartsWith("https://"))
					using (var http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) })
						_text = http.GetStringAsync(url).GetAwaiter().GetResult();
				else
					_text = File.ReadAllText((url.StartsWith("file://") ? url.Substring(7) : url).Replace('\\', '/'));
			}
			catch (Exception e) { _text = ""; _error = e.Message; }
		}
		/// <summary>
		/// Blocks to fetch on the first read and is always true; Unity's WWW loads in the
		/// background until it is done.
		/// </summary>
		public bool isDone { get { Fetch(); return true; } }
		public override bool keepWaiting => !isDone;
		public string text { get { Fetch(); return _text; } }
		public string error { get { Fetch(); return _error; } }
		/// <summary>
		/// A new blank 64×64 texture, not the downloaded image as in Unity.
		/// </summary>
		public Texture2D texture { get { Fetch(); return new Texture2D(64, 64); } }
	}
}
