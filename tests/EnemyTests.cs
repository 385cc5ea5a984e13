/*
 * Plays scenes through the GameTest helpers and checks how enemies behave. Enemies turn toward the
 * player and shoot once they are alerted, and they stop shooting after the player dies. A patrol
 * rests at a waypoint, walks on, and sprints once alerted. A unit falls as a ragdoll on its last
 * hit. New units are sent along free paths until the kill target is reached, and then the game is
 * won. An enemy's state is read from its Animator, and units are killed through the Kill helper
 * followed by a short wait.
 */
using System.Collections;
using System.Linq;
using SWS;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    static string State(string enemy) => Get<Animator>(enemy).currentState;

    /// <summary>The first shot, fired to the left of every unit.</summary>
    static void AlertByShot()
    {
        Run("drag \"Touch Zone\" -20 0 30");
        Fire(0.15f);
    }

    static void KillAndWait(Enemy enemy)
    {
        Kill(enemy);
        Run("wait 0.05");
    }

    /// <summary>
    /// Only active enemies that are not destroyed are returned, so a killed unit drops out of this
    /// list as soon as it is gone.
    /// </summary>
    static Enemy[] Living => Object.FindObjectsOfType<Enemy>();

    [Fact]
    public void AlertedUnitsTurnToThePlayerAndShootUntilItDies()
    {
        Play(30);
        Run("wait 1");
        AlertByShot();
        Run("wait 3");
        var unit = Obj("Enemy Static").transform;
        Vector3 to = Obj("Player").transform.position - unit.position;
        // With a precision of 0, both yaw values are rounded to whole degrees before they are
        // compared, so the unit must face the player horizontally to within about half a degree,
        // with no pitch.
        Assert.Equal(Quaternion.LookRotation(to).eulerAngles.y, unit.eulerAngles.y, 0);
        Assert.Equal(0f, unit.eulerAngles.x);
        Assert.True(Get<ParticleSystem>("Enemy Muzzle").isPlaying);
        Assert.Contains(Obj("Enemy Static").GetComponents<AudioSource>()[0].lastClip.name, new[] { "burst", "single" });
        Assert.NotEqual("Hp100", TextOf("HpText"));
        // At least one pooled bullet must be aimed exactly at the player or at one of the objects
        // named "Hit Location".
        var targets = Engine.Objects.Where(o => o.name.StartsWith("Hit Location") || o.name == "Player").Select(o => o.transform.position).ToList();
        Assert.Contains(Pooled<Bullet>(), b => targets.Contains(b._targetPosition));

        Run("click Player decreaseHealth 1000", "wait 1.2");
        Time.timeScale = 1;
        Run("wait 1.5");
        // The shot count read here must stay the same over the next three seconds, which shows
        // that the unit stopped firing after the player's death.
        int shots = Obj("Enemy Static").GetComponents<AudioSource>()[0].oneShots;
        Run("wait 3");
        Assert.Equal(shots, Obj("Enemy Static").GetComponents<AudioSource>()[0].oneShots);
    }

    [Fact]
    public void PatrolRestsAtItsWaypointWalksOnAndSprintsWhenAlerted()
    {
        Play(1);
        Run("wait 2.6");
        // The patrol stands at x = -2 in its look-around state for at least another second, then
        // moves past x = -1.9 once it is back in its patrol state.
        Assert.Equal("Look Around", State("Enemy Patrol"));
        Assert.Equal(-2f, Obj("Enemy Patrol").transform.position.x, 2);
        Run("wait 1");
        Assert.Equal(-2f, Obj("Enemy Patrol").transform.position.x, 2);
        Run("wait 1.2");
        Assert.Equal("Patrol", State("Enemy Patrol"));
        Assert.True(Obj("Enemy Patrol").transform.position.x > -1.9f);
        Assert.Equal("Patrol", State("Enemy Static"));

        Run("wait 0.3");
        AlertByShot();
        Assert.Equal("Alert Sprint", State("Enemy Patrol"));
        Assert.Equal(5f, Get<splineMove>("Enemy Patrol").speed);
    }

    [Fact]
    public void AUnitFallsOnItsLastHit()
    {
        Play(1);
        Run("wait 0.1");
        var unit = Get<Enemy>("Enemy Static");
        var ragdoll = Field<Enemy.EnemyRagDoll>(unit, "_doll")._ragDollReference;
        var marker = unit.GetComponent<MapMarker>();
        // A hit that does not kill the unit plays the backup call on the unit's second audio
        // source.
        unit.bulletHit(Vector3.forward, unit.transform.position);
        Assert.Equal("need backup", unit.gameObject.GetComponents<AudioSource>()[1].lastClip.name);
        KillAndWait(unit);
        // After death the ragdoll is shown, detached from the unit and moving forward along z, and
        // the unit's own object is removed from the engine's list.
        Assert.True(ragdoll.activeSelf);
        Assert.Null(ragdoll.transform.parent);
        Assert.True(ragdoll.GetComponent<Rigidbody>().velocity.z > 2);
        Assert.True(Field<GameObject>(unit, "_localBloodProjector").activeInHierarchy);
        Assert.Equal("1/4", TextOf("Kill"));
        Assert.False(marker.isActive);
        Assert.DoesNotContain(unit.gameObject, Engine.Objects);
    }

    [Fact]
    public void ReinforcementsFillFreePathsUpToTheTargetThenWin()
    {
        Play(1);
        Run("wait 0.5");
        var mind = Get<CentralMind>("Central Mind");
        KillAndWait(Get<Enemy>("Enemy Static"));
        // Killing the static unit brings in exactly one reinforcement; two paths stay free, and
        // its own path is not among them.
        var first = Living.Single(e => e.name == "Terrorist(Clone)");
        Assert.Equal(2, mind._availablePaths.Count);
        Assert.DoesNotContain(first._wayPointIndex, mind._availablePaths.Cast<PathManager>());
        Run("wait 5");
        Assert.Equal(5f, first.GetComponent<splineMove>().speed);
        // Skip(1).Take(2) accepts either the second or the third waypoint of its path as the place
        // where it stands after five seconds.
        Assert.Contains(first._wayPointIndex.waypoints.Skip(1).Take(2), w => w.position == first.transform.position);

        KillAndWait(Get<Enemy>("Enemy Patrol"));
        // Two enemies still live after the patrol's death, so one more reinforcement has spawned.
        // The static unit, the patrol and the two reinforcements make four kills. After the first
        // reinforcement dies, one enemy is left, and the first reinforcement's path is free again.
        Assert.Equal(2, Living.Length);
        KillAndWait(first);
        Assert.Single(Living);
        Assert.Contains(first._wayPointIndex, mind._availablePaths.Cast<PathManager>());
        KillAndWait(Living[0]);
        Assert.Equal("4/4", TextOf("Kill"));
        Run("wait 2");
        // The win dialog must not be showing two seconds after the fourth kill, but it must be
        // showing four seconds after that.
        Assert.False(Obj("Win Dialog").activeSelf);
        Run("wait 4");
        Assert.True(Obj("Win Dialog").activeInHierarchy);
        Assert.False(Obj("Lose Dialog").activeSelf);
    }
}
