// Stand-in for the PlayHaven ads plug-in: PlayHavenManager, the ad service's component. Plain: it holds nothing.
using UnityEngine;

namespace PlayHaven
{
	/// <summary>The ad service's component on the ad manager's object. Plain: no service behind it.</summary>
	public class PlayHavenManager : MonoBehaviour
	{
	}
}
