/*
 * Tests of the config page of "SelectScene". One right press on the language row switches the
 * labels and saves the choice, and right presses on the window row cycle three screen sizes.
 * Volumes set on the sliders come back after a restart. OpenConfig clicks the config button on a
 * freshly built menu and steps twice so the page is showing, and Launch restarts the game between
 * the two halves of the volume test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The config page of "SelectScene": language, window size, volumes (issue 16).</summary>
    public class SettingsTests : SelectTest
    {
        /// <summary>
        /// Two steps after the click leave the config page open.
        /// </summary>
        static SelectScene OpenConfig()
        {
            SelectScene s = OpenSelect();
            s.ConfigButton.onClick.Invoke();
            Engine.Step(2);
            return s;
        }

        [Fact]
        public void RightPressOnTheLanguageRowSwitchesEveryLabelAndSavesIt()
        {
            SelectScene s = OpenConfig();
            Assert.Equal("Language: English", s.ConfigShown("Language_text"));
            // SetLanguageBool is called before the taps, so that "d" changes the language.
            s.Config.SetLanguageBool();

            // Each right press toggles between "jp" and "eg", and the choice is written to the ES3
            // key "Language".
            Tap("d", () => SaveDataInterface.GetStringLanguageKey() == "jp");
            // Every label on the page changes with the language, not just the language row.
            Assert.Equal("げんご：日本語", s.ConfigShown("Language_text"));
            Assert.Equal("BGM 音量", s.ConfigShown("BGM_text"));
            Assert.Equal("SE 音量", s.ConfigShown("SE_text"));
            Assert.Equal("セーブデータ削除", s.ConfigShown("data_text"));
            Assert.Equal("jp", ES3.Load("Language", ""));

            Tap("d", () => SaveDataInterface.GetStringLanguageKey() == "eg");
            Assert.Equal("Delete save data", s.ConfigShown("data_text"));
            Assert.Equal("eg", ES3.Load("Language", ""));
            NoExceptions();
        }

        [Fact]
        public void RightPressesOnTheWindowRowCycleTheThreeSizes()
        {
            // Starts in a 1280 by 720 window, which the page shows as "1280,720".
            Screen.SetResolution(1280, 720, false);
            SelectScene s = OpenConfig();
            Assert.Equal("1280,720", s.ConfigShown("Window_text"));
            s.Config.SetWindowBool();

            // The cycle goes from 1280x720 windowed to 1920x1080 windowed, then 1920x1080 full
            // screen, then back to the start.
            Tap("d", () => s.ConfigShown("Window_text") == "1920,1080");
            Assert.Equal((1920, 1080, false), (Screen.width, Screen.height, Screen.fullScreen));
            Tap("d", () => s.ConfigShown("Window_text") == "1920,1080 FULL");
            Assert.Equal((1920, 1080, true), (Screen.width, Screen.height, Screen.fullScreen));
            Tap("d", () => s.ConfigShown("Window_text") == "1280,720");
            Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
            NoExceptions();
        }

        [Fact]
        public void VolumesSetOnTheSlidersComeBackAfterARestart()
        {
            SelectScene s = OpenConfig();
            ((Slider)Host.Get(s.Config, "BGM_Slider")).value = -20f;
            ((Slider)Host.Get(s.Config, "SE_Slider")).value = -10f;
            Assert.Equal(-20f, AudioInterface.GetAudioVolume("BGM_vol"));
            // The SE slider sets the mixer's UI_SE_vol.
            Assert.Equal(-10f, AudioInterface.GetAudioVolume("UI_SE_vol"));

            // The game starts again: a fresh engine and mixer, the same save file.
            Launch();
            s = OpenConfig();
            Assert.Equal(-20f, AudioInterface.GetAudioVolume("BGM_vol"));
            // After the restart the saved SE volume is applied to both SE_vol and UI_SE_vol.
            Assert.Equal(-10f, AudioInterface.GetAudioVolume("SE_vol"));
            Assert.Equal(-10f, AudioInterface.GetAudioVolume("UI_SE_vol"));
            // The sliders are also set back to the saved values.
            Assert.Equal(-20f, ((Slider)Host.Get(s.Config, "BGM_Slider")).value);
            Assert.Equal(-10f, ((Slider)Host.Get(s.Config, "SE_Slider")).value);
            NoExceptions();
        }
    }
}
