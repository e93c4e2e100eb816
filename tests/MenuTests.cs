/*
 * Checks the start menu. One session walks through credits, back, form, language and start,
 * asserting on dumps before and after each step. A second session checks that the form button
 * prints a browser line and that exit quits before any dump. The story test presses the story
 * button three times and compares the titles.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void MainMenuShowsVersionCreditsFormLanguageAndStartsTheGame()
        {
            // Choosing Russian before starting shows the calendar month in Russian once the house
            // has loaded.
            var shows = Game.Shows(Game.Play("show", "button credits", "show", "button back", "show", "button form",
                "button language ru", "button start", "show", "wait 4", "show", "button exit"));
            Assert.Contains("text version: 1.0.0", shows[0]);
            Assert.Contains("buttons: start, credits, form, exit, language en, language ru, story", shows[0]);
            Assert.Contains("text credits-text:", shows[1]);
            Assert.Contains("buttons: back", shows[1]);
            Assert.DoesNotContain("credits-text", shows[2]);
            Assert.StartsWith("house", shows[3]);
            Assert.Contains("text intro-slide-text: [intro slide]", shows[3]);
            Assert.Contains("text calendar-month: Декабрь", shows[4]);
            var output = Game.Play("button form", "button exit", "show");
            Assert.Contains("[browser] https://feedback.example/form", output);
            Assert.Contains("[game quit]", output);
            // Exit quits before the trailing "show", so no scene marker is printed.
            Assert.DoesNotContain("== scene", output);
        }

        [Fact]
        public void CloudStoriesStartAnywhereAndWrapAfterTheLast()
        {
            // Four dumps: the first, then one after each story press; three distinct titles
            // followed by the first again mean three stories that wrap around.
            var shows = Game.Shows(Game.Play("show", "button story", "show", "button story", "show", "button story", "show"));
            // A dump with no title line yields an empty string through Groups[1].Value.
            var titles = shows.Select(s => Regex.Match(s, "text story-title: — (.+)").Groups[1].Value).ToList();
            Assert.All(shows, s => Assert.Matches("text story-content: «.+»", s));
            Assert.Equal(3, titles.Take(3).Distinct().Count());
            Assert.Equal(titles[0], titles[3]);
        }
    }
}
