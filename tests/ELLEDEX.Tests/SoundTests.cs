using System.Reflection;
using UnityEngine;
using Xunit;

namespace ELLEDEX.Tests
{
    /// <summary>Music and sound effects reach the GameManager's AudioManager, whose sources record what they play.</summary>
    public class SoundTests : EngineTest
    {
        internal static AudioSource Source(string field) => (AudioSource)typeof(AudioManager)
            .GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GameManager.Instance.AudioManager);

        [Fact]
        public void MusicPlaysRandomTracksWithAGapOrOneTrackLoopingAndStopsOnDisable()
        {
            StartTests.StartToMainMenu();
            var bgm = Source("m_bgmPlayer");
            var first = bgm.clip;
            Assert.True(bgm.isPlaying);
            Assert.False(bgm.loop);
            Assert.Contains(first.name, new[] { "BGM_1", "BGM_2" });

            // The next track comes after the track's length and the 2 s gap, and is never the same one.
            float due = Time.time + first.length + 2f - bgm.time;
            while (bgm.clip == first && Time.time < due + 1f) Engine.Step();
            Assert.NotEqual(first, bgm.clip);
            Assert.InRange(Time.time, due - 0.03f, due + 0.03f);

            var music = GameObject.Find("Music");
            music.SetActive(false);
            Assert.False(bgm.isPlaying);

            var theme = AssetData.Load<AudioClip>("Audio/BGM_1");
            GameSetup.Inactive<MusicPlay>("Theme").Set("_music", theme).Live();
            Assert.Equal((theme, true, true), (bgm.clip, bgm.loop, bgm.isPlaying));
        }

        [Fact]
        public void SoundEffectsPlayOnEnableOrStart()
        {
            StartTests.StartToMainMenu();
            var sfx = Source("m_sfxPlayer");
            var click = AssetData.Load<AudioClip>("Audio/Click");
            var hit = AssetData.Load<AudioClip>("Audio/Hit");

            GameSetup.Inactive<SfxPlay>("Click").Set("_music", click).Live();
            Assert.Equal(click, sfx.lastPlayedClip);

            var random = GameSetup.Inactive<RandomAudioPlayer>("Hits");
            random.audioClips = new[] { hit };
            random.Live();
            Assert.Equal(click, sfx.lastPlayedClip);
            Engine.Step();
            Assert.Equal(hit, sfx.lastPlayedClip);

            GameManager.Instance.AudioManager.PlayRandomSFX(new AudioData { m_clips = new[] { click } });
            Assert.Equal(click, sfx.lastPlayedClip);
        }
    }
}
