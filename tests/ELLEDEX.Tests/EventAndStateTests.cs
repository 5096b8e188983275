using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ELLEDEX.Tests
{
    public class EventAndStateTests : EngineTest
    {
        [Fact]
        public void ScoreListenerShowsTheLevelScoreOnlyWhileEnabled()
        {
            var text = new GameObject("Score").AddComponent<Text>();
            var listener = GameSetup.Inactive<UIScoreListener>("Listener").Set("m_text", text).Live();
            var level = new GameObject("Level").AddComponent<LevelManager>();

            level.AddScore(3);
            level.AddScore(4);
            Assert.Equal("7", text.text);

            listener.gameObject.SetActive(false);
            level.AddScore(5);
            Assert.Equal("7", text.text);

            listener.gameObject.SetActive(true);
            // Re-enabling starts the text from 0, yet the score kept counting while disabled: 3 +
            // 4 + 5 + 1 = 13.
            Assert.Equal("0", text.text);
            level.AddScore(1);
            Assert.Equal("13", text.text);
        }

        class Probe : IState
        {
            readonly string m_name;
            readonly List<string> m_calls;
            public Probe(string name, List<string> calls) { m_name = name; m_calls = calls; }
            public void Enter() => m_calls.Add(m_name + ".Enter");
            public void Exit() => m_calls.Add(m_name + ".Exit");
            public void LogicUpdate() => m_calls.Add(m_name + ".Logic");
            public void PhysicUpdate() => m_calls.Add(m_name + ".Physic");
        }

        [Fact]
        public void SwitchingExitsTheOldStateBeforeEnteringTheNewAndOnlyTheCurrentOneUpdates()
        {
            var calls = new List<string>();
            var machine = new GameObject("Hero").AddComponent<StateMachine>();
            machine.SwitchState(new Probe("idle", calls));
            Engine.Step();
            machine.SwitchState(new Probe("walk", calls));
            Engine.Step();

            // The switch enters at once, without waiting for a step; a step runs Physic before
            // Logic, and the old state exits before the new one enters.
            Assert.Equal(new[] { "idle.Enter", "idle.Physic", "idle.Logic", "idle.Exit", "walk.Enter", "walk.Physic", "walk.Logic" }, calls);
        }
    }
}
