/*
 * Checks how an action mission counts objects and when it completes. Mission builds the mission
 * data, setting three non-public fields by reflection, and Thing builds a scene object with a type
 * and a finished flag. Each test starts the mission with a callback that counts completions. It
 * then calls TryComplete either with a list of objects or with a clicked type, and checks the
 * count, the result and that the callback fires only once.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ActionMissionTests
    {
        private static ActionMissionData Mission(int numberOfObjects, bool isActionRequired, string description, params EObjectType[] objectTypes)
        {
            var mission = ScriptableObject.CreateInstance<ActionMissionData>();
            mission.numberOfObjects = numberOfObjects;
            foreach (var (field, value) in new (string, object)[] { ("objectTypes", objectTypes), ("isActionRequired", isActionRequired), ("description", description) })
            {
                // The three fields are non-public instance fields, so reflection is the only way
                // to set them here; if a name is misspelt, GetField returns null and SetValue
                // throws, failing the test.
                typeof(ActionMissionData).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(mission, value);
            }
            return mission;
        }

        private static InteractiveObject Thing(EObjectType type, bool finished)
        {
            var thing = new GameObject(type.ToString()).AddComponent<InteractiveObject>();
            thing.objectType = type;
            thing.isFinished = finished;
            return thing;
        }

        [Fact]
        public void CountsItsOwnActiveObjectsAndCompletesOnceAtTheNumber()
        {
            // Of the four objects, only the first coat is both finished and of one of the
            // mission's types (Coat, Picture); the finished cat is outside them, which is why the
            // first count is 1.
            var things = new List<InteractiveObject> { Thing(EObjectType.Coat, true), Thing(EObjectType.Picture, false), Thing(EObjectType.Coat, false), Thing(EObjectType.Cat, true) };
            var mission = Mission(2, false, "MISSION_COAT", EObjectType.Coat, EObjectType.Picture);
            int completed = 0;
            mission.StartMission(m => completed++, things, null, new ICommand[0]);

            Assert.Equal(EMissionType.Action, mission.MissionType);
            Assert.Equal("Put on the coat", mission.GetDescription());
            Assert.False(mission.TryComplete(things, out int count));
            Assert.Equal(1, count);
            // The click overload returns false for the mission's own type here, because
            // isActionRequired is false.
            Assert.False(mission.TryComplete(EObjectType.Coat));
            things[2].isFinished = true;
            Assert.True(mission.TryComplete(things, out count));
            Assert.Equal(2, count);
            // A further call after completion must not fire the callback a second time.
            mission.TryComplete(things, out count);
            Assert.Equal(1, completed);
        }

        [Fact]
        public void ARequiredActionCompletesOnlyOnAClickOnItsOwnType()
        {
            var mission = Mission(1, true, "MISSION_PHONE", EObjectType.Phone);
            int completed = 0;
            mission.StartMission(m => completed++, new List<InteractiveObject>(), null, new ICommand[0]);

            Assert.True(mission.IsActionRequired);
            Assert.False(mission.TryComplete(EObjectType.Cat));
            Assert.Equal(0, completed);
            Assert.True(mission.TryComplete(EObjectType.Phone));
            // A second click on Phone after completion leaves the callback count at one.
            mission.TryComplete(EObjectType.Phone);
            Assert.Equal(1, completed);
        }
    }
}
