using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class HelperTests : GameTest
{
    public class EnableCounter : MonoBehaviour
    {
        public int enables;
        void OnEnable() => enables++;
    }

    static Enemy KillStaticUnit()
    {
        Run("wait 0.5");
        var unit = Get<Enemy>("Enemy Static");
        Kill(unit);
        return unit;
    }

    [Fact]
    public void ArrowFollowsHeadingAndIconsFollowLivingUnits()
    {
        Play(1);
        Run("wait 0.5", "drag \"Touch Zone\" 10 0 30", "wait 1");
        Assert.Equal(330f, Obj("Map Arrow").transform.eulerAngles.z, 0);
        var unit = Get<MapMarker>("Enemy Static");
        Assert.Equal(new Vector3(0, 75, 0), unit.markerIcon.localPosition);
        Assert.Equal(100f, Get<MapMarker>("Enemy Patrol").markerIcon.localPosition.magnitude, 1);
        KillStaticUnit();
        Assert.False(unit.markerIcon.gameObject.activeSelf);
    }

    [Fact]
    public void AFallSlowsTimeUntilTheDummyCameraGoes()
    {
        Play(1);
        var mixer = Field<AudioMixerSnapshot>(Get<Gamemanager>(Manager), "_pause").audioMixer;
        KillStaticUnit();
        var dummy = Obj("Dummy Camera");
        Assert.Equal(0.3f, Time.timeScale);
        Assert.Equal("Slow Motion", mixer.current.name);
        Run("wait 1.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Normal", mixer.current.name);
        Assert.DoesNotContain(dummy, Engine.Objects);
    }

    [Fact]
    public void BloodProjectorIsDestroyedAfterItsInterval()
    {
        Play(1);
        var blood = Field<GameObject>(KillStaticUnit(), "_localBloodProjector");
        Run("wait 5");
        Assert.Contains(blood, Engine.Objects);
        Run("wait 1");
        Assert.DoesNotContain(blood, Engine.Objects);
    }

    [Fact]
    public void SmokeIsSwitchedOffAndOnEveryFewSeconds()
    {
        Play(1);
        var counter = Obj("Smoke").AddComponent<EnableCounter>();
        Run("wait 0.9");
        Assert.Equal(1, counter.enables);
        Run("wait 0.2");
        Assert.Equal(2, counter.enables);
        Run("wait 3");
        Assert.Equal(3, counter.enables);
    }

    [Fact]
    public void EachDecalUseTurnsItByARandomZAngle()
    {
        Play(1);
        Run("wait 0.1");
        var angles = Enumerable.Range(0, 3).Select(i =>
        {
            Get<Pools>("Pool").fireDecalEffect(Vector3.zero, Quaternion.identity);
            var decal = Engine.Objects.Last(o => o.name == "Decal(Clone)" && o.activeSelf).transform;
            Assert.Equal(0f, decal.eulerAngles.x + decal.eulerAngles.y);
            return decal.eulerAngles.z;
        }).ToArray();
        Assert.Equal(3, angles.Distinct().Count());
    }

    [Fact]
    public void HitLocationsDrawARedSphereGizmo()
    {
        Play(1);
        Run("wait 0.1");
        var place = Obj("Hit Location 1").transform.position;
        Assert.Contains(Gizmos.spheres, s => s.center == place && s.radius == 0.2f && s.color.r == 1 && s.color.g == 0);
    }

    [Fact]
    public void HandIKGoalsFollowTheirTargets()
    {
        Play(1);
        Run("wait 0.5");
        var hands = Get<Animator>("Hands");
        Assert.Equal(Obj("Left Hand Target").transform.position, hands.ikPositions[(int)AvatarIKGoal.LeftHand]);
        Assert.Equal(Obj("Right Hand Target").transform.position, hands.ikPositions[(int)AvatarIKGoal.RightHand]);
        Assert.Equal(1f, hands.ikPositionWeights[(int)AvatarIKGoal.LeftHand]);
        Assert.Equal(0.8f, hands.ikRotationWeights[(int)AvatarIKGoal.RightHand]);
    }

    [Fact]
    public void SniperScopeScalesByTheScreenRatio()
    {
        Play(1);
        Run("wait 0.1");
        var scale = Obj("Sniper Scope").transform.localScale;
        Assert.Equal(0.5f, scale.x);
        Assert.Equal(0.5f * 1280 / 720, scale.y, 3);
    }
}
