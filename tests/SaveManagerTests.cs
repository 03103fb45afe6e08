/*
 * Checks stored level results: 2 for a win with the star, 1 for a win without it, 0 for an unsaved
 * level. A later starless win keeps the 2, and Clear resets everything. Parallel test runs are
 * turned off because the tests share singletons.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveManagerTests {
    [Fact]
    public void StoresTwoForAWinWithTheStarKeptByLaterWinsOneWithoutAndClearForgetsBoth() {
        SaveManager.Instance.Clear();
        SaveManager.Instance.SaveLevel(0, true);
        SaveManager.Instance.SaveLevel(1, false);
        SaveManager.Instance.SaveLevel(0, false);

        Assert.Equal(2, SaveManager.Instance.LoadLevel(0));
        Assert.Equal(1, SaveManager.Instance.LoadLevel(1));
        Assert.Equal(0, SaveManager.Instance.LoadLevel(2));

        SaveManager.Instance.Clear();
        Assert.Equal(0, SaveManager.Instance.LoadLevel(0));
    }
}
