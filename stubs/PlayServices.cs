// Stand-in for the Google Play Games object "PlayServices" (a sign-in service): prints each call,
// keeps the scores sent and shows them as the leaderboard.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayServices : MonoBehaviour {
	public List<long> scores = new List<long>();

	void ShowLeads () { Console.WriteLine("PlayServices leaderboard: " + string.Join(", ", scores)); }
	void Starter () { Console.WriteLine("PlayServices achievement: first win"); }
	void SubmitScores (long time) {
		scores.Add(time);
		Console.WriteLine("PlayServices score sent: " + time);
	}
}
