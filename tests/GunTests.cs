using System.Linq;
using UnityEngine;
using Xunit;

public class GunTests : GameTest
{
    static GunController.ShootingProperties Ammo(string gun) =>
        Field<GunController.ShootingProperties>(Get<GunController>(gun), "_localShootingProperties");

    [Fact]
    public void AutomaticFireFlashesShootsFromThePoolAndAlerts()
    {
        Play(1);
        var enemies = Object.FindObjectsOfType<Enemy>().Select(e => e.GetComponent<Animator>()).ToArray();
        Run("wait 1", $"click {Manager} onShootingDown");
        var light = Obj("Muzzle Light");
        Assert.True(Until(() => light.activeSelf, 0.3f));
        Assert.True(light.GetComponent<Light>().intensity > 4);
        Run("wait 0.4", $"click {Manager} onShootingUp", "wait 0.2");
        Assert.False(light.activeSelf);
        Assert.Equal(0f, light.GetComponent<Light>().intensity);
        int fired = 30 - Ammo("Rifle")._currentClipCount;
        Assert.InRange(fired, 4, 6);
        Assert.True(Get<ParticleSystem>("Muzzle Flash").isPlaying);
        Assert.Equal("Rifle shot", Obj("Rifle").GetComponents<AudioSource>().Last().lastClip.name);
        Assert.Contains(Pooled<FXPools>(), fx => fx.name.StartsWith("Blood") && Mathf.Abs(fx._localPosition.z - 14.5f) < 0.01f);
        Assert.All(enemies, a => Assert.True(a.GetBool(Hashes._alertHash)));
    }

    [Fact]
    public void ReloadTakesTheClipLengthAndFillsFromTheAmmo()
    {
        Play(1);
        Run("drag \"Touch Zone\" -60 0 10", "wait 1");
        Fire(0.5f);
        int left = Ammo("Rifle")._currentClipCount;
        Run("key R", "wait 1.2");
        Assert.Equal(left, Ammo("Rifle")._currentClipCount);
        Run("wait 0.4");
        Assert.Equal(30, Ammo("Rifle")._currentClipCount);
        Assert.Equal((90 - 30 + left).ToString(), TextOf("Ammo Count"));

        Ammo("Rifle")._ammoCount = 10;
        Fire(0.5f);
        int missing = 30 - Ammo("Rifle")._currentClipCount;
        Run("key R", "wait 1.6");
        Assert.Equal(30, Ammo("Rifle")._currentClipCount);
        Assert.Equal(10 - missing, Ammo("Rifle")._ammoCount);

        Ammo("Rifle")._ammoCount = 3;
        Fire(0.5f);
        Run("key R", "wait 1.6");
        Assert.Equal(0, Ammo("Rifle")._ammoCount);

        Ammo("Rifle")._currentClipCount = 0;
        Fire(0.2f);
        Assert.Equal("empty", Obj("Rifle").GetComponents<AudioSource>().Last().lastClip.name);
    }

    [Fact]
    public void AnEmptyClipReloadsOnItsOwn()
    {
        Play(1);
        Run("wait 1");
        Ammo("Rifle")._currentClipCount = 0;
        Fire(0.2f);
        Run("wait 1.6");
        Assert.Equal(30, Ammo("Rifle")._currentClipCount);
        Assert.Equal(60, Ammo("Rifle")._ammoCount);
    }

    [Fact]
    public void AimZoomsAndTheSniperScopeTakesOver()
    {
        Play(1);
        Run("wait 1", $"click {Manager} gunZoom", "wait 1");
        Assert.Equal(26f, Get<Camera>("Main Camera").fieldOfView, 0);
        Vector3 at = Obj("Rifle").transform.localPosition;
        Assert.True(Vector3.Distance(new Vector3(0, -0.15f, 0.4f), at) < 0.01f);
        Run($"click {Manager} gunZoom", "wait 1");
        Assert.Equal(58f, Get<Camera>("Main Camera").fieldOfView, 0);

        Run($"click {Manager} switchWeapon", "wait 1.5", $"click {Manager} gunZoom", "wait 1");
        Assert.Equal(1f, Get<GUITexture>("Sniper Scope").color.a, 2);
        Assert.Equal(0, Get<Camera>("Weapon Camera").cullingMask);
        Assert.False(Obj("Cross Hair").activeSelf);
        Assert.True(GunController._shootingMode);
        Run("drag \"Touch Zone\" 10 0 5", "wait 1");
        Assert.Equal(1.5f, Obj("Player").transform.eulerAngles.y, 1);
        Run($"click {Manager} gunZoom", "wait 1");
        Assert.Equal(0f, Get<GUITexture>("Sniper Scope").color.a, 2);
        Assert.Equal(1 << Scenes.GunLayer, Get<Camera>("Weapon Camera").cullingMask);
        Assert.True(Obj("Cross Hair").activeSelf);
        Assert.False(GunController._shootingMode);
    }

    [Fact]
    public void SwitchTakesTheGunOutAndTheNextOneIn()
    {
        Play(1);
        Run("wait 1", $"click {Manager} switchWeapon", "wait 0.1");
        Fire(0.15f);
        Assert.Equal(30, Ammo("Rifle")._currentClipCount);
        Assert.True(Obj("Rifle").activeSelf);
        Run("wait 0.3");
        Assert.False(Obj("Rifle").activeSelf);
        Assert.True(Obj("Sniper").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Weapon"));
        Run("wait 0.6");
        Fire();
        Assert.Equal(4, Ammo("Sniper")._currentClipCount);
        Run($"click {Manager} switchWeapon", "wait 1.5");
        Assert.True(Obj("Rifle").activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("Weapon"));

        // Fire held into a switch and let go during it stops with the take-out.
        Run("wait 1", $"click {Manager} onShootingDown", $"click {Manager} switchWeapon", "wait 0.2", $"click {Manager} onShootingUp",
            "wait 1.5", $"click {Manager} switchWeapon", "wait 4");
        Assert.Equal(30, Ammo("Rifle")._currentClipCount);
    }
}
