using UnityEngine;
using Xunit;

// The stand-in engine is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests {
	[Fact]
	public void QualityManagerSetsTheLevelItKnows () {
		foreach(var (quality, level) in new[] { ("High", QualityLevel.Good), ("Medium", QualityLevel.Fast), ("Low", QualityLevel.Fastest), ("Ultra", QualityLevel.Fastest) }) {
			Engine.Clear();
			QualityManager.Quality = quality;
			new GameObject("Quality").AddComponent<QualityManager>();
			Engine.Load();
			Engine.Frame();
			Assert.Equal(level, QualitySettings.currentLevel);
		}
	}
}
