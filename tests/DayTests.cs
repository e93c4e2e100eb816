/*
 * Runs the built game through scripted sessions and checks how play moves from day to day. Each
 * test feeds commands to Game.Play, splits the printed text at each scene dump with Game.Shows,
 * and asserts on lines inside particular dumps or on counts of log lines in the whole output. The
 * command constants from Game carry a run through whole days. So the index of each dump depends on
 * how many "show" commands come before it in the script.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Days, missions, start commands, calendar, cutscenes, game over.
    public class DayTests
    {
        /// <summary>
        /// Escaping lets parentheses and brackets in log lines such as "[sequence] Fade(stay)"
        /// match literally; matches are counted without overlap.
        /// </summary>
        private static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void EachDayIsSetUpAndTheNextStartsAfterTheFade()
        {
            // The four "show" commands land on days 0 to 3 in turn: before Day0, after Day0, after
            // day 1's door, phone and fire, and after Day2, hence calendar days 20 to 23.
            var output = Game.Play("button start", "show", Game.Day0, "show", "walk 3 20", "look front-door", "click", "talk",
                Game.AnswerPhone, Game.LightFire, "show", Game.Day2, "show");
            var shows = Game.Shows(output);
            Assert.Contains("text intro-slide-text", shows[0]);
            Assert.Contains("text calendar-day: 20", shows[0]);
            Assert.Contains("object front-door: shown, locked", shows[0]);
            Assert.Contains("object coat: shown, locked", shows[0]);
            Assert.Contains("blur source: blur-source-cinematic", shows[0]);
            Assert.Contains("object cat: hidden", shows[0]);
            Assert.Contains("object trash-bag: hidden", shows[0]);
            Assert.Contains("plant-flowers on", shows[0]);
            Assert.Contains("object picture: shown, state on", shows[0]);
            Assert.Contains("[conversation] Morning (dayNumber = 0)", output);
            Assert.Contains("text calendar-day: 21", shows[1]);
            Assert.Contains("plant-flowers off", shows[1]);
            Assert.Contains("object front-door: shown, locked", shows[1]);
            Assert.Contains("[conversation] The door is locked (dayNumber = 1)", output);
            Assert.Contains("text calendar-day: 22", shows[2]);
            Assert.Contains("object picture: shown, state off, at (-14.00, 6.10, 25.50)", shows[2]);
            Assert.Contains("plant-flowers on", shows[2]);
            Assert.Contains("text calendar-day: 23", shows[3]);
            Assert.Contains("object cat: shown", shows[3]);
            Assert.Contains("object trash-bag: shown", shows[3]);
            Assert.Contains("plant-flowers off", shows[3]);
            // One loader drives the days: each day fades in once and each day's end fades out once.
            Assert.Equal(4, Count(output, "[sequence] Fade(unstay)"));
            // Day 3 is still running at the last show, so only three day ends have faded out
            // against four day starts.
            Assert.Equal(3, Count(output, "[sequence] Fade(stay)"));
        }

        [Fact]
        public void MissionsRunInOrderWithDelaysCountsAndMood()
        {
            // Dumps are taken at 3.5 s (during the opening conversation), 7 s after talk, 1 s
            // later, after the TV, after the radio, 1.1 s after a further TV click, then after the
            // door conversation and after answering the phone.
            var shows = Game.Shows(Game.Play("button start", "wait 3.5", "show", "talk", "wait 7", "show", "wait 1", "show",
                "walk -10 17", "look tv", "click", "show", "walk -6 17", "look radio", "click", "show", "look tv", "click", "wait 1.1", "show",
                "wait 4", "walk 3 20", "look front-door", "click", "talk", "show", Game.AnswerPhone, "show"));
            // During the opening conversation no mission text is shown yet, and the cursor is
            // visible with controls blocked.
            Assert.DoesNotContain("mission-text", shows[0]);
            Assert.Contains("cursor: None, visible; controls blocked", shows[0]);
            Assert.Contains("crosshair off", shows[0]);
            Assert.Contains("conversation: Morning", shows[0]);
            Assert.DoesNotContain("mission-text", shows[1]);
            Assert.Contains("heart: fill 0.55", shows[1]);
            // The mission text appears only after the extra one-second wait that follows shows[1];
            // the bracket shows finished objects over the number required.
            Assert.Contains("text mission-text: - Turn on the TV and turn off the radio [0/2]", shows[2]);
            Assert.Contains("text mission-text: - Turn on the TV and turn off the radio [1/2]", shows[3]);
            // A finished mission is struck through with <s> and drawn at half alpha.
            Assert.Contains("text mission-text: - <s>Turn on the TV and turn off the radio</s> [2/2] (alpha 0.50)", shows[4]);
            Assert.Contains("heart: fill 0.55", shows[4]);
            Assert.Contains("in the corner", shows[4]);
            // A click in the post-delay changes the TV but not the finished mission; the mood arrives after a second.
            Assert.Contains("tv-screen off", shows[5]);
            Assert.Contains("[2/2] (alpha 0.50)", shows[5]);
            Assert.Contains("centred", shows[5]);
            // A conversation that ends while an action mission runs leaves it running.
            Assert.Contains("text mission-text: - Answer the phone [0/1]", shows[6]);
            Assert.Contains("text mission-text: - Light the fireplace [0/1]", shows[7]);
        }

        [Fact]
        public void StartCommandsRingUnblurPlayAndUnlock()
        {
            var output = Game.Play("button start", Game.Day0, "show", Game.AnswerPhone, "show", Game.LightFire,
                "walk -14 23.5", "look picture", "click", "wait 5", "show", "walk -2 26.5", "look coat", "click", "wait 1", "show", "wait 9", "show");
            var shows = Game.Shows(output);
            // Day 1's start leaves the phone ringing, the default blur source and the front door
            // locked.
            Assert.Contains("sound phone-ring", shows[0]);
            Assert.Contains("blur source: blur-source-default", shows[0]);
            Assert.Contains("object front-door: shown, locked", shows[0]);
            Assert.DoesNotContain("sound phone-ring", shows[1]);
            // Answering the phone stops the ring and unlocks the door, shown by "locked" dropping
            // from its line.
            Assert.Contains("object front-door: shown, state off", shows[1]);
            Assert.Contains("object coat: shown, locked", shows[1]);
            // By shows[2], after the picture is put back, the coat is no longer locked; by
            // shows[3], after the coat is used, music is playing.
            Assert.Contains("object coat: shown, state off", shows[2]);
            Assert.Contains("sound music:", shows[3]);
            // Day 3 names a command that matches none; the rest of the mission runs.
            Assert.Contains("text mission-text: - Tear off the calendar page [0/1]", shows[4]);
            Assert.Contains("blur source: blur-source-default", shows[4]);
            Assert.DoesNotContain("[exception]", output);
        }

        [Fact]
        public void CalendarTearsOffOnePageADay()
        {
            var shows = Game.Shows(Game.Play("button start", "wait 3.5", "talk", "wait 8", "walk -10 23", "look calendar", "show",
                "click", "show", "wait 1", "click", "show"));
            // Day 0 opens on 20 December, in English by default.
            Assert.Contains("text calendar-day: 20", shows[0]);
            Assert.Contains("text calendar-month: December", shows[0]);
            Assert.Contains("text calendar-day: 21", shows[1]);
            Assert.Contains("sound page-tear", shows[1]);
            // A second click on the same day leaves the page at 21 and plays no tear sound.
            Assert.Contains("text calendar-day: 21", shows[2]);
            Assert.DoesNotContain("sound page-tear", shows[2]);
        }

        [Fact]
        public void CutscenesSweepTheCameraAndReportTheirEnd()
        {
            var output = Game.Play("button start", "wait 3.5", "talk", "show", "wait 3", "show", "wait 3.6", "show",
                "wait 1", "walk -10 17", "look tv", "click", "walk -6 17", "look radio", "click", "wait 6.5", Game.AnswerPhone, "walk 3 20", "look front-door", "click", "wait 1.2", "walk 10 20", "look firewood", "click",
                "walk -18 20", "look fireplace", "click", "wait 7", "show", "wait 5",
                "walk -14 23.5", "look picture", "click", "wait 5", "walk -2 26.5", "look coat", "click", "wait 7", "show");
            var shows = Game.Shows(output);
            // Talking starts a cutscene that hides the player and places the cutscene camera at
            // its start point.
            Assert.Contains("player: hidden", shows[0]);
            Assert.Contains("cutscene camera: on at (-9.44, 6.80, 16.60); wife shown", shows[0]);
            // Three seconds in, the camera lies partway along its path; the pattern accepts x from
            // -3 to -6.99 and z from 10 to 29.99 rather than one exact frame.
            Assert.Matches(@"cutscene camera: on at \(-[3-6]\.\d\d, 6\.80, [12]\d\.\d\d\)", shows[1]);
            // After another 3.6 s the cutscene has ended and the player is back.
            Assert.Contains("player: shown", shows[2]);
            Assert.Contains("cutscene camera: off; wife hidden", shows[2]);
            Assert.Contains("ON MISSION COMPLETE 1 = 3", output);
            Assert.Contains("player: hidden", shows[3]);
            // shows[3] and shows[4] catch later cutscenes, each at its own start point.
            Assert.Contains("cutscene camera: on at (-1.12, 7.30, 23.00); wife shown", shows[3]);
            Assert.Contains("player: hidden", shows[4]);
            Assert.Contains("cutscene camera: on at (-5.22, 6.21, 24.30); wife shown", shows[4]);
        }

        [Fact]
        public void AfterTheLastDayTheOutroLeadsBackToTheMenuAndANewRun()
        {
            var output = Game.Play("button start", Game.Day0, Game.AnswerPhone, Game.LightFire, Game.Day2, Game.Day3, "show",
                "click", "show", "click", "show", "button start", "wait 4", "show");
            var shows = Game.Shows(output);
            Assert.Contains("text outro-slide-1-text", shows[0]);
            Assert.DoesNotContain("outro-slide-2", shows[0]);
            // The outro frees the cursor lock state to Locked and hidden with controls free,
            // matching normal play.
            Assert.Contains("cursor: Locked, hidden; controls free", shows[0]);
            Assert.Contains("GAME IS OVER", output);
            Assert.Contains("text outro-slide-2-text", shows[1]);
            // Two clicks step through the outro slides and return to the menu scene.
            Assert.StartsWith("Start scene", shows[2]);
            Assert.StartsWith("house", shows[3]);
            Assert.Contains("text calendar-day: 20", shows[3]);
            // A new start after the outro replays day 0, so its morning conversation is logged
            // twice in the output.
            Assert.Equal(2, Count(output, "[conversation] Morning (dayNumber = 0)"));
        }
    }
}
