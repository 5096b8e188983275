using System.Reflection;
using UnityEngine;
using Xunit;

namespace ELLEDEX.Tests
{
    /// <summary>Music reaches the GameManager's AudioManager, whose sources record what they play (the effects' sounds: WeaponTests).</summary>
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
    }
}
