/*
 * Checks that an asteroid's first frame replaces a preset stock of 42 with one drawn from its
 * class's range, and that class 7 keeps the 42.
 */
using UnityEngine;
using Xunit;

// The scripts share the engine's static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AsteroidTests
{
    [Theory]
    [InlineData(1, 100, 2000)]
    [InlineData(2, 2000, 7000)]
    [InlineData(3, 10000, 15000)]
    [InlineData(4, 50000, 55000)]
    [InlineData(5, 70000, 75000)]
    [InlineData(6, 100000, 150000)]
    [InlineData(7, 42, 42)]
    public void StockIsRolledFromTheClassAtStart(int classAsteroid, float min, float max)
    {
        Engine.Reset();
        AsteroidScript asteroid = new GameObject("Asteroid").AddComponent<AsteroidScript>();
        asteroid.classAsteroid = classAsteroid;
        asteroid.ressourceAmount = 42;
        // This one frame runs Awake and Start, so no scene is needed.
        Engine.Frame(new KeyCode[0]);
        Assert.InRange(asteroid.ressourceAmount, min, max);
    }
}
