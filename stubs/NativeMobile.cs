// Stand-in for the native mobile services (Game Center / Google Play Games): leaderboards and
// achievements of the local player, kept in memory.
using System;
using System.Collections.Generic;

/// <summary>
/// Scores and achievement progress (in percent) of the local player.
/// </summary>
public class NativeMobile
{
	readonly Dictionary<string, int> bestScores = new Dictionary<string, int>();
	readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

	/// <summary>
	/// The best score submitted to each leaderboard.
	/// </summary>
	public IReadOnlyDictionary<string, int> BestScores
	{
		get
		{
			return this.bestScores;
		}
	}

	public void SubmitScore(string leaderboard, int score)
	{
		int best;
		if (!this.bestScores.TryGetValue(leaderboard, out best) || score > best)
		{
			this.bestScores[leaderboard] = score;
		}
	}

	public void UnlockAchievement(string id)
	{
		this.achievements[id] = 100;
	}

	/// <summary>
	/// The progress of the achievement in percent: 0 until reported, 100 when unlocked.
	/// </summary>
	public double GetAchievementProgress(string id)
	{
		double progress;
		return this.achievements.TryGetValue(id, out progress) ? progress : 0;
	}

	/// <summary>
	/// Reports the achievement's progress as that percent; progress never goes back, nor past 100.
	/// </summary>
	public void IncrementAchievement(string id, float percent)
	{
		this.achievements[id] = Math.Min(100, Math.Max(this.GetAchievementProgress(id), percent));
	}
}
