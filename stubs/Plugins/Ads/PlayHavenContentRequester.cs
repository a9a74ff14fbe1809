// Stand-in for the PlayHaven ads plug-in: PlayHavenContentRequester, which asks for a placement's content.
// Plain: a request is logged ("PlayHaven: ...") and kept in PlayHavenContentRequester.calls; nothing is shown.
using System.Collections.Generic;
using UnityEngine;

namespace PlayHaven
{
	/// <summary>Requests the content of one placement. Plain: nothing is shown.</summary>
	public class PlayHavenContentRequester : MonoBehaviour
	{
		/// <summary>Every line logged by requesters, oldest first.</summary>
		public static readonly List<string> calls = new List<string>();

		/// <summary>The placement's name, e.g. "more_games".</summary>
		public string placement;

		/// <summary>Asks for the placement's content. Plain: logged; nothing is shown.</summary>
		public void Request()
		{
			string line = "PlayHaven: Request " + placement + " (nothing shown)";
			calls.Add(line);
			Debug.Log(line);
		}
	}
}
