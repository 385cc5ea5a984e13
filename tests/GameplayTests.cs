using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class GameplayTests : GameTest
{
    static AudioMixerSnapshot Snapshot() => Field<AudioMixerSnapshot>(Get<Gamemanager>(Manager), "_pause").audioMixer.current;

    [Fact]
    public void LevelLoadSetsHealthGunEnvironmentAndPosition()
    {
        PlayerPrefs.SetInt("Weapon", 2);
        Play(11);
        Assert.Equal(200f, PlayerPrefs.GetFloat("Health"));
        Assert.Equal("gun 2", Field<Material>(Get<Gamemanager>(Manager), "_gunmaterial").mainTexture.name);
        Assert.Equal("L11", TextOf("LevelNo"));
        Assert.True(Obj("Jungle(Clone)").activeInHierarchy);
        Assert.Equal("Jungle Sky", Get<Skybox>("Main Camera").material.name);
        Assert.Equal(5.2f, Obj("Player").transform.position.x, 3);
        Assert.True(Obj("Level(Clone)").activeInHierarchy);
        Assert.True(Obj("Next Button").activeSelf);
        Assert.True(Logged("Ads: banner hidden"));
    }

    [Fact]
    public void LevelRangesPickEnvironmentAndHideNextOnTenthLevels()
    {
        Play(10);
        Assert.True(Obj("Desert(Clone)").activeInHierarchy);
        Assert.False(Obj("Next Button").activeSelf);
        Run($"click {Manager} OnMainMenu", "click MainMenuManager OnLevelSelection 21");
        Assert.True(Obj("Snow(Clone)").activeInHierarchy);
        Assert.Equal("Snow Sky", Get<Skybox>("Main Camera").material.name);
        Assert.Equal(4.8f, Obj("Player").transform.position.x, 3);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        Play(1);
        Engine.LogLines.Clear();
        Run("key Escape");
        Assert.True(Obj("Pause Dialog").activeInHierarchy);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("Pause", Snapshot().name);
        Assert.True(Logged("Ads: interstitial"));
        Run("key Escape");
        Assert.False(Obj("Pause Dialog").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Resume", Snapshot().name);

        Run($"click {Manager} GameDecision Lose", "key Escape");
        Assert.False(Obj("Pause Dialog").activeSelf);
    }

    [Fact]
    public void LeaveRetryNextAndCancel()
    {
        Play(5);
        Run($"click {Manager} OnPause", $"click {Manager} OnCancelQuit \"Pause Dialog\"");
        Assert.False(Obj("Pause Dialog").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Engine.LogLines.Clear();
        Run($"click {Manager} OnRestart");
        Assert.True(Logged("Scene: Gameplay"));
        Run($"click {Manager} OnQuit");
        Assert.Equal("Main Menu", Engine.SceneName);
        Run("click MainMenuManager OnLevelSelection 12", $"click {Manager} OnNext", "wait 0.1");
        Assert.Equal(13, PlayerPrefs.GetInt("Level"));
        Assert.Equal("Main Menu", Engine.SceneName);
        Assert.True(Obj("Level Selection").activeSelf);
        Assert.True(Obj("Level_Jungle").activeSelf);
        Assert.False(Obj("Main Menu").activeSelf);
    }

    [Fact]
    public void WinShowsTheDialogUnlocksTheNextLevelThenPauses()
    {
        PlayerPrefs.SetString("Scene", "Level_Desert");
        Play(3);
        Engine.LogLines.Clear();
        Run($"click {Manager} GameDecision Win");
        Assert.True(Obj("Win Dialog").activeInHierarchy);
        Assert.Equal(4, PlayerPrefs.GetInt("Level_Desert"));
        Assert.Equal(1f, Time.timeScale);
        Run("wait 0.2", $"click {Manager} GameDecision Lose");
        Assert.True(Logged("Ads: interstitial"));
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Obj("Lose Dialog").activeSelf);
    }

    [Fact]
    public void WinNeverLowersProgressAndTheGroupsLastLevelSavesTen()
    {
        PlayerPrefs.SetString("Scene", "Level_Snow");
        PlayerPrefs.SetInt("Level_Snow", 7);
        Play(23);
        Run($"click {Manager} GameDecision Win");
        Assert.Equal(7, PlayerPrefs.GetInt("Level_Snow"));
        Run($"click {Manager} OnMainMenu", "click MainMenuManager OnLevelSelection 30", $"click {Manager} GameDecision Win");
        Assert.Equal(10, PlayerPrefs.GetInt("Level_Snow"));
    }

    [Fact]
    public void HitsLowerHealthFlashAndLoseOnce()
    {
        Play(1);
        Run("click Player decreaseHealth 25");
        Assert.Equal(0.75f, Obj("Health Bar").transform.localScale.x, 3);
        Assert.Equal("Hp75", TextOf("HpText"));
        float flash = Get<RawImage>("Demage").color.a;
        Assert.True(flash > 0.25f);
        Run("wait 1");
        Assert.True(Get<RawImage>("Demage").color.a < flash / 2);

        Run("click Player decreaseHealth 80");
        Assert.Equal(0f, Obj("Health Bar").transform.localScale.x);
        Assert.True(Obj("Lose Dialog").activeInHierarchy);
        Run("click Player decreaseHealth 10");
        Assert.Equal("Hp75", TextOf("HpText"));
        Assert.True(PlayerHealth._playerDeath);
    }
}
