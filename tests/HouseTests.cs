/*
 * Checks behaviour inside the house by playing scripted sessions and reading values out of scene
 * dumps. AfterCutscene starts a run and waits through the opening conversation and cutscene.
 * Number pulls the first regex group from a dump as a float. The assertions cover outlines, object
 * states, positions, door angles, sounds, heart values and the exit dialog at particular dumps.
 * Where timing varies, some assertions compare the difference between two dumps against a range.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // Using things, door, picture, heart, ambience, exit dialog.
    public class HouseTests
    {
        /// <summary>
        /// Already newline-joined, so it can sit among other commands in one Play call; Play joins
        /// all its arguments with newlines as well.
        /// </summary>
        private const string AfterCutscene = "button start\nwait 3.5\ntalk\nwait 8";

        private static float Number(string show, string pattern)
        {
            // The invariant culture keeps the decimal point parsing on any locale; if the pattern
            // does not match, Value is empty and Parse throws, failing the test.
            return float.Parse(Regex.Match(show, pattern).Groups[1].Value, CultureInfo.InvariantCulture);
        }

        [Fact]
        public void LookingOutlinesOneThingAndAUseTogglesIt()
        {
            var shows = Game.Shows(Game.Play(AfterCutscene, "look tv", "show", "walk -10 17", "look tv", "show", "look radio", "show",
                "click", "look tv", "click", "wait 0.2", "click", "look table-plant", "click", "wait 0.2", "click", "show"));
            // Before walking to (-10, 17), the look toward the TV hits nothing.
            Assert.Contains("aiming at nothing", shows[0]);
            Assert.Contains("aiming at tv", shows[1]);
            Assert.Contains("object tv: shown, state off, outlined", shows[1]);
            Assert.Contains("object radio: shown, state off, outlined", shows[2]);
            // Looking at the radio moves the outline off the TV, so only one thing is outlined at
            // a time.
            Assert.DoesNotContain("object tv: shown, state off, outlined", shows[2]);
            // Repeatable things toggle on every use and keep their outline; others change once.
            Assert.Contains("object tv: shown, state off, tv-screen off", shows[3]);
            Assert.Contains("object radio: shown, state on, radio-music off", shows[3]);
            Assert.Contains("object table-plant: shown, state on, finished, plant-flowers off", shows[3]);
        }

        [Fact]
        public void CarriedFirewoodSlowsTheWalkDropsOnGroundAndLightsTheFire()
        {
            var shows = Game.Shows(Game.Play("button start", Game.Day0, "show", Game.AnswerPhone, "show", "walk 3 20", "look front-door", "click",
                "wait 1.2", "walk 10 20", "look firewood", "click", "show", "walk 8 22", "click", "show", "click", "look firewood", "click",
                "walk 45 20", "click", "show", "walk -18 20", "look fireplace", "click", "show"));
            Assert.Contains("sound phone-ring", shows[0]);
            Assert.DoesNotContain("sound phone-ring", shows[1]);
            // Carrying firewood cuts the walk speed from 5 to 3.
            Assert.Contains("walk speed 3, footsteps snow-step-1 snow-step-2, carrying firewood", shows[2]);
            Assert.Contains("walk speed 5, footsteps snow-step-1 snow-step-2, carrying nothing", shows[3]);
            // Dropping restores speed 5 and leaves the firewood standing as a shown object on the
            // ground.
            Assert.Contains("object firewood: shown, state off, at (8.51, 5.00, 22.00)", shows[3]);
            // No ground below: the firewood stays in hand.
            Assert.Contains("walk speed 3, footsteps snow-step-1 snow-step-2, carrying firewood", shows[4]);
            // At the fireplace the footsteps switch to floor sounds, the carried firewood is used
            // up and hidden, and the fire lights.
            Assert.Contains("walk speed 5, footsteps floor-step-1 floor-step-2, carrying nothing", shows[5]);
            Assert.Contains("object firewood: hidden", shows[5]);
            Assert.Contains("object fireplace: shown, state on, finished, outlined, fire on", shows[5]);
        }

        [Fact]
        public void TheDoorSwingsOpenAndShutAndTalksWhileLocked()
        {
            var output = Game.Play(AfterCutscene, "walk 3 20", "look front-door", "click", "show", "click", "talk", "wait 4",
                "walk -10 17", "look tv", "click", "walk -6 17", "look radio", "click", "wait 6.5", Game.AnswerPhone,
                "walk 3 20", "look front-door", "click", "wait 0.4", "show", "click", "wait 0.5", "show", "wait 0.3", "click", "wait 1", "show");
            var shows = Game.Shows(output);
            Assert.Contains("conversation: The door is locked", shows[0]);
            // The locked door stays closed at angle 270 while it starts the locked conversation.
            Assert.Contains("object front-door: shown, locked, state off, outlined, angle 270", shows[0]);
            // Clicking the locked door a second time does not start a second conversation.
            Assert.Single(Regex.Matches(output, Regex.Escape("[conversation] The door is locked (")));
            // The door turns from 270 up toward 8, wrapping past 360, so 0.4 s into the swing its
            // angle should fall between 280 and 355.
            float angle = Number(shows[1], @"object front-door: [^\n]*angle (\d+)");
            Assert.InRange(angle, 280, 355);
            Assert.Contains("sound door", shows[1]);
            // By shows[2], 0.9 s after the first click, the door rests open at angle 8 with state
            // on; a later click closes it back to 270.
            Assert.Contains("object front-door: shown, state on, outlined, angle 8", shows[2]);
            Assert.Contains("object front-door: shown, state off, outlined, angle 270", shows[3]);
        }

        [Fact]
        public void ThePictureHangsWrongOnDayTwoAndIsPutBackOnce()
        {
            var shows = Game.Shows(Game.Play("button start", Game.Day0, Game.AnswerPhone, Game.LightFire, "show",
                "walk -14 23.5", "look picture", "click", "show", "wait 5", "click", "show"));
            // On day two the picture starts off, at height 6.10.
            Assert.Contains("object picture: shown, state off, at (-14.00, 6.10, 25.50)", shows[0]);
            // Putting the picture back raises it from 6.10 to 6.50; the pattern skips any flags
            // between "finished" and the position.
            Assert.Matches(@"object picture: shown, state on, finished, [^\n]*at \(-14\.00, 6\.50, 25\.50\)", shows[1]);
            Assert.Contains("sound item", shows[1]);
            // A second click on the finished picture plays no sound again.
            Assert.DoesNotContain("sound item", shows[2]);
        }

        [Fact]
        public void TheHeartFillsTweensAndHighlightsBigChanges()
        {
            var output = Game.Play("button start", "wait 3.5", "show", "talk", "wait 1.5", "show", "wait 7", "walk -10 17", "look tv", "click",
                "walk -6 17", "look radio", "click", "wait 1.1", "show", "walk -6 19", "wait 1.8", "show", "wait 1.2", "show",
                "wait 6.5", Game.AnswerPhone, Game.LightFire, "walk -14 23.5", "look picture", "click", "wait 1.05", "show", "wait 4", "show");
            var shows = Game.Shows(output);
            // The starting heart: half full, white, at a resting beat, in the corner.
            Assert.Contains("heart: fill 0.50, colour RGBA(1.00, 1.00, 1.00, 1.00), beat 1.00, in the corner, blur off", shows[0]);
            // A rise of 0.05 by shows[1] stays in the corner and only changes the colour and beat.
            Assert.Contains("heart: fill 0.55, colour RGBA(0.60, 0.19, 0.27, 1.00), beat 1.03, in the corner, blur off", shows[1]);
            Assert.Contains("controls blocked", shows[2]);
            // After the missions finish, the heart is centred with blur and controls are blocked
            // before its fill changes; the rise sound has not played yet.
            Assert.Contains("heart: fill 0.55, colour RGBA(0.60, 0.19, 0.27, 1.00), beat 1.53, centred, blur on", shows[2]);
            Assert.Contains("text mood-text", shows[2]);
            Assert.DoesNotContain("sound heart-up", shows[2]);
            // The walk between shows[2] and shows[3] is refused while controls are blocked.
            Assert.Contains("You can't walk now.", output);
            // A rise of 0.20 (0.55 to 0.75) is shown centred and plays the heart-up sound.
            Assert.Contains("heart: fill 0.75, colour RGBA(0.71, 0.15, 0.24, 1.00), beat 1.63, centred, blur on", shows[3]);
            Assert.Contains("sound heart-up: one shot", shows[3]);
            // After another 1.2 s the heart returns to the corner and controls are freed.
            Assert.Contains("heart: fill 0.75, colour RGBA(0.71, 0.15, 0.24, 1.00), beat 1.13, in the corner, blur off", shows[4]);
            Assert.Contains("controls free", shows[4]);
            // A big drop sounds before the heart moves.
            Assert.Contains("sound heart-down: one shot", shows[5]);
            // Traced: the fill falls from 0.75 to 0.20, a drop of 0.55.
            Assert.Contains("heart: fill 0.20", shows[6]);
        }

        [Fact]
        public void AmbienceFollowsInsideOutsideTheDoorRadioAndTv()
        {
            var shows = Game.Shows(Game.Play("button start", Game.Day0, Game.AnswerPhone, "walk -6 17", "look radio", "show", "click", "show",
                "wait 1", "click", "show", "look tv", "click", "show", "wait 1", "show", "walk 3 20", "look front-door", "click", "wait 1", "show",
                "walk 10 20", "show"));
            // Indoors with the door shut: light wind, thin fog, roof drawn, clock ticking at half
            // volume.
            Assert.Contains("wind 0.10, fog 0.010", shows[0]);
            Assert.Contains("roof rendered", shows[0]);
            Assert.Contains("sound clock-ticking: volume 0.50", shows[0]);
            // Reads the radio song's playback time, in seconds.
            float before = Number(shows[0], @"sound radio-song: [^\n]* at ([\d.]+) s");
            Assert.DoesNotContain("sound radio-song", shows[1]);
            // After a second switched off, the song resumes within 0.2 s of its old time, so
            // switching off pauses it rather than letting it run on silently.
            Assert.InRange(Number(shows[2], @"sound radio-song: [^\n]* at ([\d.]+) s") - before, 0, 0.2f);
            // Every pitch printed in any dump must lie between 0.9 and 1.1.
            Assert.All(Regex.Matches(string.Join("", shows), @"pitch ([\d.]+)").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)),
                pitch => Assert.InRange(pitch, 0.9f, 1.1f));
            // Over the one-second wait the TV text scrolls by about 0.2.
            Assert.InRange(Number(shows[4], @"tv text offset ([\d.]+)") - Number(shows[3], @"tv text offset ([\d.]+)"), 0.19f, 0.21f);
            // Opening the door raises the wind heard inside from 0.10 to 0.30 without changing the
            // fog.
            Assert.Contains("wind 0.30, fog 0.010", shows[5]);
            // Outside, the wind and fog are stronger, the clock is silent and the footsteps are on
            // snow.
            Assert.Contains("wind 0.80, fog 0.020", shows[6]);
            Assert.Contains("sound clock-ticking: volume 0.00", shows[6]);
            Assert.Contains("footsteps snow-step-1 snow-step-2", shows[6]);
        }

        [Fact]
        public void EscapeOpensTheExitDialogAndItsButtonsCancelOrQuit()
        {
            var output = Game.Play("button start", "wait 3.5", "press escape", "show", "press escape", "talk", "press escape", "show",
                "press escape", "show", "press escape", "button cancel", "show", "press escape", "button quit", "show");
            var shows = Game.Shows(output);
            // Escape during the opening conversation opens the dialog over it.
            Assert.Contains("text exit-text: Quit the game?", shows[0]);
            Assert.Contains("conversation: Morning", shows[0]);
            Assert.Contains("buttons: quit, cancel", shows[1]);
            Assert.Contains("cursor: None, visible; controls blocked", shows[1]);
            Assert.Contains("cursor: Locked, hidden; controls free", shows[2]);
            Assert.DoesNotContain("exit-text", shows[2]);
            // Cancel closes the dialog just as a second escape does.
            Assert.Contains("cursor: Locked, hidden; controls free", shows[3]);
            Assert.DoesNotContain("exit-text", shows[3]);
            // The final "show", after quit, prints nothing, so there are only four dumps.
            Assert.Equal(4, shows.Length);
            Assert.Contains("[game quit]", output);
        }
    }
}
