/*
 * Plays scenes through the GameTest helpers and checks what a bullet does when it lands. A shot
 * can end in a blood, wall or metal impact effect and a decal at the point hit, and it can damage
 * the player or an enemy. The bullet, impact and decal pools are also checked: a pool with no free
 * bullet fires nothing, and pooled objects go back to the pool after their lifetimes. The view is
 * aimed by dragging the touch zone, and shots are fired with short waits after them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BulletTests : GameTest
{
    /// <summary>
    /// Finds the first active object whose name begins with the prefix followed by "(Clone)", so
    /// only pooled copies count, and returns its T component; when no such object exists,
    /// FirstOrDefault gives null.
    /// </summary>
    static T Active<T>(string prefix) where T : Component =>
        Engine.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith(prefix + "(Clone)")).Select(o => o.GetComponent<T>()).FirstOrDefault();

    static void Shoot()
    {
        Fire(0.1f);
        Run("wait 0.2");
    }

    /// <summary>
    /// Drags the touch zone sideways by a third of the given number, so Turn(-45) sends the drag
    /// "-15 0 30", and then waits a second before the next step.
    /// </summary>
    static void Turn(float degrees) => Run($"drag \"Touch Zone\" {degrees / 3} 0 30", "wait 1");

    [Fact]
    public void BulletsHitWallMetalEnemyAndPlayer()
    {
        Play(1);
        Run("wait 1");
        Get<Pools>("Pool").fireBullet(Obj("Player").transform.position, new Vector3(5, 1, 6));
        Run("wait 0.2");
        Assert.Equal("Hp96", TextOf("HpText"));
        Assert.NotNull(Active<FXPools>("Blood Impact"));

        // The turns add up: -45, then +90, then -45 bring the aim back to where it started before
        // the shot at the static enemy.
        Turn(-45);
        Shoot();
        Assert.Equal(9.75f, Active<FXPools>("Wall Impact")._localPosition.z, 2);
        Assert.Equal(9.75f, Active<BulletDecals>("Decal").transform.position.z, 2);
        Turn(90);
        Shoot();
        Assert.Equal(14f, Active<FXPools>("Metal Impact")._localPosition.x, 2);
        Turn(-45);
        var enemy = Get<Enemy>("Enemy Static");
        Shoot();
        Assert.Equal(66f, Field<float>(enemy, "_localHealthMeasure"));
        Assert.Contains(Engine.Objects, o => o.activeSelf && o.name == "Blood Impact(Clone)" && o.transform.position.z == 14.5f);
    }

    [Fact]
    public void ABusyPoolFiresNothingAndBulletsReturnAtEndOfLife()
    {
        Play(1);
        Run("wait 1");
        var far = new Vector3(0, 500, 0);
        var bullets = Pooled<Bullet>().Where(b => b.name.EndsWith("(Clone)")).ToArray();
        foreach (var b in bullets) Get<Pools>("Pool").fireBullet(far, new Vector3(5, 1, 0));
        // Every cloned bullet is already in flight toward the far point, so this extra call finds
        // no free bullet; the asserts check that it changed no target and freed nothing.
        Get<Pools>("Pool").fireBullet(Vector3.zero, new Vector3(5, 1, 0));
        Assert.All(bullets, b => Assert.Equal(far, b._targetPosition));
        Assert.All(bullets, b => Assert.False(b._bulletAvailabilityStatus));
        Run("wait 2");
        Assert.All(bullets, b => Assert.True(b._bulletAvailabilityStatus && !b.gameObject.activeSelf));
    }

    [Fact]
    public void ImpactEffectPlaysAtTheHitAndReturnsToThePool()
    {
        Play(30);
        Run("wait 1");
        Turn(-45);
        Shoot();
        var impact = Active<FXPools>("Wall Impact");
        var decal = Active<BulletDecals>("Decal");
        Assert.Equal(270f, impact.transform.eulerAngles.x, 1);
        Assert.True(impact.GetComponent<ParticleSystem>().isPlaying);
        Assert.StartsWith("Wall Impact ", impact.gameObject.GetComponents<AudioSource>().Last().lastClip.name);
        Run("wait 1");
        Assert.False(impact.gameObject.activeSelf);
        Assert.True(impact._availablityStatus);
        // The decal outlives the impact: the impact is back in its pool after one second while the
        // decal is still shown, and the decal returns only after 4.2 seconds more.
        Assert.True(decal.gameObject.activeSelf);
        Run("wait 4.2");
        Assert.False(decal.gameObject.activeSelf);
        Assert.True(decal._availabilityStatus);
    }
}
