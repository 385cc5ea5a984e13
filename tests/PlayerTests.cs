using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerTests : GameTest
{
    static Vector3 PlayerAt => Obj("Player").transform.position;

    [Fact]
    public void MoveWalkRunStrafeAndJump()
    {
        Play(1);
        Run("wait 0.5");
        Assert.True(Get<FPSController>("Player").grounded);
        Assert.Equal(1f, PlayerAt.y, 2);
        Run("axis Vertical 1", "wait 1");
        Assert.InRange(PlayerAt.z, 2.8f, 3.3f);
        Run("hold LeftShift", "wait 1", "release LeftShift", "axis Vertical 0");
        Assert.InRange(PlayerAt.z, 8.8f, 9.4f);
        Run("down Left", "wait 1", "up Left", "wait 0.5");
        Assert.InRange(PlayerAt.x, 1.8f, 2.2f);

        Run("hold Jump", "wait 0.1", "release Jump");
        Assert.True(PlayerAt.y > 1.3f);
        Run("hold Jump", "wait 0.1", "release Jump", "wait 0.1");
        Assert.True(PlayerAt.y < 1.8f);
        Run("wait 1.5");
        Assert.Equal(1f, PlayerAt.y, 2);
        Assert.True(Get<FPSController>("Player").grounded);
    }

    [Fact]
    public void DragTurnsPlayerAndCameraWithinRangesAndTiltsTheWeapon()
    {
        Play(1);
        Obj("Main Camera").transform.localRotation = Quaternion.Euler(-10, 0, 0);
        Run("wait 0.2");
        Assert.Equal(350f, Obj("Main Camera").transform.localEulerAngles.x, 0);
        Run("drag \"Touch Zone\" 20 0 9");
        float yaw = Obj("Player").transform.eulerAngles.y;
        Assert.InRange(yaw, 5f, 20f);
        Assert.InRange(Obj("Rifle").transform.localEulerAngles.y, 300f, 359f);
        Run("wait 1");
        Assert.Equal(18f, Obj("Player").transform.eulerAngles.y, 0);
        Assert.True(Obj("Rifle").transform.localEulerAngles.y < 0.5f || Obj("Rifle").transform.localEulerAngles.y > 359.5f);
        Run("drag \"Touch Zone\" 0 100 20", "wait 1");
        Assert.Equal(300f, Obj("Main Camera").transform.localEulerAngles.x, 0);
        Run("drag \"Touch Zone\" 100 0 20", "wait 1");
        Assert.Equal(180f, Obj("Player").transform.eulerAngles.y, 0);
        Assert.False(Cursor.visible);
    }

    [Fact]
    public void RunningBobsTheCameraAndGunAndStepsBackAndForth()
    {
        Play(1);
        Run("wait 1");
        var steps = Get<AudioSource>("Main Camera");
        var heard = new List<string>();
        var camera = new List<float>();
        Run("axis Vertical 1", "hold LeftShift");
        for (int i = 0; i < 30 && heard.Count < 5; i++)
        {
            int before = steps.oneShots;
            Run("wait 0.1");
            if (steps.oneShots > before) heard.Add(steps.lastClip.name);
            camera.Add(Obj("Main Camera").transform.localPosition.x);
        }
        Assert.Equal(new[] { "step 1", "step 2", "step 3", "step 2", "step 1" }, heard);
        Assert.Contains(camera, x => x > 0.02f);
        Assert.Contains(camera, x => x < -0.02f);
        Assert.NotEqual(Vector3.zero, Obj("Weapon Holder").transform.localPosition);
    }

    [Fact]
    public void OneFootstepClipRepeats()
    {
        Play(1);
        Scenes.Set(Get<HeadBob>("Main Camera"), "_footStepsSound", new[] { new AudioClip("step") });
        Run("axis Vertical 1", "hold LeftShift", "wait 2");
        Assert.True(Get<AudioSource>("Main Camera").oneShots > 2);
        Assert.DoesNotContain(Engine.LogLines, l => l.Contains("HeadBob"));
    }
}
