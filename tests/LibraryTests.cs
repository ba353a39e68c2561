/*
 * Calls library components without a scene. Each test builds its GameObjects, sets fields by hand,
 * and steps or runs the engine. The test class is itself the IWWWResponse that receives request
 * answers, collected as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TeltaNix.Http;
using TeltaNix.Localization;
using TeltaNix.Manager;
using TeltaNix.Utils;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The library parts that no scene uses, called directly.
    /// </summary>
    public class LibraryTests : SceneTest, IWWWResponse
    {
        readonly List<string> answers = new List<string>();

        void IWWWResponse.OnWWWResponse(WWWRequest request, WWW www)
        {
            answers.Add(request.url + " " + (www == null ? "failed" : www.text));
        }

        [Fact]
        public void CharactersWrapAndKeepTheirSavedState()
        {
            // This is set before the step, so the library starts on the third character, C.
            PlayerPrefs.SetInt("CHARACTER_SELECTED", 2);
            GameObject go = new GameObject("Characters");
            go.AddComponent<PlayerPrefsManager>();
            CharacterLibrary library = go.AddComponent<CharacterLibrary>();
            library.characters = new[] { new Character { characterName = "A", characterPrefKey = "A" }, new Character { characterName = "B", characterPrefKey = "B" }, new Character { characterName = "C", characterPrefKey = "C" } };
            Engine.Step();
            Assert.Equal("C", library.GetCharacter().characterName);
            library.NextCharacter();
            // Next from the last character wraps to the first, and Prev from the first wraps back
            // to the last.
            Assert.True(library.IsFirstCharacter());
            library.PrevCharacter();
            Assert.True(library.IsLastCharacter());

            Character b = library.characters[1];
            Assert.False(b.IsActive());
            b.SetActive(true);
            Assert.True(b.IsActive());
            // The flag is saved under the character's pref key followed by _ACTIVE.
            Assert.Equal(1, PlayerPrefs.GetInt("B_ACTIVE", 0));
        }

        [Fact]
        public void StagesSetTheirTargetsAndTellWhichAreMet()
        {
            GameObject go = new GameObject("Stages");
            go.AddComponent<LocalizationManager>();
            StageLibrary library = go.AddComponent<StageLibrary>();
            library.maxStage = 10;
            library.minSpeedModifier = 1;
            library.maxSpeedModifier = 2;
            library.minSpawnInterval = 1;
            library.maxSpawnInterval = 3;

            Stage story = library.LoadStoryStage(5);
            // Stage 5 of 10 is halfway. The speed is 1 + (2 − 1) × 0.5 = 1.5, and the spawn
            // interval falls from 3 toward 1, reaching 2.
            Assert.Equal(1.5f, story.speedModifier);
            Assert.Equal(2f, story.spawnInterval);
            Assert.Equal("Collect 14 coins", story.GetTarget(0));
            Assert.Equal("Finish within 70 seconds", story.GetTarget(1));
            Assert.Equal("Miss no coin", story.GetTarget(2));
            Assert.Equal(string.Empty, story.GetTarget(3));
            story.coinCollected = 14;
            story.timePassed = 70;
            Assert.True(story.IsTargetDone(0));
            // 70 seconds passed does not meet "within 70 seconds", while "miss no coin" is met
            // with nothing else set.
            Assert.False(story.IsTargetDone(1));
            Assert.True(story.IsTargetDone(2));

            Stage challenge = library.LoadChallengeStage();
            Assert.Equal(1f, challenge.speedModifier);
            // The factors are compared to five decimal places, as float arithmetic gives them.
            Assert.Equal(0.01f, challenge.speedFactor, 5);
            Assert.Equal(0.02f, challenge.spawnFactor, 5);
        }

        [Fact]
        public void RequestsAreAnsweredOnceAndAFailedOneRetriedWhileItsTriesLast()
        {
            // Until a test starts the date server, its address is a free port that nothing answers.
            string closed = Environment.GetEnvironmentVariable("DATE_SERVER_URL");
            StartDateServer();
            string server = Environment.GetEnvironmentVariable("DATE_SERVER_URL");
            WWWManager manager = new GameObject("WWW").AddComponent<WWWManager>();
            manager.AddRequest(new WWWRequest { url = server + "a", response = this, requestTime = 5 });
            manager.AddRequest(new WWWRequest { url = closed, response = this, requestTime = 3 });
            manager.AddRequest(new WWWRequest { url = server + "b", response = this, requestTime = 5 });
            // One second of engine time is enough, since waiting on a WWW blocks in real time
            // until the request ends.
            Engine.Run(1f);

            string today = DateTime.Now.ToString("yyyyMMdd");
            // Each live URL is answered once with today's date. The closed one, with requestTime
            // 3, fails and is answered three times.
            string[] expected = { server + "a " + today, server + "b " + today, closed + " failed", closed + " failed", closed + " failed" };
            // Both sides are sorted, as the order of answers is not fixed.
            Assert.Equal(expected.OrderBy(answer => answer), answers.OrderBy(answer => answer));
        }
    }
}
