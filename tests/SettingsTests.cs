using Xunit;
using static GameRun;

// The settings menu, mute, credits, player ID and version, the quit menu, languages and the options toggles.
public class SettingsTests
{
    [Fact]
    public void SettingsMenuLanguageAndOptionsAreKept()
    {
        var run = new GameRun().Save(Seen);
        // 0.05 s after opening, only the first button is up.
        var first = run.Play(ToMap + "tap Settings\nwait 0.05\nshow Mute\nshow ResetAccount\nwait 0.5\nshow ResetAccount\n"
            + "show PlayerIDText\nshow Version\ntap Mute\nshow MuteIcon\ntap Mute\nshow MuteIcon\ntap Credits\nshow CreditsPanel\n"
            + "key Escape\nshow QuitMenu\ntap QuitNo\nshow QuitMenu\ntap Options\ntap MusicToggle\ntap CloseOptions\n"
            + "tap StagePlatform(Clone)#1\nwait 1\nshow Level\ntap German\ntap ClosePreview\nwait 1\n"
            + "tap StagePlatform(Clone)#1\nwait 1\nshow Level\n");
        // The buttons appear one by one (0.1 s each).
        Assert.Matches("Mute: active=True\\s+> show ResetAccount\\s+ResetAccount: active=False\\s+> wait 0.5\\s+> show ResetAccount\\s+ResetAccount: active=True", first);
        // Online, the ID is 16 hex digits.
        Assert.Matches("PlayerIDText: active=True text=\"ID: [0-9A-F]{16}\"", first);
        Assert.Contains("Version: active=True text=\"APP VERSION: 1.0\"", first);
        // Each tap on Mute flips its icon.
        Assert.Matches("MuteIcon: active=True[^>]*> tap Mute\\s+> show MuteIcon\\s+MuteIcon: active=False", first);
        Assert.Contains("CreditsPanel: active=True", first);
        // Escape opens the quit menu, and QuitNo closes it without quitting.
        Assert.Matches("QuitMenu: active=True[^>]*> tap QuitNo\\s+> show QuitMenu\\s+QuitMenu: active=False", first);
        // A language change shows in the preview's level text at its next stage change.
        Assert.Matches("Level: active=True text=\"Level 1\"(.|\\n)*Level: active=True text=\"Stufe 1\"", first);

        // Started again offline: the saved music setting shows in its toggle, the language is kept, no player ID.
        run.Offline = true;
        // Same data folder, so the first run's settings and language are read back.
        var second = run.Play(ToMap + "show PlayerIDText\ntap Settings\nwait 1\ntap Options\nshow MusicToggle\nshow SoundToggle\n"
            + "tap StagePlatform(Clone)#1\nwait 1\nshow Level\n");
        // Offline, the ID text says it is disconnected and stays hidden.
        Assert.Contains("PlayerIDText: active=False text=\"ID: Disconnected\"", second);
        // Music was toggled in the first run; sound was never touched.
        Assert.Contains("MusicToggle: active=True on=True", second);
        Assert.Contains("SoundToggle: active=True on=False", second);
        // German was kept across the restart.
        Assert.Contains("Level: active=True text=\"Stufe 1\"", second);
    }
}
