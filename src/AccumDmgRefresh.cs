using UnityEngine;

public static class AccumDmgRefresh
{
	// back on the open sea: one of the sea tracks
	public static void Play_Discover_Music()
	{
		// The int overload of Random.Range excludes the upper bound, so only tracks 0 and 1 are
		// ever picked.
		H_Sound_Music.playTrack(Random.Range(0, 2));
	}
}
