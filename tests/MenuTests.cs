using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    const string Menu = "MainMenuManager";

    [Fact]
    public void SplashSetsTimeAndSleepThenLoadsTheMenu()
    {
        var sound = Get<AudioSource>("Splash");
        Time.timeScale = 0.5f;
        Run("wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Equal("Splash", Engine.SceneName);
        Run("wait 2.1");
        Assert.False(sound.isPlaying);
        Assert.Equal("Main Menu", Engine.SceneName);
    }

    [Fact]
    public void MenuStartAppliesTheSavedSound()
    {
        PlayerPrefs.SetFloat("Sound", 0);
        Run("wait 3.1");
        Assert.True(Obj("Main Menu").activeSelf);
        Assert.False(Obj("Level Selection").activeSelf);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound off", Get<Image>("Sound Button").sprite.name);
    }

    [Fact]
    public void SoundToggleFlipsTheSettingVolumeAndIcon()
    {
        Run("wait 3.1", $"click {Menu} OnSound");
        Assert.Equal(0f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal("sound off", Get<Image>("Sound Button").sprite.name);
        Run($"click {Menu} OnSound");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal("sound on", Get<Image>("Sound Button").sprite.name);
    }

    [Fact]
    public void MenuNavigationAndQuitDialog()
    {
        PlayerPrefs.SetString("Scene", "Level_Snow");
        PlayerPrefs.SetInt("Level_Snow", 4);
        Run("wait 3.1", $"click {Menu} OnPlay");
        Assert.True(Obj("Level Selection").activeSelf);
        Assert.True(Obj("Level_Snow").activeSelf);
        Assert.False(Obj("Level_Desert").activeSelf);
        Assert.Equal(4, Unlocked("Level_Snow"));
        Assert.Equal(1, Unlocked("Level_Desert"));
        Run("key Escape");
        Assert.True(Obj("Main Menu").activeSelf);
        Assert.False(Obj("Level Selection").activeSelf);

        Run($"click {Menu} OnGuns", $"click {Menu} onGunSelected 2");
        Assert.Equal(2, PlayerPrefs.GetInt("Weapon"));
        Assert.True(Obj("Level Selection").activeSelf);
        Run($"click {Menu} OnBack \"Level Selection\"");
        Assert.True(Obj("Main Menu").activeSelf);
        Run($"click {Menu} OnGuns", "key Escape");
        Assert.False(Obj("Gun Selection").activeSelf);

        Run("key Escape");
        Assert.True(Obj("Quit Dialog").activeSelf);
        Run("key Escape");
        Assert.False(Obj("Quit Dialog").activeSelf);
        Run("key Escape", $"click {Menu} quitNo");
        Assert.False(Obj("Quit Dialog").activeSelf);
        Run($"click {Menu} quitYes");
        Assert.True(Engine.QuitRequested);
        Assert.True(Logged("Quit"));
    }

    [Fact]
    public void EnvironmentChoiceSavesAndUnlocksItsGroup()
    {
        Run("wait 3.1", $"click {Menu} OnPlay");
        Assert.True(Obj("Level_Desert").activeSelf);
        Assert.Equal(1, Unlocked("Level_Desert"));
        PlayerPrefs.SetInt("Level_Jungle", 3);
        Run($"click {Menu} OnSceneSelection Level_Jungle");
        Assert.Equal("Level_Jungle", PlayerPrefs.GetString("Scene"));
        Assert.True(Obj("Level_Jungle").activeSelf);
        Assert.False(Obj("Level_Desert").activeSelf);
        Assert.Equal(3, Unlocked("Level_Jungle"));
    }

    [Fact]
    public void LevelStartShowsLoadingAndLoadsGameplay()
    {
        Run("wait 3.1", $"click {Menu} OnPlay");
        var loading = Obj("Loading");
        Engine.LogLines.Clear();
        Run($"click {Menu} OnLevelSelection 3");
        Assert.True(loading.activeSelf);
        Assert.True(Logged("Ads: interstitial"));
        Assert.Equal(3, PlayerPrefs.GetInt("Level"));
        Assert.Equal("Gameplay", Engine.SceneName);
    }

    [Fact]
    public void MoreGamesOpensTheLink()
    {
        Run("wait 3.1", $"click {Menu} OnMoreGames https://games.example");
        Assert.True(Logged("OpenURL: https://games.example"));
    }
}
