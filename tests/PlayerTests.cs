/*
 * Builds a Player with an Image bar, sets Health and Dexterity, and runs one 0.1-second frame so
 * the component has started before the test calls it. Tests check that hits clamp health at zero,
 * that dexterity 0 misses and 100 hits for 10 over 200 tries each, and the bar's fill.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    static Player Fighter(int health, int dexterity)
    {
        var player = new GameObject("fighter").AddComponent<Player>();
        player.HealthBar = new GameObject("bar").AddComponent<Image>();
        player.Health = health;
        player.Dexterity = dexterity;
        Engine.Frame(0.1f);
        return player;
    }

    [Fact]
    public void HitClampsHealthAtZero()
    {
        Assert.Equal(0, Fighter(5, 50).fightHit(10));
    }

    [Fact]
    public void DexterityZeroNeverHitsAndHundredAlwaysDoes()
    {
        Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal(0, Fighter(100, 0).fightAttack()));
        Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal(10, Fighter(100, 100).fightAttack()));
    }

    [Fact]
    public void BarShowsHealthLeftAndIsEmptyWithHealthZero()
    {
        var player = Fighter(100, 50);
        player.fightHit(25);
        Engine.Frame(0.1f);
        // 25 of 100 health lost leaves a fill of 0.75.
        Assert.Equal(0.75f, player.HealthBar.fillAmount);
        Assert.Equal(0f, Fighter(0, 50).HealthBar.fillAmount);
    }
}
